/*
 * Tests opening a file's folder in explorer. One test puts a shell script named explorer.exe first
 * on PATH so that it records its arguments. The other checks that a missing path is only logged.
 * Both read the log through TestLog's collection, so no other test swaps the log sink meanwhile.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using Intel.Deployment.Framework;
using Xunit;

namespace QuaveLin.Tests.IntelDeployment
{
    [Collection(TestLog.Name)]
    public class LaunchTests
    {
        [Fact]
        public async Task ExplorerSelectsAnExistingFile()
        {
            // A stand-in explorer.exe on PATH records the arguments it is started with.
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "intel-launch-" + Guid.NewGuid().ToString("N"))).FullName;
            var record = Path.Combine(folder, "arguments.txt");
            var explorer = Path.Combine(folder, "explorer.exe");
            // The script writes to a temporary name and then renames it, so the test never reads a
            // half-written record.
            File.WriteAllText(explorer, $"#!/bin/sh\nprintf '%s\\n' \"$@\" > '{record}.tmp' && mv '{record}.tmp' '{record}'\n");
            Process.Start("chmod", $"+x \"{explorer}\"").WaitForExit();
            // The space in the name checks that the path arrives as one argument.
            var file = Path.Combine(folder, "setup log.txt");
            File.WriteAllText(file, "");
            var path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", folder + Path.PathSeparator + path);

            try
            {
                Assert.Equal(new[] { "Opening folder containing: " + file }, await TestLog.Capture(() => Launch.Explorer(file)));
            }
            finally
            {
                // Restored even when the assertion fails, since PATH is shared by the whole
                // process.
                Environment.SetEnvironmentVariable("PATH", path);
            }

            // The script may still be running when Explorer returns, so the test polls up to 100
            // times at 100 ms each for the record.
            for (var wait = 0; wait < 100 && !File.Exists(record); wait++)
            {
                await Task.Delay(100);
            }
            Assert.Equal(new[] { "/select,", file }, File.ReadAllLines(record));
        }

        [Fact]
        public async Task ExplorerOnlyLogsAPathThatDoesNotExist()
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "missing.txt");

            Assert.Equal(new[] { "Unable to find file or folder: " + path }, await TestLog.Capture(() => Launch.Explorer(path)));
        }
    }
}
