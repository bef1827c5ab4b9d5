/*
 * Connects the nesting screen's buttons and menus to a Nesting engine and an EmcamControl, and
 * keeps the chosen sort mode in an XML file between runs. NestingHelper loads that setting from
 * the startup folder, or starts with a default. It hands the same settings object to
 * NestingHelperForControlEvent, whose handlers mostly forward one call to the engine or flip one
 * of its display flags. The named sort handlers record their mode and write the file before
 * sorting, and AutoSort later replays whichever mode was last stored. File handlers report the new
 * file name through FileChanged, and the part, sheet and report handlers work through the
 * control's detail panel.
 */
using emcam2;
using EMControlWithUnit;
using EMLoggerOp;
using GridCtrlDev;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace EMNestingHelper
{
    /// <summary>
    /// Builds the settings and event objects for one EmcamControl; create it only once the
    /// control's Nesting engine exists, because the constructor reads that engine right away and
    /// the event object binds its sort map to it.
    /// </summary>
    public class NestingHelper
    {

        /// <summary>
        /// Control and engine are public and set only in the constructor; Emcam is the control's
        /// Nesting at construction time, the same engine the event object works on.
        /// </summary>
        public EmcamControl EmcamControl;
        public emcam2.Nesting Emcam;
        public NestingHelperForControlEvent EmcamForControlEvent;
        /// <summary>
        /// Reads the static myParam of Nesting on each access, so file names taken from it are the
        /// ones current at that moment, not values captured when this helper was built.
        /// </summary>
        public static SMC myParam { get { return Nesting.myParam; } }

        /// <summary>
        /// Built once from the application's startup folder when this type is first used; loading
        /// in the constructor and saving in NestingHelperForControlEvent.SaveFile both use this
        /// same path.
        /// </summary>
        public static string filePath = Application.StartupPath + @"\MachineConfigParamters\NestingPrameter.xml";
        /// <summary>
        /// Shared settings instance: the event object receives this same reference, so a sort mode
        /// it stores is also seen here without reloading the file.
        /// </summary>
        public NestingHelperForSave nestingHelperForSave;
        public NestingHelper(GridCtrlDev.EmcamControl emcamControl)
        {
             
            EmcamControl = emcamControl;
            Emcam = emcamControl.Nesting;
          
            // With no file yet, a fresh object is used whose SortType is the enum's zero value,
            // IntelligentSortSet; the file is only written once a named sort button is pressed.
            if (File.Exists(filePath))
            {
                nestingHelperForSave = EMXMLConfig.ReadXMLFile<NestingHelperForSave>(filePath);
            }
            else
            {
                nestingHelperForSave = new NestingHelperForSave();
            }
            // Created last so that it receives the settings object already loaded or defaulted
            // above.
            EmcamForControlEvent = new NestingHelperForControlEvent(emcamControl, nestingHelperForSave);
        }



        /// <summary>
        /// Returns the text after the last backslash, or null for a null path or any failure; e.g.
        /// C:\cut\a.dxf gives a.dxf, a path ending in a backslash gives an empty string, and an
        /// empty path also gives an empty string.
        /// </summary>
        public static string GetFileName(string path)
        {
            try
            {
                if (path == null)
                    return null;
                // Only backslashes split the path, so a path written with forward slashes comes
                // back whole.
                return path.Split(@"\".ToCharArray()).Last();
           
            }
            catch
            {
                return null;
            }
        }
    }



    /// <summary>
    /// Holds the handlers wired to the nesting screen; most take sender and e only to fit event
    /// signatures, ignore both, and call straight into the engine or the control.
    /// </summary>
    public class NestingHelperForControlEvent
    {
        Nesting emcam;
        EmcamControl emcamControl;
        /// <summary>
        /// Maps each saved sort mode to the engine method that the matching button calls; the
        /// method groups are bound to the engine read in the constructor, and every defined
        /// SortTypeEnum member has an entry.
        /// </summary>
        Dictionary<SortTypeEnum, Action> sortDelegate;
        /// <summary>
        /// Same object as NestingHelper.nestingHelperForSave; SwitchSortType changes its SortType
        /// and SaveFile writes it to NestingHelper.filePath.
        /// </summary>
        NestingHelperForSave ForSave;
        /// <summary>
        /// When true, SetEdge follows the edge setting with an edge-line pierce; inside this class
        /// the flag is only read, never set.
        /// </summary>
        public bool bCheckEdgeLinePierc = false;
        /// <summary>
        /// Raised with a bare file name after opening, creating or saving; it is skipped when
        /// nothing is subscribed and, for OpenFiles, when the import returns false.
        /// </summary>
        public Action<string> FileChanged;

        /// <summary>
        /// Keeps the settings instance that NestingHelper holds, and maps each sort mode to the
        /// engine sort that its own button runs, so that AutoSort repeats the saved mode.
        /// </summary>
        public NestingHelperForControlEvent(EmcamControl emcamControl, NestingHelperForSave nestingHelperForSave)
        {
            // The engine is taken from the control once here, and every handler below uses this
            // stored reference.
            this.emcamControl = emcamControl;
            emcam = emcamControl.Nesting;
            ForSave = nestingHelperForSave;
            // RightToLeft is paired with RightToLeft2 here just as in the RightToLeft handler; if
            // a button's engine call is changed, its entry here needs the same change or AutoSort
            // will differ from that button.
            sortDelegate = new Dictionary<SortTypeEnum, Action>
            {
                { SortTypeEnum.IntelligentSortSet, emcam.SmartSet },
                { SortTypeEnum.GridSort, emcam.GridSort },
                { SortTypeEnum.ShortG00Sort, emcam.ShortG00Sort },
                { SortTypeEnum.SortShapesByTlayer, emcam.SortShapesByTlayer },
                { SortTypeEnum.SmallPicturePriority, emcam.SmallPicturePriority },
                { SortTypeEnum.LeftToRight, emcam.LeftToRight },
                { SortTypeEnum.RightToLeft, emcam.RightToLeft2 },
                { SortTypeEnum.UpToDown, emcam.UpToDown },
                { SortTypeEnum.DownToUp, emcam.DownToUp },
                { SortTypeEnum.ArcSort, emcam.ArcSort }
            };
        }

        #region 批量修图

        public void BatchModify(object sender, object e)
        {
            emcam.BatchModify();
        }
        #endregion


        #region 文件

        /// <summary>
        /// Opens files through the engine and, only when it returns true, reports the name read
        /// from myParam.fileName after the import, so the shown name follows what the engine
        /// recorded.
        /// </summary>
        public void OpenFiles(object sender, object e)
        {
            if (emcam.ImportFiles("", true))
            {
                FileChanged?.Invoke(NestingHelper.GetFileName(NestingHelper.myParam.fileName));

            }
        }

        /// <summary>
        /// Same engine import with the second argument false; its result is ignored and FileChanged
        /// is not raised, so the displayed file name stays as it was.
        /// </summary>
        public void ImportFiles(object sender, object e)
        {
            emcam.ImportFiles("", false);

        }

        /// <summary>
        /// After clearing to a new drawing, FileChanged receives GetFileName of an empty string,
        /// which is itself an empty string, so listeners see a blank name.
        /// </summary>
        public void NewCreate(object sender, object e)
        {

            emcam.NewCreate();
            FileChanged?.Invoke(NestingHelper.GetFileName(""));

        }

        /// <summary>
        /// Saves through the engine, then reports the name from myParam.fileNameSave, a different
        /// field from the fileName that OpenFiles reads.
        /// </summary>
        public void SaveFile(object sender, object e)
        {

            emcam.SaveFiles();
            FileChanged?.Invoke(NestingHelper.GetFileName(NestingHelper.myParam.fileNameSave));

        }
        #endregion


        #region 撤销//重做

        /// <summary>
        /// Undo and redo use the engine's own history; this class keeps no record of edits.
        /// </summary>
        public void HmiUndo(object sender, object e)
        {
            emcam.HMIUndo();
        }
        public void HmiRedo(object sender, object e)
        {
            emcam.HMIRedo();
        }
        #endregion

        #region 预设参数
        public void SetPreParam(object sender, object e)
        {
            emcam.SetPreParam();
        }
        /// <summary>
        /// Display toggles here and below invert the engine's own property, so the engine holds the
        /// on or off state and pressing twice restores it.
        /// </summary>
        public void ShowUnclosedRed(object sender, object e)
        {

            emcam.ShowUnclosedRed = !emcam.ShowUnclosedRed;
        }

        #region 图纸表达

        /// <summary>
        /// Pressing the active numbering mode again switches numbering off; pressing the other mode
        /// switches to it. E.g. with PartNo shown, PartNo gives No and ShapeNo gives ShapeNo.
        /// </summary>
        public void ShowProcessNo(ShowOrder showOrder) 
        {
            if (emcam.ShowProcessNo == showOrder)
                emcam.ShowProcessNo = ShowOrder.No;
            else
                emcam.ShowProcessNo = showOrder;
        }

        public void ShowProcessNoByPart(object sender, object e)
        {
         
                ShowProcessNo(ShowOrder.PartNo);
         
        }

        public void ShowProcessNoByShape(object sender, object e)
        {
            ShowProcessNo(ShowOrder.ShapeNo);
        }
        public void ShowStartP(object sender, object e)
        {
            emcam.ShowStartP = !emcam.ShowStartP;
        }
        public void ShowDirection(object sender, object e)
        {
            emcam.ShowDirection = !emcam.ShowDirection;
        }
        public void ShowTravelPath(object sender, object e)
        {
            emcam.ShowTravelPath = !emcam.ShowTravelPath;
        }
        public void ShowWeilian(object sender, object e)
        {
            emcam.ShowWeilian = !emcam.ShowWeilian;
        }
        /// <summary>
        /// Unlike the toggles around it, this calls an engine method rather than flipping a
        /// property.
        /// </summary>
        public void ShowNC(object sender, object e)
        {
            emcam.ShowNc();
        }

        public void ShowUnclosedFlag(object sender, object e)
        {
            emcam.bShowUnclosedFlag = !emcam.bShowUnclosedFlag;
        }
        public void ShowBlend(object sender, object e)
        {
            emcam.ShowBlend = !emcam.ShowBlend;
        }
        #endregion 图纸表达

        #region 选图
        public void SelectAll(object sender, object e)
        {
            emcam.SelectAllShape();
        }
        public void ReverseSelect(object sender, object e)
        {
            emcam.ReverseSelect();
        }
        public void CancelSelectP(object sender, object e)
        {
            emcam.CancelSelectP();
        }
        public void EnableMoveA(object sender, object e)
        {
            emcam.EnableMoveA = !emcam.EnableMoveA;
        }
        public void UncloseSelect(object sender, object e)
        {
            emcam.UncloseSelect();
        }
        public void similarSelect(object sender, object e)
        {
            emcam.similarSelect();
        }
        public void SameSelect(object sender, object e)
        {
            emcam.SameSelect();
        }
        public void SelectInshape(object sender, object e)
        {
            emcam.SelectInshape();
        }
        public void SelectOutshape(object sender, object e)
        {
            emcam.SelectOutshape();
        }
        public void AllCircle(object sender, object e)
        {
            emcam.AllCircle();
        }
        #endregion

        #region 选刀

        /// <summary>
        /// Each handler passes its fixed number to ToolSelect; there are handlers for 1 to 6, 8 and
        /// 10 only, so other numbers have no button here.
        /// </summary>
        public void ToolSelect1(object sender, object e)
        {
            emcam.ToolSelect(1);
        }
        public void ToolSelect2(object sender, object e)
        {
            emcam.ToolSelect(2);
        }
        public void ToolSelect3(object sender, object e)
        {
            emcam.ToolSelect(3);
        }
        public void ToolSelect4(object sender, object e)
        {
            emcam.ToolSelect(4);
        }
        public void ToolSelect5(object sender, object e)
        {
            emcam.ToolSelect(5);
        }
        public void ToolSelect6(object sender, object e)
        {
            emcam.ToolSelect(6);
        }
        public void ToolSelect8(object sender, object e)
        {
            emcam.ToolSelect(8);
        }
        public void ToolSelect10(object sender, object e)
        {
            emcam.ToolSelect(10);
        }
        #endregion

        #region 图层过滤
        /// <summary>
        /// Same set of numbers as the tool handlers, passed to MapSetTecLayercolor instead.
        /// </summary>
        public void MapSetTecLayercolor1(object sender, object e)
        {
            emcam.MapSetTecLayercolor(1);
        }
        public void MapSetTecLayercolor2(object sender, object e)
        {
            emcam.MapSetTecLayercolor(2);
        }
        public void MapSetTecLayercolor3(object sender, object e)
        {
            emcam.MapSetTecLayercolor(3);
        }
        public void MapSetTecLayercolor4(object sender, object e)
        {
            emcam.MapSetTecLayercolor(4);
        }
        public void MapSetTecLayercolor5(object sender, object e)
        {
            emcam.MapSetTecLayercolor(5);
        }
        public void MapSetTecLayercolor6(object sender, object e)
        {
            emcam.MapSetTecLayercolor(6);
        }
        public void MapSetTecLayercolor8(object sender, object e)
        {
            emcam.MapSetTecLayercolor(8);
        }
        public void MapSetTecLayercolor10(object sender, object e)
        {
            emcam.MapSetTecLayercolor(10);
        }
        #endregion

        #region 编辑

        public void CopySelect(object sender, object e)
        {
            emcam.CopySelect();
        }
        public void CopySelectByPoint(object sender, object e)
        {
            emcam.CopySelectByPoint();
        }
        public void DeleteSelectShapes(object sender, object e)
        {
            emcam.DeleteSelectShapes();
        }

        public void EditNode(object sender, object e)
        {
            emcam.EditNode();
        }
        #endregion

        #region 定义阴阳切
        public void YangCut(object sender, object e)
        {
            emcam.YangCut();
        }
        public void YinCut(object sender, object e)
        {
            emcam.YinCut();
        }
        /// <summary>
        /// ProtectedAndOutsidePoint is shared: this handler passes 1, while ProtectedPoint in the
        /// editing region passes 0.
        /// </summary>
        public void OutsidePoint(object sender, object e)
        {
            emcam.ProtectedAndOutsidePoint(1);
        }
        public void ClearOutCut(object sender, object e)
        {
            emcam.ClearOutCut();
        }
        #endregion 
        #region 微连
        public void HandWeiLian(object sender, object e)
        {
            emcam.HandWeiLian();
        }
        public void AutoWeiLian(object sender, object e)
        {
            emcam.WeiLian();
        }
        public void WeiLianParam(object sender, object e)
        {
            emcam.WeiLianParam();
        }
        public void ExplodeWeilian(object sender, object e)
        {
            emcam.SpearateWeiLian();
        }

        #endregion
        #region 启动点
        public void CheckInorOut(object sender, object e)
        {
            emcam.CheckInorOut();
        }

        public void StartPoint(object sender, object e)
        {
            emcam.StartPoint();
        }
        public void AutoStartPoint(object sender, object e)
        {
            emcam.AutoStartPoint();
        }
        public void ChangeStopPosType(object sender, object e)
        {
            emcam.ChangeStopPosType();
        }
        public void ClearOffset(object sender, object e)
        {
        emcam.ClearOffset();
        }
        public void ClearWeilian(object sender, object e)
        {
            emcam.ClearWeilian();
        }
        public void Reverse(object sender, object e)
        {
            emcam.Reverse_Click();
        }
        public void OverWeldForm(object sender, object e)
        {
            emcam.OverWeldForm();
        }
        public void GapCutForm(object sender, object e)
        {
            emcam.GapCutForm();
        }
        public void CancelOverOverWeld(object sender, object e)
        {
            emcam.CancelOverOverWeld();
        }

        #endregion
        /// <summary>
        /// CW and CCW sit outside any region and call the engine's click methods directly.
        /// </summary>
        public void CW(object sender, object e)
        {
            emcam.CW_Click();
        }
        public void CCW(object sender, object e)
        {
            emcam.CCW_Click();
        }

        #region  引入引出 
              public void LeadLineParamter(object sender, object e)
        {
            emcam.LeadLineParamter();
        }
        public void CheckLeadCross(object sender, object e)
        {
            emcam.CheckLeadCross();
        }
        public void ClearLeadline(object sender, object e)
        {
            emcam.ClearLeadline();
        }
        #endregion

        #region 修图
        public void Compensate(object sender, object e)
        {
            emcam.Compensate();
        }
        public void AutoRoundAngle(object sender, object e)
        {
            emcam.AutoRoundAngle();
        }
        public void RoundAngle(object sender, object e)
        {
            emcam.RoundAngle();
        }
        public void ReleaseAngle(object sender, object e)
        {
            emcam.ReleaseAngle();
        }
        public void AddProtectPoint(object sender, object e)
        {
            emcam.AddProtectPoint();
        }
        /// <summary>
        /// Passes 0 to the same method that OutsidePoint calls with 1.
        /// </summary>
        public void ProtectedPoint(object sender, object e)
        {
            emcam.ProtectedAndOutsidePoint(0);
        }
        public void ClearProtectPoints(object sender, object e)
        {
            emcam.ClearProtectPoints();
        }
        #endregion

        #region 缩放
        public void ZoomForm(object sender, object e)
        {
            emcam.ZoomForm();
        }
        /// <summary>
        /// The millimetre handlers pass a length with 'L' and the multiple handlers below pass a
        /// factor with 'M'; e.g. ZoomHalf sends 0.5 and 'M', while Zoom200mm sends 200 and 'L'.
        /// </summary>
        public void Zoom100mm(object sender, object e)
        {
            emcam.ChangeShapesSize(100, 'L');
        }
        public void Zoom200mm(object sender, object e)
        {
            emcam.ChangeShapesSize(200, 'L');
        }
        public void ZoomHalf(object sender, object e)
        {
            emcam.ChangeShapesSize(0.5, 'M');
        }
        public void ZoomDouble(object sender, object e)
        {
            emcam.ChangeShapesSize(2, 'M');
        }
        public void ZoomQuadruple(object sender, object e)
        {
            emcam.ChangeShapesSize(4, 'M');
        }
        public void ZoomOctuple(object sender, object e)
        {
            emcam.ChangeShapesSize(8, 'M');
        }
        public void ZoomTenfold(object sender, object e)
        {
            emcam.ChangeShapesSize(10, 'M');
        }
        public void CusZoom(object sender, object e)
        {
            emcam.CusZoom();
        }
        #endregion

        #region 对齐变换
        public void Translation(object sender, object e)
        {
            emcam.Translation();
        }

        public void LeftAlign(object sender, object e)
        {
            emcam.LeftAlign();
        }
        public void RightAlign(object sender, object e)
        {
            emcam.RightAlign();
        }
        public void XCentre(object sender, object e)
        {
            emcam.XCentre();
        }
        public void YCentre(object sender, object e)
        {
            emcam.YCentre();
        }
        public void TopAlign(object sender, object e)
        {
            emcam.TopAlign();
        }
        public void BottomAlign(object sender, object e)
        {
            emcam.BottomAlign();
        }
        public void AllCentre(object sender, object e)
        {
            emcam.AllCentre();
        }

        public void Clockwise90(object sender, object e)
        {
            emcam.Clockwise90();
        }

        public void Anticlockwise90(object sender, object e)
        {
            emcam.Anticlockwise90();
        }

        public void Clockwise45(object sender, object e)
        {
            emcam.Clockwise45();
        }

        public void Anticlockwise45(object sender, object e)
        {
            emcam.Anticlockwise45();
        }

        public void RandomAngle(object sender, object e)
        {
            emcam.RandomAngle();
        }

        public void RotateC180(object sender, object e)
        {
            emcam.RotateC180();
        }

        /// <summary>
        /// The X and Y mirror handlers call Spmirror and Czmirror, whose names do not match the
        /// handler names.
        /// </summary>
        public void XMirrorImage(object sender, object e)
        {
            emcam.Spmirror();
        }

        public void YMirrorImage(object sender, object e)
        {
            emcam.Czmirror();
        }

        public void UDMirrorImage(object sender, object e)
        {

            emcam.UDMirrorImage();
        }
        #endregion 对齐变换

        #endregion 预设参数

        #region 排序
        /// <summary>
        /// Runs the sort stored in the settings without saving again; a SortType value outside the
        /// map, such as an undefined number read from the file, makes the dictionary lookup throw
        /// KeyNotFoundException.
        /// </summary>
        public void AutoSort(object sender, object e)
        {
            sortDelegate[ForSave.SortType]();
        }


        /// <summary>
        /// Each named sort stores its mode and writes the file first, then sorts, so the mode is
        /// kept even if the sort itself throws.
        /// </summary>
        public void GridSort(object sender, object e)
        {
            SwitchSortType(SortTypeEnum.GridSort);
            emcam.GridSort();
        }
        public void ShortG00Sort(object sender, object e)
        {
            SwitchSortType(SortTypeEnum.ShortG00Sort);
            emcam.ShortG00Sort();
        }
        public void SortShapesByTlayer(object sender, object e)
        {
            SwitchSortType(SortTypeEnum.SortShapesByTlayer);
            emcam.SortShapesByTlayer();
        }
        public void SmallPicturePriority(object sender, object e)
         {
            SwitchSortType(SortTypeEnum.SmallPicturePriority);
            emcam.SmallPicturePriority();

        }
        public void LeftToRight(object sender, object e)
        {
            SwitchSortType(SortTypeEnum.LeftToRight);
            emcam.LeftToRight();
        }
        public void RightToLeft(object sender, object e)
        {
            SwitchSortType(SortTypeEnum.RightToLeft);
            emcam.RightToLeft2();
        }
        public void UpToDown(object sender, object e)
        {
            SwitchSortType(SortTypeEnum.UpToDown);
            emcam.UpToDown();
        }

        public void DownToUp(object sender, object e)
        {
            SwitchSortType(SortTypeEnum.DownToUp);
            emcam.DownToUp();
        }
        public void ArcSort(object sender, object e)
        {

            SwitchSortType(SortTypeEnum.ArcSort);
            emcam.ArcSort();
        }


        /// <summary>
        /// Records IntelligentSortSet, the entry that AutoSort maps to SmartSet.
        /// </summary>
        public void SmartSet(object sender, object e)
        {
            SwitchSortType(SortTypeEnum.IntelligentSortSet);

            emcam.SmartSet();
        }

        /// <summary>
        /// Changes the shared settings object, then writes it at once; a failed write is only
        /// logged, so the in-memory mode still changes and AutoSort uses it for the rest of the
        /// session.
        /// </summary>
        void SwitchSortType(SortTypeEnum sortTypeEnum)
        {
            this.ForSave.SortType = sortTypeEnum;
            SaveFile();
        }
  
        /// <summary>
        /// The selection, click, manual and hand sorts below neither record a mode nor save, so
        /// AutoSort keeps replaying the last named sort.
        /// </summary>
        public void SelectShapesSort(object sender, object e)
        {
            emcam.SelectShapesSort();
        }
        public void ClickSort(object sender, object e)
        {
            emcam.ClickSort();
        }

        public void ManualSort(object sender, object e)
        {
            emcam.ManualSort_New();
        }
        public void ShapeToFirst(object sender, object e)
        {
            emcam.ShapeToFirst();
        }
        public void ShapeToLast(object sender, object e)
        {
            emcam.ShapeToLast();
        }
        public void ShapeToAheah(object sender, object e)
        {
            emcam.ShapeToAheah();
        }
        public void ShapeToHindward(object sender, object e)
        {
            emcam.ShapeToHindward();
        }
        public void DoneHandSort(object sender, object e)
        {
            emcam.DoneHandSort();
        }
        public void CancelHandSort(object sender, object e)
        {
            emcam.CancelHandSort();
        }
        public void StartHandSort(object sender, object e)
        {
            emcam.StartHandSort();
        }
        public void StartHandSortFromHere(object sender, object e)
        {
            emcam.StartHandSortFromHere();
        }
        public void DoneSurplusHandSort(object sender, object e)
        {
            emcam.DoneSurplusHandSort();
        }
        public void BackLastHandSort(object sender, object e)
        {
            emcam.BackLastHandSort();
        }

        /// <summary>
        /// Both flags are inverted on the engine, so their current value lives there and not in
        /// this class.
        /// </summary>
        public void IsSortResetInOrOut(object sender, object e)
        {
            emcam.IsSortResetInOrOut = !emcam.IsSortResetInOrOut;
        }

        public void ChangeStartPointHandSort(object sender, object e)
        {
            emcam.ChangeStartPointHandSort = !emcam.ChangeStartPointHandSort;
        }

        #endregion 排序

        #region 切割线功能菜单

        public void Bridging(object sender, object e)
        {
            emcam.Bridging();
        }
        public void FlyCut(object sender, object e)
        {
            emcam.FlyCut();
        }

        /// <summary>
        /// Pierces after setting the edge only when bCheckEdgeLinePierc is true.
        /// </summary>
        public void SetEdge(object sender, object e)
        {
            emcam.SetEdge();
            if (bCheckEdgeLinePierc)
                emcam.EdgeLinePierce();
        }

        /// <summary>
        /// Runs the pierce unconditionally, for callers that do not go through SetEdge.
        /// </summary>
        public void SetEdgeLinePierce()
        {
            emcam.EdgeLinePierce();
        }
        #endregion

        #region 板面

        public void Array(object sender, object e)
        {
            emcam.ArrayForm();
        }
        public void RoundArrayForm(object sender, object e)
        {
            emcam.RoundArrayForm();
        }

        public void ArrayCus(object sender, object e)
        {
            emcam.ArrayCus();
        }

        public void SetSelectedToGroup(object sender, object e)
        {
            emcam.SetSelectedToGroup();
        }
        public void selectAllPartOrGroup(object sender, object e)
        {
            emcam.selectAllPartOrGroup();
        }
        public void BreakSelectedPartOrGroup(object sender, object e)
        {
            emcam.BreakSelectedPartOrGroup();
        }
        public void BreakAllPartOrGroup(object sender, object e)
        {
            emcam.BreakAllPartOrGroup();
        }
        public void SplitPolyline(object sender, object e)
        {
            emcam.SplitPolyline();
        }
        public void MeasurementFunctions(object sender, object e)
        {
            emcam.MeasurementFunctions();
        }
        public void Optimize(object sender, object e)
        {
            emcam.Optimize();
        }
        public void LinkCommonlines(object sender, object e)
        {
            emcam.LinkCommonlines();
        }
        public void SmoothXpart(object sender, object e)
        {
            emcam.SmoothXpart();
        }
        public void InterruptPly(object sender, object e)
        {
            emcam.InterruptPly();
        }
        public void DeleteRepeatLines(object sender, object e)
        {
            emcam.DeleteRepeatLines();
        }

        public void CombineLine(object sender, object e)
        {
            emcam.CombineLine();
        }

        public void DeleteOutline(object sender, object e)
        {
            emcam.DeleteOutline();

        }

        public void GroupByLayer(object sender, object e)
        {
            emcam.GroupByLayer();
        }
        public void GroupByColor(object sender, object e)
        {
            emcam.GroupByColor();
        }


        #endregion

        #region 工具

        public void DrawPoint(object sender, object e)
        {
            emcam.DrawPoint();
        }
        public void DrawLine(object sender, object e)
        {
            emcam.DrawLine();
        }
        public void DrawRectangle(object sender, object e)
        {
            emcam.DrawRectangle();
        }
        public void DrawRecRoundAngle(object sender, object e)
        {
            emcam.DrawRecRoundAngle();
        }
        public void DrawTrack(object sender, object e)
        {
            emcam.DrawTrack();
        }
        public void DrawEllipse(object sender, object e)
        {
            emcam.DrawEllipse();
        }
        public void DrawScanArc(object sender, object e)
        {
            emcam.DrawScanArc();
        }
        public void DrwaThreePointArc(object sender, object e)
        {
            emcam.DrwaThreePointArc();
        }
        public void DrawRadius(object sender, object e)
        {
            emcam.DrawRadius();
        }
        public void DrawPolyLine(object sender, object e)
        {
            emcam.DrawPolyLine();
        }
        public void DrawPolygon(object sender, object e)
        {
            emcam.DrawPolygon();
        }

        public void DrawStars(object sender, object e)
        {
            emcam.DrawStars();
        }
        public void DrawText(object sender, object e)
        {
            emcam.DrawText();
        }
        public void CutPly(object sender, object e)
        {
            emcam.CutPly();
        }
        public void ExtendPly(object sender, object e)
        {
            emcam.ExtendPly();
        }
        public void SetCutLineFunc(object sender, object e)
        {
            emcam.SetCutLineFunc();
        }
        public void CancelCutLineFunc(object sender, object e)
        {
            emcam.CancelCutLineFunc();
        }
        /// <summary>
        /// CloseShapes takes 0 for up, 1 for down, 2 for left and 3 for right, matching these
        /// handler names.
        /// </summary>
        public void UpCloseShapes(object sender, object e)
        {
            emcam.CloseShapes(0);
        }
        public void DownCloseShapes(object sender, object e)
        {
            emcam.CloseShapes(1);
        }
        public void LeftCloseShapes(object sender, object e)
        {
            emcam.CloseShapes(2);
        }
        public void RightCloseShapes(object sender, object e)
        {
            emcam.CloseShapes(3);
        }
        /// <summary>
        /// After closing all shapes, an info entry naming this call is written to the system
        /// operation log.
        /// </summary>
        public void AllCloseShapes(object sender, object e)
        {
            emcam.CloseShapesAll();
            EMLogger.LogInfoSystemOperation("aaa emcam.CloseShapesAll();");
        }


        #endregion

        #region 切割板内图形

        /// <summary>
        /// Each switch expands the detail panel before choosing its tab, so the tab is shown even
        /// when the panel was collapsed.
        /// </summary>
        public void SwitchSelectPart(object sender, object e)
        {
            emcamControl.PartSheetDetailsCollapsed = false;
            emcamControl.SwitchSelect(SetSeleTabCtrl.PartDetails);
        }

        public void SwitchSelectPartEmptySheet(object sender, object e)
        {
            emcamControl.PartSheetDetailsCollapsed = false;
            emcamControl.SwitchSelect(SetSeleTabCtrl.PartSheetDetails);
        }

        public void SwitchSelectSheet(object sender, object e)
        {
            emcamControl.PartSheetDetailsCollapsed = false;
            emcamControl.SwitchSelect(SetSeleTabCtrl.SheetsDetails);
        }

        /// <summary>
        /// After importing, the part tab is shown; ImportStandShape and ClearAllParts do the same,
        /// while clearing sheets and starting a nest switch to the sheet tab.
        /// </summary>
        public void ImportParts(object sender, object e)
        {

            emcamControl.ImportParts();
            SwitchSelectPart(null, null);
        }

        /// <summary>
        /// Not an event handler: switches the control to its black UI style.
        /// </summary>
        public void SetBlackUIStyle()
        {

            emcamControl.SetUIStyle(UIStyle.black);
        }
        public void ImportStandShape(object sender, object e)
        {
            emcam.ImportStandShape();
            SwitchSelectPart(null, null);
        }

        public void ClearAllParts(object sender, object e)
        {
            emcamControl.ClearAllParts();
            SwitchSelectPart(null, null);
        }

        public void ClearAllSheet(object sender, object e)
        {
            emcamControl.ClearAllSheet();
            SwitchSelectSheet(null, null);
        }

        public void StartNest(object sender, object e)
        {
            emcamControl.StartNest();
            SwitchSelectSheet(null, null);

        }
        public void StartSimMove(object sender, object e)
        {
            emcam.StartSimMove(5);
        }

        /// <summary>
        /// Passes the six focus-test values to the engine in the same order and returns true in
        /// every case, so the result does not reflect how the engine call went.
        /// </summary>
        public bool CutHeadFocusTest( double focusMin,  double focusMax, double focusdis, double lineLength, double lineDis, double framWidth)
        {
            emcam.CutHeadFocusTest(focusMin, focusMax, focusdis, lineLength, lineDis, framWidth);
            return true;
        }

        /// <summary>
        /// Acts only for UnitType.Height: it reads the height distance unit and switches the engine
        /// to metric for exactly mm or imperial for exactly Inch; other text, other unit types and
        /// any exception leave the unit unchanged.
        /// </summary>
        public void ChangeDistanceUnit(UnitType type)
        {
            try
            {
                if (type == UnitType.Height)
                {
                    var unit = EMControlWithUnit.UnitSettingXML.unitSettingParameter.HeightDistUnit;
                    if (unit == "mm")
                        emcam.ChangeUnit(eUnitType.Metric);
                    else if (unit == "Inch")
                        emcam.ChangeUnit(eUnitType.Imperial);
                }
            }
            catch
            {
            }
        }

        public void PrintShapes(object sender, object e) { emcam.PrintShapes(); }

        #endregion

        #region 生成报表
        /// <summary>
        /// Both reports go through the control's partSheetDetails1, Match for the machining report
        /// and Rate for the nesting report.
        /// </summary>
        public void MachingReport(object sender, object e)
        {
            emcamControl.partSheetDetails1.Report(GridCtrlDev.CtrlSenior.EReportType.Match);

        }
        public void NestReport(object sender, object e)
        {

            emcamControl.partSheetDetails1.Report(GridCtrlDev.CtrlSenior.EReportType.Rate);
        }
        #endregion



        #region rest graph
        /// <summary>
        /// Expands the detail panel, then imports sheets from the given path.
        /// </summary>
        public void ImportSheets(string path)
        {
            emcamControl.PartSheetDetailsCollapsed = false;
            emcamControl.ImportSheets(path);
        }


        /// <summary>
        /// Deletes the folder at GrpcServers.FolderPath with all its contents when it exists; it is
        /// not recreated here, and any error during deletion is ignored.
        /// </summary>
        public void ClearSheetEvent()
        {

            try
            {
                var dir = GrpcServer.GrpcServers.FolderPath;
                if (Directory.Exists(dir))
                {
                    new DirectoryInfo(dir).Delete(true);
                }
            }
            catch
            {

            }




        }

        /// <summary>
        /// Cancels a focus test started through CutHeadFocusTest.
        /// </summary>
        public void CancelCutHeadFocusTest(object sender, object e)
        {
            emcam.CancelCutHeadFocusTest();
        }

        #endregion
        #region Sort



        /// <summary>
        /// Writes the shared settings to NestingHelper.filePath; on failure it logs the message
        /// with the path and returns normally, so callers carry on.
        /// </summary>
        void SaveFile()
        {
            try
            {

                EMXMLConfig.WriteXMLFile<NestingHelperForSave>(NestingHelper.filePath, ForSave);
            }
            catch (Exception ex)
            {

                EMLogger.LogException(ex.Message+"==>"+NestingHelper.filePath, true);
            }
          
        }

        #endregion


    }

    /// <summary>
    /// Settings kept between runs, written by NestingHelperForControlEvent.SaveFile and read back
    /// by the NestingHelper constructor.
    /// </summary>
    public class NestingHelperForSave
    {

        /// <summary>
        /// Defaults to IntelligentSortSet when no file exists, since that member is zero.
        /// </summary>
        public SortTypeEnum SortType;
    }

    /// <summary>
    /// Values are set explicitly and are the keys of the sort map; a new member needs a map entry,
    /// or AutoSort throws once that member is stored.
    /// </summary>
    public enum SortTypeEnum
    {

        IntelligentSortSet = 0, //智能排序
        GridSort = 1, //网格排序
        ShortG00Sort = 2,//最短排序
        SortShapesByTlayer = 3,// 按照层排序
        SmallPicturePriority = 4,//小图优先级
        LeftToRight = 5,//左右
        RightToLeft = 6,//右左
        UpToDown = 7,//上下
        DownToUp = 8,//下上
        /// <summary>
        /// ArcSort has no label but is mapped to the engine's ArcSort like the other members.
        /// </summary>
        ArcSort = 9

    }
}
