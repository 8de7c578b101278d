using System.IO;

namespace Intel.Deployment.Package
{
    /// <summary>
    /// Where the setup application finds its files. The setup application sets both when it starts.
    /// </summary>
    public static class SetupApplicationFiles
    {
        /// <summary>
        /// The engine's description of the bundle, written beside the setup application's assemblies.
        /// </summary>
        public static string BootstrapperAppDataFile { get; set; } = Path.Combine(Path.GetDirectoryName(typeof(SetupApplicationFiles).Assembly.Location), "BootstrapperApplicationData.xml");

        /// <summary>
        /// The folder of the original setup, where payloads are looked for beside it.
        /// </summary>
        public static string PayloadDirectory { get; set; }
    }
}
