// Stand-in for the vendor's emcam2 assembly, the drawing and nesting engine (a CAD system).
// It holds no drawing: each command writes one line naming the call and its arguments to
// standard output, and the display flags are plain properties.
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace emcam2
{
    public enum ShowOrder { No, PartNo, ShapeNo }

    public enum eUnitType { Metric, Imperial }

    public class SMC
    {
        public string fileName;
        public string fileNameSave;
    }

    public class Nesting
    {
        public static SMC myParam = new SMC();

        public bool ShowUnclosedRed { get; set; }
        public ShowOrder ShowProcessNo { get; set; }
        public bool ShowStartP { get; set; }
        public bool ShowDirection { get; set; }
        public bool ShowTravelPath { get; set; }
        public bool ShowWeilian { get; set; }
        public bool bShowUnclosedFlag { get; set; }
        public bool ShowBlend { get; set; }
        public bool EnableMoveA { get; set; }
        public bool IsSortResetInOrOut { get; set; }
        public bool ChangeStartPointHandSort { get; set; }

        internal static void Report(string owner, FormattableString args, string name)
        {
            Console.WriteLine($"{owner}.{name}({(args == null ? "" : FormattableString.Invariant(args))})");
        }

        void Call(FormattableString args = null, [CallerMemberName] string name = "") => Report("Nesting", args, name);

        /// <summary>An empty path asks the user for a file; a cancelled dialog gives false.</summary>
        public bool ImportFiles(string path, bool bOpen)
        {
            if (path == "")
            {
                using (var dialog = new OpenFileDialog())
                {
                    if (dialog.ShowDialog() != DialogResult.OK)
                        return false;
                    path = dialog.FileName;
                }
            }
            Call($"{path}, {bOpen}");
            if (bOpen)
                myParam.fileName = path;
            return true;
        }

        /// <summary>Saves under the open file's name, asking for one where there is none.</summary>
        public void SaveFiles()
        {
            var path = myParam.fileName;
            if (string.IsNullOrEmpty(path))
            {
                using (var dialog = new SaveFileDialog())
                {
                    if (dialog.ShowDialog() != DialogResult.OK)
                        return;
                    path = dialog.FileName;
                }
            }
            Call($"{path}");
            myParam.fileNameSave = path;
        }

        public void NewCreate()
        {
            Call();
            myParam.fileName = "";
        }

        public void ToolSelect(int tool) => Call($"{tool}");
        public void MapSetTecLayercolor(int layer) => Call($"{layer}");
        public void ProtectedAndOutsidePoint(int type) => Call($"{type}");
        public void CloseShapes(int direction) => Call($"{direction}");
        public void StartSimMove(int value) => Call($"{value}");
        public void ChangeShapesSize(double size, char type) => Call($"{size}, {type}");
        public void ChangeUnit(eUnitType unit) => Call($"{unit}");
        public void CutHeadFocusTest(double focusMin, double focusMax, double focusdis, double lineLength, double lineDis, double framWidth)
            => Call($"{focusMin}, {focusMax}, {focusdis}, {lineLength}, {lineDis}, {framWidth}");
        public void AddProtectPoint() => Call();
        public void AllCentre() => Call();
        public void AllCircle() => Call();
        public void Anticlockwise45() => Call();
        public void Anticlockwise90() => Call();
        public void ArcSort() => Call();
        public void ArrayCus() => Call();
        public void ArrayForm() => Call();
        public void AutoRoundAngle() => Call();
        public void AutoStartPoint() => Call();
        public void BackLastHandSort() => Call();
        public void BatchModify() => Call();
        public void BottomAlign() => Call();
        public void BreakAllPartOrGroup() => Call();
        public void BreakSelectedPartOrGroup() => Call();
        public void Bridging() => Call();
        public void CCW_Click() => Call();
        public void CW_Click() => Call();
        public void CancelCutHeadFocusTest() => Call();
        public void CancelCutLineFunc() => Call();
        public void CancelHandSort() => Call();
        public void CancelOverOverWeld() => Call();
        public void CancelSelectP() => Call();
        public void ChangeStopPosType() => Call();
        public void CheckInorOut() => Call();
        public void CheckLeadCross() => Call();
        public void ClearLeadline() => Call();
        public void ClearOffset() => Call();
        public void ClearOutCut() => Call();
        public void ClearProtectPoints() => Call();
        public void ClearWeilian() => Call();
        public void ClickSort() => Call();
        public void Clockwise45() => Call();
        public void Clockwise90() => Call();
        public void CloseShapesAll() => Call();
        public void CombineLine() => Call();
        public void Compensate() => Call();
        public void CopySelect() => Call();
        public void CopySelectByPoint() => Call();
        public void CusZoom() => Call();
        public void CutPly() => Call();
        public void Czmirror() => Call();
        public void DeleteOutline() => Call();
        public void DeleteRepeatLines() => Call();
        public void DeleteSelectShapes() => Call();
        public void DoneHandSort() => Call();
        public void DoneSurplusHandSort() => Call();
        public void DownToUp() => Call();
        public void DrawEllipse() => Call();
        public void DrawLine() => Call();
        public void DrawPoint() => Call();
        public void DrawPolyLine() => Call();
        public void DrawPolygon() => Call();
        public void DrawRadius() => Call();
        public void DrawRecRoundAngle() => Call();
        public void DrawRectangle() => Call();
        public void DrawScanArc() => Call();
        public void DrawStars() => Call();
        public void DrawText() => Call();
        public void DrawTrack() => Call();
        public void DrwaThreePointArc() => Call();
        public void EdgeLinePierce() => Call();
        public void EditNode() => Call();
        public void ExtendPly() => Call();
        public void FlyCut() => Call();
        public void GapCutForm() => Call();
        public void GridSort() => Call();
        public void GroupByColor() => Call();
        public void GroupByLayer() => Call();
        public void HMIRedo() => Call();
        public void HMIUndo() => Call();
        public void HandWeiLian() => Call();
        public void ImportStandShape() => Call();
        public void InterruptPly() => Call();
        public void LeadLineParamter() => Call();
        public void LeftAlign() => Call();
        public void LeftToRight() => Call();
        public void LinkCommonlines() => Call();
        public void ManualSort_New() => Call();
        public void MeasurementFunctions() => Call();
        public void Optimize() => Call();
        public void OverWeldForm() => Call();
        public void PrintShapes() => Call();
        public void RandomAngle() => Call();
        public void ReleaseAngle() => Call();
        public void ReverseSelect() => Call();
        public void Reverse_Click() => Call();
        public void RightAlign() => Call();
        public void RightToLeft2() => Call();
        public void RotateC180() => Call();
        public void RoundAngle() => Call();
        public void RoundArrayForm() => Call();
        public void SameSelect() => Call();
        public void SelectAllShape() => Call();
        public void SelectInshape() => Call();
        public void SelectOutshape() => Call();
        public void SelectShapesSort() => Call();
        public void SetCutLineFunc() => Call();
        public void SetEdge() => Call();
        public void SetPreParam() => Call();
        public void SetSelectedToGroup() => Call();
        public void ShapeToAheah() => Call();
        public void ShapeToFirst() => Call();
        public void ShapeToHindward() => Call();
        public void ShapeToLast() => Call();
        public void ShortG00Sort() => Call();
        public void ShowNc() => Call();
        public void SmallPicturePriority() => Call();
        public void SmartSet() => Call();
        public void SmoothXpart() => Call();
        public void SortShapesByTlayer() => Call();
        public void SpearateWeiLian() => Call();
        public void SplitPolyline() => Call();
        public void Spmirror() => Call();
        public void StartHandSort() => Call();
        public void StartHandSortFromHere() => Call();
        public void StartPoint() => Call();
        public void TopAlign() => Call();
        public void Translation() => Call();
        public void UDMirrorImage() => Call();
        public void UncloseSelect() => Call();
        public void UpToDown() => Call();
        public void WeiLian() => Call();
        public void WeiLianParam() => Call();
        public void XCentre() => Call();
        public void YCentre() => Call();
        public void YangCut() => Call();
        public void YinCut() => Call();
        public void ZoomForm() => Call();
        public void selectAllPartOrGroup() => Call();
        public void similarSelect() => Call();
    }
}
