/*
 * End-to-end tests of the setup application: each test runs Burn.exe under mono as a child process
 * against its own copy of the Data folder, after an optional lambda edits the copied Bundle.xml,
 * then checks the exit code and the captured standard output. Run builds the bundle folder, starts
 * the process with a registry path of its own, and stores the output in a field, so every output
 * assertion must come after its Run call. The engine files are copied once, on first use, into an
 * engine folder, and Dispose deletes the per-test folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Xml.Linq;

using Xunit;

// Tests set process environment variables (drive folder, registry store, PATH), and Mono reads the
// environment for a child process unguarded: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QuaveLin.Tests.Bootstrapper
{
    /// <summary>
    ///     Runs the setup the way the engine does: the engine stand-in (stubs/Burn) as a child process loads
    ///     Bootstrapper.Core and is driven by it; each run has its own bundle folder (Data/ copied, the
    ///     description changed per test) and its own registry (MONO_REGISTRY_PATH).
    /// </summary>
    public class BurnTests : IDisposable
    {
        /// <summary>
        /// Filled on the first Run, so the engine is copied only once however many tests run.
        /// </summary>
        private static readonly Lazy<string> BurnFolder = new Lazy<string>(CopyBurn);

        /// <summary>
        /// xUnit creates a new instance for each test case, so each case gets its own bundle copy
        /// and registry folder.
        /// </summary>
        private readonly string bundleFolder = Path.Combine(Path.GetTempPath(), "burn-test-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Output of the latest Run, which the assertions after it match against.
        /// </summary>
        private string output;

        public void Dispose()
        {
            // The folder exists only once Run has copied Data into it.
            if (Directory.Exists(this.bundleFolder))
            {
                Directory.Delete(this.bundleFolder, true);
            }
        }

        [Fact]
        public void InvalidCommandLineExits1639()
        {
            // A quoted extract folder made only of spaces must give 1639.
            Assert.Equal(1639, this.Run(null, "/quiet -extract \"   \""));
        }

        [Fact]
        public void SilentInstallExecutesTheChainAndExits0()
        {
            Assert.Equal(0, this.Run(null, "/quiet"));
            // (.|\n)* lets the match span lines, since . alone stops at a newline; the pattern
            // requires Driver to run before App.
            Assert.Matches("Executed package: Driver, Install: 0x00000000(.|\n)*Executed package: App, Install: 0x00000000", this.output);
        }

        [Fact]
        public void SilentUninstallRemovesThePackagesInReverseOrder()
        {
            Assert.Equal(0, this.Run(bundle =>
            {
                // Marks the bundle and every package as present, so the uninstall has something to
                // remove.
                bundle.SetAttributeValue("Installed", "yes");

                foreach (var package in bundle.Elements("Package"))
                {
                    package.SetAttributeValue("State", "Present");
                }
            }, "/quiet /uninstall"));
            Assert.Matches("Executed package: App, Uninstall(.|\n)*Executed package: Driver, Uninstall", this.output);
        }

        /// <summary>
        /// One restart request gives 3010 with /norestart or /passive and 1641 with plain /quiet;
        /// Run also checks the process status, e.g. 3010 &amp; 0xFF = 194.
        /// </summary>
        [Theory]
        [InlineData("/quiet /norestart", 3010)]
        [InlineData("/quiet", 1641)]
        [InlineData("/passive", 3010)]
        public void PackageAskingForARestart(string arguments, int expected)
        {
            Assert.Equal(expected, this.Run(bundle => Package(bundle, "App").SetAttributeValue("Restart", "RestartRequired"), arguments));
        }

        [Fact]
        public void FailedPackageExitsWithTheLowBitsOfItsError()
        {
            // 0x80070643 keeps 0x0643 in its low 16 bits, which is 1603, the expected exit code.
            Assert.Equal(1603, this.Run(bundle => Package(bundle, "App").SetAttributeValue("Hr", "0x80070643"), "/quiet"));
        }

        [Fact]
        public void FailedOSCheckExits20002()
        {
            // VersionNT comes from the command line; the failed check must stop the run before
            // "Apply begin" is written.
            Assert.Equal(20002, this.Run(null, "/quiet VersionNT=v6.0"));
            Assert.DoesNotContain("Apply begin", this.output);
        }

        [Theory]
        [InlineData("/quiet", 20005)]
        [InlineData("/quiet -forcedowngrade", 0)]
        public void DowngradeNeedsToBeForced(string arguments, int expected)
        {
            Assert.Equal(expected, this.Run(bundle => bundle.Add(RelatedBundle("Upgrade", "3.0.0.0")), arguments));
        }

        [Theory]
        [InlineData("Upgrade", "1.0.0.0", null)]
        [InlineData("Upgrade", "2.0.0.0", null)]
        [InlineData("Detect", "1.5.0.0", "MajorUpgrade")]
        public void UpgradePlansTheOlderBundleForRemoval(string relation, string version, string tagOperation)
        {
            // Only the Detect case appends SDPRelatedBundle_Old=MajorUpgrade to the arguments;
            // each of the three cases must still plan the old bundle Absent and remove it.
            Assert.Equal(0, this.Run(bundle => bundle.Add(RelatedBundle(relation, version)), "/quiet" + (tagOperation == null ? "" : " SDPRelatedBundle_Old=" + tagOperation)));
            Assert.Contains($"Planned related bundle: {OldBundle}, relation: {relation}, requested: Absent", this.output);
            // The GUID's braces are regex syntax, so the id is escaped before it goes into the
            // pattern.
            Assert.Matches($"Executed package: App(.|\n)*Executed related bundle: {Regex.Escape(OldBundle)}, Uninstall", this.output);
        }

        [Fact]
        public void RestartPendingForTheRelatedBundleExits350()
        {
            Assert.Equal(350, this.Run(bundle =>
            {
                bundle.Add(RelatedBundle("Upgrade", "1.0.0.0"));
                // A key named after the old bundle's id plus .RebootRequired, in this run's own
                // registry, must make the run exit 350.
                bundle.Add(Registry($@"Software\Microsoft\Windows\CurrentVersion\Uninstall\{OldBundle}.RebootRequired"));
            }, "/quiet"));
        }

        [Theory]
        [InlineData("-extract", "App.msi", "Driver.msi", "Driver/Driver.inf", "mup.xml")]
        [InlineData("-extract_inf", "Driver/Driver.inf")]
        [InlineData("-extract_mup", "mup.xml")]
        public void ExtractCopiesThePayloadsOfTheMode(string mode, params string[] expected)
        {
            // Inside the bundle folder, so Dispose removes the extracted files too.
            var folder = Path.Combine(this.bundleFolder, "extracted");

            Assert.Equal(0, this.Run(null, $"/quiet {mode} \"{folder}\""));
            // Paths are cut to what follows the folder and its separator, then sorted ordinally so
            // file system order does not matter; the expected entries use '/', so they match only
            // where that is the directory separator.
            Assert.Equal(expected, Directory.GetFiles(folder, "*", SearchOption.AllDirectories).Select(file => file.Substring(folder.Length + 1)).OrderBy(file => file, StringComparer.Ordinal));
        }

        [Theory]
        [InlineData(true, 0)]
        [InlineData(false, 20011)]
        public void UncachedPayloadComesFromBesideTheSetupElseDownloadFails(bool besideTheSetup, int expected)
        {
            // App.msi comes from the Data copy; deleting it leaves only the download, which must
            // fail with 20011.
            var payload = Path.Combine(this.bundleFolder, "App.msi");

            Assert.Equal(expected, this.Run(bundle =>
            {
                if (!besideTheSetup)
                {
                    File.Delete(payload);
                }
            }, "/quiet"));
            // The output must name where the payload came from: the file beside the setup with
            // status 0, or a failed download.
            Assert.Contains(besideTheSetup ? $"Acquire App/AppMsi from {payload}: 0x00000000" : "Download App/AppMsi from https://downloads.example.com/App.msi: 0x80072EE7", this.output);
        }

        [Fact]
        public void HeldConcurrencyMutexExits1618()
        {
            // The description asks for the mutex TestSetupMutex to be held, and the setup must
            // exit 1618 before detection begins.
            Assert.Equal(1618, this.Run(bundle => bundle.Add(new XElement("HeldMutex", new XAttribute("Name", "TestSetupMutex"))), "/quiet"));
            Assert.DoesNotContain("Detect begin", this.output);
        }

        [Fact]
        public void SharedFrameworkVersionsBecomeVariables()
        {
            const string key = @"Software\dotnet\Setup\InstalledVersions\x64\sharedfx\Microsoft.NETCore.App";

            Assert.Equal(0, this.Run(bundle =>
            {
                // For this condition to hold, 6.0.25 must win over 6.0.3, which a text comparison
                // would rank higher, and over 6.0.30, whose DWord is 0.
                bundle.Elements("Variable").Single(v => (string)v.Attribute("Name") == "OSCheck").SetAttributeValue("Value", "MicrosoftNETCoreApp_6_x64 = v6.0.25");
                bundle.Add(Registry(key, "6.0.3", "1"), Registry(key, "6.0.25", "1"), Registry(key, "6.0.30", "0"));
            }, "/quiet"));
        }

        /// <summary>
        /// Every RelatedBundle gets this id, and the assertions look for it in the output.
        /// </summary>
        private const string OldBundle = "{0A1B2C3D-4E5F-4A6B-8C7D-9E0F1A2B3C4D}";

        private static XElement Package(XElement bundle, string id) => bundle.Elements("Package").Single(p => (string)p.Attribute("Id") == id);

        private static XElement RelatedBundle(string relation, string version) =>
            new XElement("RelatedBundle", new XAttribute("Id", OldBundle), new XAttribute("Relation", relation), new XAttribute("Tag", "Old"), new XAttribute("Version", version));

        /// <summary>
        /// With no name the element is only a key; a value adds the Value and Kind DWord
        /// attributes, and XElement skips the null contents.
        /// </summary>
        private static XElement Registry(string key, string name = null, string value = null) =>
            new XElement("Registry", new XAttribute("Key", key), name == null ? null : new XAttribute("Name", name), value == null ? null : new XAttribute("Value", value), value == null ? null : new XAttribute("Kind", "DWord"));

        /// <summary>
        ///     Runs the engine stand-in on a copy of Data/ changed by <paramref name="change" /> and returns the
        ///     exit code the setup application gave it (the process exit status holds only its low 8 bits).
        /// </summary>
        private int Run(Action<XElement> change, string arguments)
        {
            // Data is found beside this source file through CallerFilePath, so it is read from the
            // source tree, not the build output.
            CopyFolder(Path.Combine(Path.GetDirectoryName(SourceFile()), "Data"), this.bundleFolder);
            var description = Path.Combine(this.bundleFolder, "Bundle.xml");
            var bundle = XElement.Load(description);
            // change is null for tests that use Data as it is.
            change?.Invoke(bundle);
            bundle.Save(description);

            // The test's arguments are appended unchanged, so they can carry quotes, options and
            // variable assignments.
            var start = new ProcessStartInfo("mono", $"\"{Path.Combine(BurnFolder.Value, "Burn.exe")}\" \"{description}\" /log \"{this.bundleFolder}/setup.log\" {arguments}")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                WorkingDirectory = this.bundleFolder,
            };
            // Mono keeps its emulated registry under this path, so one run's keys are not seen by
            // another run.
            start.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(this.bundleFolder, "registry");

            using (var process = Process.Start(start))
            {
                // Output is read to the end before waiting, because a wait first could block once
                // the child fills the pipe.
                this.output = process.StandardOutput.ReadToEnd();
                Assert.True(process.WaitForExit(60000), "The setup did not end.");

                // The full code comes from the engine's output line, since the process status
                // keeps only 8 bits; if the line is missing, the parse throws.
                var code = int.Parse(Regex.Match(this.output, @"Engine: Exit code: (\d+)").Groups[1].Value);
                // E.g. 1603 appears as 1603 & 0xFF = 67.
                Assert.Equal(code & 0xFF, process.ExitCode);
                return code;
            }
        }

        // The engine writes the application data beside the setup application: these runs use a copy of
        // their own, apart from the tests that read the data file in the test folder.
        private static string CopyBurn()
        {
            var folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "engine");
            Directory.CreateDirectory(folder);

            // Copies every .dll and every file whose name starts with Burn.exe, which also takes
            // files such as Burn.exe.config.
            foreach (var file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory).Where(f => f.EndsWith(".dll") || Path.GetFileName(f).StartsWith("Burn.exe")))
            {
                File.Copy(file, Path.Combine(folder, Path.GetFileName(file)), true);
            }

            return folder;
        }

        private static void CopyFolder(string source, string target)
        {
            // Created first, so the target exists even when the source is empty.
            Directory.CreateDirectory(target);

            foreach (var file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                // The relative part keeps subfolders, e.g. Driver/Driver.inf.
                var copy = Path.Combine(target, file.Substring(source.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy, true);
            }
        }

        /// <summary>
        /// The compiler fills in this file's path at the call site.
        /// </summary>
        private static string SourceFile([CallerFilePath] string path = null) => path;
    }
}
