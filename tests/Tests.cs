using System;
using System.IO;
using EMNestingHelper;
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
        readonly string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        readonly TextWriter console = Console.Out;
        readonly StringWriter output = new StringWriter();
        readonly EmcamControl control = new EmcamControl();
        readonly NestingHelper helper;

        public JobTests()
        {
            NestingHelper.filePath = Path.Combine(dir, "NestingPrameter.xml");
            GrpcServer.GrpcServers.FolderPath = Path.Combine(dir, "sheets");
            Console.SetOut(output);
            helper = new NestingHelper(control);
        }

        public void Dispose()
        {
            Console.SetOut(console);
            if (Directory.Exists(dir))
                Directory.Delete(dir, true);
        }

        NestingHelperForControlEvent Events => helper.EmcamForControlEvent;

        /// <summary>Runs the handler and gives the lines the stand-ins printed for it.</summary>
        string Printed(Action<object, object> handler)
        {
            output.GetStringBuilder().Clear();
            handler(null, null);
            return output.ToString().Replace("\r", "");
        }

        [Fact]
        public void SortModeIsSavedAndRepeatedByAutoSortInANewHelper()
        {
            Assert.Equal("Nesting.GridSort()\n", Printed(Events.GridSort));
            Assert.Contains("GridSort", File.ReadAllText(NestingHelper.filePath));
            var next = new NestingHelper(new EmcamControl());
            output.GetStringBuilder().Clear();
            next.EmcamForControlEvent.AutoSort(null, null);
            Assert.Equal("Nesting.GridSort()\n", output.ToString().Replace("\r", ""));
        }
    }
}
