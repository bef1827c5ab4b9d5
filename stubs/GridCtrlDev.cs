// Stand-in for the vendor's GridCtrlDev assembly: the nesting screen control (part of a CAD
// system). It draws nothing; each call the helper makes writes one line naming it to standard
// output, as the engine stand-in does.
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace GridCtrlDev
{
    public enum SetSeleTabCtrl { PartDetails, PartSheetDetails, SheetsDetails }

    public enum UIStyle { black }

    public class CtrlSenior
    {
        public enum EReportType { Match, Rate }

        public void Report(EReportType type) => emcam2.Nesting.Report("CtrlSenior", $"{type}", nameof(Report));
    }

    public class EmcamControl : UserControl
    {
        public emcam2.Nesting Nesting = new emcam2.Nesting();
        public CtrlSenior partSheetDetails1 = new CtrlSenior();
        public bool PartSheetDetailsCollapsed { get; set; }

        void Call(FormattableString args = null, [CallerMemberName] string name = "") => emcam2.Nesting.Report("EmcamControl", args, name);

        public void SwitchSelect(SetSeleTabCtrl tab) => Call($"{tab}");
        public void SetUIStyle(UIStyle style) => Call($"{style}");
        public void ImportParts() => Call();
        public void ClearAllParts() => Call();
        public void ClearAllSheet() => Call();
        public void StartNest() => Call();
        public void ImportSheets(string path) => Call($"{path}");
    }
}
