// Stand-in for the vendor's GrpcServer assembly: only the folder where remnant sheets are kept.
using System.IO;
using System.Windows.Forms;

namespace GrpcServer
{
    public static class GrpcServers
    {
        public static string FolderPath = Path.Combine(Application.StartupPath, "RemnantSheets");
    }
}
