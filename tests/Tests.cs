using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using emcam2;
using EMControlWithUnit;
using GridCtrlDev;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EMNestingHelper.Tests
{
    /// <summary>
    /// Each test joins the library as the program does: a screen control, a NestingHelper for it,
    /// then the handlers. Settings and sheets go to a temporary folder, and what the stand-ins
    /// print is read from a redirected Console.Out.
    /// </summary>
    public class JobTests : IDisposable
    {
        /// <summary>
        /// A random folder under the temp path. It is created only when something is written there,
        /// and Dispose deletes it recursively if it exists.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        readonly TextWriter console = Console.Out;
        readonly StringWriter output = new StringWriter();
        readonly EmcamControl control = new EmcamControl();
        readonly NestingHelper helper;
        readonly List<string> fileNames = new List<string>();

        public JobTests()
        {
            // Both locations are static, so they are pointed into this test's own folder before
            // the helper is built. Otherwise they would keep the previous test's values or the
            // default locations.
            NestingHelper.filePath = Path.Combine(dir, "NestingPrameter.xml");
            GrpcServer.GrpcServers.FolderPath = Path.Combine(dir, "sheets");
            // Redirected before the helper is built, so anything printed from then on goes to the
            // buffer that Printed reads. Dispose restores the saved writer.
            Console.SetOut(output);
            helper = new NestingHelper(control);
            // Records every name the helper reports. Job04 and the cancelled-open test check this
            // list.
            Events.FileChanged = fileNames.Add;
        }

        public void Dispose()
        {
            Console.SetOut(console);
            if (Directory.Exists(dir))
                Directory.Delete(dir, true);
        }

        NestingHelperForControlEvent Events => helper.EmcamForControlEvent;

        /// <summary>Runs the action and gives the lines the stand-ins printed for it.</summary>
        string Printed(Action action)
        {
            // The buffer is cleared first, so the result holds only the output of this one action.
            output.GetStringBuilder().Clear();
            action();
            // Carriage returns are dropped, so the expected strings can use \n whatever the
            // platform's line ending is.
            return output.ToString().Replace("\r", "");
        }

        /// <summary>Presses the handler of that name, as a menu item does.</summary>
        string Pressed(string handler, NestingHelperForControlEvent events = null)
        {
            // A name that matches no public method makes GetMethod return null, and the call below
            // then fails with a null reference. Overloads with the same name make GetMethod throw.
            var method = typeof(NestingHelperForControlEvent).GetMethod(handler);
            // Every parameter is passed as null, e.g. (null, null) for a (sender, e) handler. The
            // events argument lets Job02 press a second helper.
            return Printed(() => method.Invoke(events ?? Events, new object[method.GetParameters().Length]));
        }

        /// <summary>Each entry is a handler that prints Nesting.Handler(), or handler=its lines.</summary>
        void AssertEachPrints(params string[] table)
        {
            foreach (var entry in table)
            {
                // The split is capped at two parts, so only the first '=' separates the handler
                // from its expected text. "ManualSort=Nesting.ManualSort_New()" gives the parts
                // ManualSort and Nesting.ManualSort_New(). "ClickSort" gives one part and expects
                // Nesting.ClickSort().
                var parts = entry.Split(new[] { '=' }, 2);
                Assert.Equal((parts.Length > 1 ? parts[1] : $"Nesting.{parts[0]}()") + "\n", Pressed(parts[0]));
            }
        }

        /// <summary>Each entry is a handler that flips the engine flag of its name, or handler=flag.</summary>
        void AssertEachToggles(params string[] table)
        {
            foreach (var entry in table)
            {
                // Last() makes the flag name default to the handler name.
                // "ShowUnclosedFlag=bShowUnclosedFlag" reads bShowUnclosedFlag, while "ShowBlend"
                // both presses and reads ShowBlend.
                var parts = entry.Split('=');
                var flag = typeof(Nesting).GetProperty(parts.Last());
                // The starting value is read rather than assumed, so the check holds whichever
                // value the flag starts at.
                var before = (bool)flag.GetValue(control.Nesting);
                Pressed(parts[0]);
                Assert.Equal(!before, flag.GetValue(control.Nesting));
                Pressed(parts[0]);
                Assert.Equal(before, flag.GetValue(control.Nesting));
            }
        }

        /// <summary>Answers the next file dialog with that name, or cancels it for null.</summary>
        void AnswerFileDialog(string fileName)
        {
            // A WinForms timer ticks on the UI thread, so it keeps firing during the modal loop of
            // ShowDialog and can act on the dialog from inside it.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                // Polls until some form is open. The timer is stopped on the first hit, so each
                // call answers exactly one dialog.
                var dialog = Application.OpenForms.Cast<Form>().LastOrDefault();
                if (dialog == null)
                    return;
                timer.Stop();
                var controls = AllControls(dialog).ToList();
                if (fileName != null)
                    controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = fileName;
                // null clicks the button whose text contains "Cancel". Any other value clicks the
                // one containing "Open".
                controls.OfType<Button>().First(b => b.Text.Contains(fileName == null ? "Cancel" : "Open")).PerformClick();
            };
            timer.Start();
        }

        /// <summary>
        /// Lists every descendant depth-first, each parent before its children.
        /// </summary>
        static IEnumerable<Control> AllControls(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(AllControls(c)));

        [Fact]
        public void Job01_SettingsStartFromIntelligentSortSetAndEachSortWritesItsMode()
        {
            // With no settings file in the fresh folder, AutoSort runs the intelligent sort,
            // SmartSet. Pressing a sort then writes its mode to the XML at filePath.
            Assert.Equal("Nesting.SmartSet()\n", Pressed("AutoSort"));
            Pressed("LeftToRight");
            Assert.Equal(SortTypeEnum.LeftToRight, EMXMLConfig.ReadXMLFile<NestingHelperForSave>(NestingHelper.filePath).SortType);
        }

        [Theory]
        [InlineData("SmartSet", "SmartSet")]
        [InlineData("GridSort", "GridSort")]
        [InlineData("ShortG00Sort", "ShortG00Sort")]
        [InlineData("SortShapesByTlayer", "SortShapesByTlayer")]
        [InlineData("SmallPicturePriority", "SmallPicturePriority")]
        [InlineData("LeftToRight", "LeftToRight")]
        [InlineData("RightToLeft", "RightToLeft2")]
        [InlineData("UpToDown", "UpToDown")]
        [InlineData("DownToUp", "DownToUp")]
        [InlineData("ArcSort", "ArcSort")]
        public void Job02_EachSortRunsAndAutoSortInANewHelperRepeatsIt(string handler, string engineSort)
        {
            // The second helper gets a new control but shares the static settings path. Its
            // AutoSort therefore repeats the mode the first helper saved. For the RightToLeft
            // handler, the engine call is RightToLeft2.
            Assert.Equal($"Nesting.{engineSort}()\n", Pressed(handler));
            var next = new NestingHelper(new EmcamControl());
            Assert.Equal($"Nesting.{engineSort}()\n", Pressed("AutoSort", next.EmcamForControlEvent));
        }

        [Fact]
        public void Job03_HandSortHandlersPassOnAndToggle()
        {
            AssertEachPrints("SelectShapesSort", "ClickSort", "ManualSort=Nesting.ManualSort_New()", "ShapeToFirst",
                "ShapeToLast", "ShapeToAheah", "ShapeToHindward", "StartHandSort", "StartHandSortFromHere",
                "DoneHandSort", "DoneSurplusHandSort", "CancelHandSort", "BackLastHandSort");
            AssertEachToggles("IsSortResetInOrOut", "ChangeStartPointHandSort");
        }

        [Fact]
        public void Job04_FilesOpenImportNewAndSave()
        {
            // The file has to exist so the open dialog accepts the typed name.
            var file = Path.Combine(Directory.CreateDirectory(dir).FullName, "plate.dxf");
            File.WriteAllText(file, "");
            AnswerFileDialog(file);
            // Open passes true and Import passes false as the engine's second argument.
            Assert.Equal($"Nesting.ImportFiles({file}, True)\n", Pressed("OpenFiles"));
            AnswerFileDialog(file);
            Assert.Equal($"Nesting.ImportFiles({file}, False)\n", Pressed("ImportFiles"));
            Assert.Equal("Nesting.NewCreate()\n", Pressed("NewCreate"));
            // myParam is static, so setting a name here makes SaveFiles skip its dialog.
            Nesting.myParam.fileName = @"D:\jobs\plate.dxf";
            Assert.Equal("Nesting.SaveFiles(D:\\jobs\\plate.dxf)\n", Pressed("SaveFile"));
            // Import adds no name. The list holds the opened path as given, an empty name after
            // New, and only the last backslash segment after Save.
            Assert.Equal(new[] { file, "", "plate.dxf" }, fileNames);
        }

        [Fact]
        public void Job05_UndoAndPresets()
        {
            AssertEachPrints("HmiUndo=Nesting.HMIUndo()", "HmiRedo=Nesting.HMIRedo()", "SetPreParam", "BatchModify");
        }

        [Fact]
        public void Job06_DisplayFlagsToggleAndShowNC()
        {
            AssertEachToggles("ShowUnclosedRed", "ShowStartP", "ShowDirection", "ShowTravelPath", "ShowWeilian",
                "ShowUnclosedFlag=bShowUnclosedFlag", "ShowBlend");
            AssertEachPrints("ShowNC=Nesting.ShowNc()");
        }

        [Fact]
        public void Job07_Selection()
        {
            AssertEachPrints("SelectAll=Nesting.SelectAllShape()", "ReverseSelect", "CancelSelectP", "UncloseSelect",
                "similarSelect", "SameSelect", "SelectInshape", "SelectOutshape", "AllCircle");
            AssertEachToggles("EnableMoveA");
        }

        [Fact]
        public void Job08_ToolsAndLayers()
        {
            // Only these numbers have handlers. ToolSelect3, for example, must print
            // Nesting.ToolSelect(3), and MapSetTecLayercolor3 must print
            // Nesting.MapSetTecLayercolor(3).
            foreach (var n in new[] { 1, 2, 3, 4, 5, 6, 8, 10 })
                AssertEachPrints($"ToolSelect{n}=Nesting.ToolSelect({n})", $"MapSetTecLayercolor{n}=Nesting.MapSetTecLayercolor({n})");
        }

        [Fact]
        public void Job09_Editing()
        {
            AssertEachPrints("CopySelect", "CopySelectByPoint", "DeleteSelectShapes", "EditNode");
        }

        [Fact]
        public void Job10_CutSideAndMicroJoints()
        {
            // Outside points pass 1 to ProtectedAndOutsidePoint, and protected points (Job12) pass
            // 0.
            AssertEachPrints("YangCut", "YinCut", "OutsidePoint=Nesting.ProtectedAndOutsidePoint(1)", "ClearOutCut",
                "HandWeiLian", "AutoWeiLian=Nesting.WeiLian()", "WeiLianParam", "ExplodeWeilian=Nesting.SpearateWeiLian()");
        }

        [Fact]
        public void Job11_StartPointsDirectionAndLeads()
        {
            AssertEachPrints("CheckInorOut", "StartPoint", "AutoStartPoint", "ChangeStopPosType", "ClearOffset",
                "ClearWeilian", "Reverse=Nesting.Reverse_Click()", "OverWeldForm", "GapCutForm", "CancelOverOverWeld",
                "CW=Nesting.CW_Click()", "CCW=Nesting.CCW_Click()", "LeadLineParamter", "CheckLeadCross", "ClearLeadline");
        }

        [Fact]
        public void Job12_Repair()
        {
            AssertEachPrints("Compensate", "AutoRoundAngle", "RoundAngle", "ReleaseAngle", "AddProtectPoint",
                "ProtectedPoint=Nesting.ProtectedAndOutsidePoint(0)", "ClearProtectPoints");
        }

        [Fact]
        public void Job13_Scaling()
        {
            // Fixed sizes pass the value with 'L', and scale factors pass it with 'M'. Invariant
            // formatting prints the half as 0.5.
            AssertEachPrints("ZoomForm", "CusZoom", "Zoom100mm=Nesting.ChangeShapesSize(100, L)",
                "Zoom200mm=Nesting.ChangeShapesSize(200, L)", "ZoomHalf=Nesting.ChangeShapesSize(0.5, M)",
                "ZoomDouble=Nesting.ChangeShapesSize(2, M)", "ZoomQuadruple=Nesting.ChangeShapesSize(4, M)",
                "ZoomOctuple=Nesting.ChangeShapesSize(8, M)", "ZoomTenfold=Nesting.ChangeShapesSize(10, M)");
        }

        [Fact]
        public void Job14_AlignAndTransform()
        {
            AssertEachPrints("Translation", "LeftAlign", "RightAlign", "TopAlign", "BottomAlign", "XCentre", "YCentre",
                "AllCentre", "Clockwise90", "Anticlockwise90", "Clockwise45", "Anticlockwise45", "RandomAngle",
                "RotateC180", "XMirrorImage=Nesting.Spmirror()", "YMirrorImage=Nesting.Czmirror()", "UDMirrorImage");
        }

        [Fact]
        public void Job15_CutLines()
        {
            AssertEachPrints("Bridging", "FlyCut", "SetEdgeLinePierce=Nesting.EdgeLinePierce()");
        }

        [Fact]
        public void Job16_SheetLayout()
        {
            AssertEachPrints("Array=Nesting.ArrayForm()", "RoundArrayForm", "ArrayCus", "SetSelectedToGroup",
                "selectAllPartOrGroup", "BreakSelectedPartOrGroup", "BreakAllPartOrGroup", "SplitPolyline",
                "MeasurementFunctions", "Optimize", "LinkCommonlines", "SmoothXpart", "InterruptPly",
                "DeleteRepeatLines", "CombineLine", "DeleteOutline", "GroupByLayer", "GroupByColor");
        }

        [Fact]
        public void Job17_Drawing()
        {
            AssertEachPrints("DrawPoint", "DrawLine", "DrawRectangle", "DrawRecRoundAngle", "DrawTrack", "DrawEllipse",
                "DrawScanArc", "DrwaThreePointArc", "DrawRadius", "DrawPolyLine", "DrawPolygon", "DrawStars",
                "DrawText", "CutPly", "ExtendPly", "SetCutLineFunc", "CancelCutLineFunc",
                "UpCloseShapes=Nesting.CloseShapes(0)", "DownCloseShapes=Nesting.CloseShapes(1)",
                "LeftCloseShapes=Nesting.CloseShapes(2)", "RightCloseShapes=Nesting.CloseShapes(3)",
                "AllCloseShapes=Nesting.CloseShapesAll()\naaa emcam.CloseShapesAll();");
        }

        [Fact]
        public void Job18_Nesting()
        {
            // Part handlers must end by switching to the part tab, and sheet handlers by switching
            // to the sheet tab. Each switch adds one line after the engine call.
            const string parts = "\nEmcamControl.SwitchSelect(PartDetails)", sheets = "\nEmcamControl.SwitchSelect(SheetsDetails)";
            AssertEachPrints("SwitchSelectPart=EmcamControl.SwitchSelect(PartDetails)",
                "SwitchSelectPartEmptySheet=EmcamControl.SwitchSelect(PartSheetDetails)",
                "SwitchSelectSheet=EmcamControl.SwitchSelect(SheetsDetails)",
                "ImportParts=EmcamControl.ImportParts()" + parts, "ImportStandShape=Nesting.ImportStandShape()" + parts,
                "ClearAllParts=EmcamControl.ClearAllParts()" + parts, "ClearAllSheet=EmcamControl.ClearAllSheet()" + sheets,
                "StartNest=EmcamControl.StartNest()" + sheets, "SetBlackUIStyle=EmcamControl.SetUIStyle(black)",
                "StartSimMove=Nesting.StartSimMove(5)", "PrintShapes");
        }

        [Fact]
        public void Job19_CutHeadFocusTestPassesSixValuesUnchanged()
        {
            var result = false;
            // The six values reach the engine unchanged and in order, and the handler returns
            // true.
            Assert.Equal("Nesting.CutHeadFocusTest(-1.5, 2.25, 0.1, 30, 4, 100)\n",
                Printed(() => result = Events.CutHeadFocusTest(-1.5, 2.25, 0.1, 30, 4, 100)));
            Assert.True(result);
            AssertEachPrints("CancelCutHeadFocusTest");
        }

        [Theory]
        [InlineData("mm", "Nesting.ChangeUnit(Metric)\n")]
        [InlineData("Inch", "Nesting.ChangeUnit(Imperial)\n")]
        [InlineData("cm", "")]
        public void Job20_DistanceUnitFollowsTheHeightUnitSetting(string unit, string expected)
        {
            // The height unit setting is static. The finally block puts back "mm", so later tests
            // see the default.
            UnitSettingXML.unitSettingParameter.HeightDistUnit = unit;
            try
            {
                // "mm" maps to Metric and "Inch" to Imperial. Any other string, such as "cm",
                // changes nothing and prints nothing.
                Assert.Equal(expected, Printed(() => Events.ChangeDistanceUnit(UnitType.Height)));
            }
            finally
            {
                UnitSettingXML.unitSettingParameter.HeightDistUnit = "mm";
            }
        }

        [Fact]
        public void Job21_Reports()
        {
            AssertEachPrints("MachingReport=CtrlSenior.Report(Match)", "NestReport=CtrlSenior.Report(Rate)");
        }

        [Fact]
        public void Job22_RemnantSheetsImportAndClear()
        {
            control.PartSheetDetailsCollapsed = true;
            // Importing sheets also expands the collapsed sheet details.
            Assert.Equal("EmcamControl.ImportSheets(sheet.dxf)\n", Printed(() => Events.ImportSheets("sheet.dxf")));
            Assert.False(control.PartSheetDetailsCollapsed);
            var folder = GrpcServer.GrpcServers.FolderPath;
            // A file inside a subfolder checks that clearing deletes the whole tree.
            File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(folder, "sub")).FullName, "a.dxf"), "");
            Events.ClearSheetEvent();
            Assert.False(Directory.Exists(folder));
            // Clearing again, once the folder is gone, must neither throw nor print.
            Assert.Equal("", Printed(Events.ClearSheetEvent));
        }

        [Fact]
        public void SettingsThatCannotBeWrittenAreLoggedWithThePathAndTheSortStillRuns()
        {
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "file"), "");
            // The settings path runs through an existing plain file, so neither the folder nor the
            // file can be created there.
            NestingHelper.filePath = Path.Combine(dir, "file", "NestingPrameter.xml");
            var errors = new StringWriter();
            var error = Console.Error;
            Console.SetError(errors);
            try
            {
                Assert.Equal("Nesting.GridSort()\n", Pressed("GridSort"));
            }
            finally
            {
                Console.SetError(error);
            }
            Assert.Contains("==>" + NestingHelper.filePath, errors.ToString());
        }

        [Fact]
        public void ShowProcessNoTogglesBetweenTheModeAndNo()
        {
            // Each ShowProcessNo handler toggles between its own mode and No. ByPart gives PartNo,
            // ByPart again gives No, and ByShape then gives ShapeNo.
            Pressed("ShowProcessNoByPart");
            Assert.Equal(ShowOrder.PartNo, control.Nesting.ShowProcessNo);
            Pressed("ShowProcessNoByPart");
            Assert.Equal(ShowOrder.No, control.Nesting.ShowProcessNo);
            Pressed("ShowProcessNoByShape");
            Assert.Equal(ShowOrder.ShapeNo, control.Nesting.ShowProcessNo);
        }

        [Fact]
        public void SetEdgePiercesOnlyWhileTheFlagIsSet()
        {
            // SetEdge adds an EdgeLinePierce call only while bCheckEdgeLinePierc is true.
            Assert.Equal("Nesting.SetEdge()\n", Pressed("SetEdge"));
            Events.bCheckEdgeLinePierc = true;
            Assert.Equal("Nesting.SetEdge()\nNesting.EdgeLinePierce()\n", Pressed("SetEdge"));
        }

        [Fact]
        public void CancelledOpenRaisesNoFileChanged()
        {
            AnswerFileDialog(null);
            Assert.Equal("", Pressed("OpenFiles"));
            Assert.Empty(fileNames);
        }

        [Fact]
        public void GetFileNameSplitsAtTheLastBackslashOnly()
        {
            // null gives null. Only backslashes split the path, so a path with forward slashes
            // comes back whole.
            Assert.Null(NestingHelper.GetFileName(null));
            Assert.Equal("/tmp/plate.dxf", NestingHelper.GetFileName("/tmp/plate.dxf"));
            Assert.Equal("plate.dxf", NestingHelper.GetFileName(@"D:\jobs\plate.dxf"));
        }

        [Fact]
        public void SwitchSelectTabsExpandCollapsedDetails()
        {
            foreach (var handler in new[] { "SwitchSelectPart", "SwitchSelectPartEmptySheet", "SwitchSelectSheet" })
            {
                // Collapsed again before each handler, so every tab handler has to expand the
                // details by itself.
                control.PartSheetDetailsCollapsed = true;
                Pressed(handler);
                Assert.False(control.PartSheetDetailsCollapsed, handler);
            }
        }
    }
}
