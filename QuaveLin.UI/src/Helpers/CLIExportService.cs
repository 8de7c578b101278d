using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using QuaveLin.UI.Smarts;
using Microsoft.Extensions.Logging;

namespace QuaveLin.UI.Helpers
{
    /// <summary>
    /// Exports through the command-line tool shipped beside the program: it runs
    /// "&lt;command&gt; -output &lt;format&gt;" and its standard output is written to the file.
    /// </summary>
    public class CLIExportService : IExportService
    {
        private const string CLI_TOOL = "DriveCli.exe";

        private readonly ILogger<CLIExportService> logger;

        public CLIExportService(ILogger<CLIExportService> logger)
        {
            this.logger = logger;
        }

        public Task<bool> Export(string command, Format format, string path)
        {
            // The tool can take a while, so it runs off the calling (UI) thread.
            return Task.Run(() =>
            {
                try
                {
                    var startInfo = new ProcessStartInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, CLI_TOOL), $"{command} -output {format}")
                    {
                        UseShellExecute = false,
                        RedirectStandardOutput = true,
                        CreateNoWindow = true
                    };
                    logger.LogDebug($"Running {startInfo.FileName} {startInfo.Arguments}");
                    using var process = Process.Start(startInfo);
                    var output = process.StandardOutput.ReadToEnd();
                    process.WaitForExit();
                    if (process.ExitCode != 0)
                    {
                        logger.LogError($"Export tool exited with {process.ExitCode}");
                        return false;
                    }
                    File.WriteAllText(path, output);
                    return true;
                }
                catch (Exception e)
                {
                    // A missing tool or an unwritable file is reported as a failed export.
                    logger.LogError(e, "Export failed");
                    return false;
                }
            });
        }
    }
}
