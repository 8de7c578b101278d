/*
 * Exercises the setup bundle without a real installer engine. For each test, xUnit creates a new
 * instance, and that instance builds its own Unity container, Prism event aggregator, fake engine
 * and temporary application-data file, then calls Initialize with a launch action, display,
 * restart mode and command line. The test then publishes engine callbacks and UI events on the
 * shared aggregator in the order an engine run raises them. It checks the calls the fake engine
 * recorded, the Result values left on event arguments, bundle properties, and the last entry of
 * the list that records the bundle's outgoing events. Registry entries a test needs go under fresh
 * GUID keys and are deleted afterwards, and Dispose removes the temporary folder.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using Bootstrapper.Core;
using Intel.Deployment.Package;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Microsoft.Win32;
using Prism.Events;
using QuaveLin.Tests.Bootstrapper.Fakes;
using Unity;
using Unity.Lifetime;
using Xunit;

namespace QuaveLin.Tests.Bootstrapper
{
    /// <summary>
    /// The Bundle in process, wired as the start wires it, over a fake engine; the test plays the
    /// engine's callbacks and the setup UI. It logs through Intel's process-wide log: one collection with the log's tests.
    /// </summary>
    [Collection("Intel.Deployment log")]
    public class BundleTests : IDisposable
    {
        /// <summary>
        /// Tests seed engine variables through Variables before Initialize, and read back the calls
        /// the bundle made, in order, through Next.
        /// </summary>
        private readonly FakeEngine engine = new FakeEngine();
        /// <summary>
        /// The same aggregator carries the engine callbacks the test plays, the UI events such as
        /// StartInstallationEvent and CancelInstallEvent, and the bundle's own outgoing events.
        /// </summary>
        private readonly EventAggregator events = new EventAggregator();
        private readonly UnityContainer container = new UnityContainer();
        private readonly Bundle bundle = new Bundle();
        /// <summary>
        /// Each outgoing event is recorded as a string such as "Exit 1641", "Error 1602",
        /// "NextPage" or "DisplayRestart". Tests read its last entry, so an assertion there throws
        /// an index error if the bundle published nothing.
        /// </summary>
        private readonly List<string> published = new List<string>();
        /// <summary>
        /// The GUID in the name keeps this instance's folder apart from every other test's; Dispose
        /// deletes it with its contents.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "bundle-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// This code is written into the application data as P1's ProductCode, and the launch test
        /// puts the same code into its registry entry so the two match.
        /// </summary>
        private readonly Guid productCode = Guid.NewGuid();

        static BundleTests()
        {
            // Mono opens its registry store once per process, at the first access: a fresh one is
            // chosen for it (the entries seeded here have fresh GUIDs, so any open store serves).
            var previous = Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH");
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "bundle-registry-" + Guid.NewGuid().ToString("N")));
            // The access itself is what matters: it makes Mono open its store at the path just
            // set. The key it returns is only closed.
            Registry.LocalMachine.OpenSubKey("Software")?.Close();
            // Restoring the variable gives the rest of the process its old environment, while the
            // store already opened stays in use.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", previous);
        }

        public BundleTests()
        {
            Directory.CreateDirectory(folder);
            // BootstrapperAppDataFile is static, so each instance points it at its own file before
            // anything reads it. The data declares a single package, P1, carrying this instance's
            // product code.
            SetupApplicationFiles.BootstrapperAppDataFile = Path.Combine(folder, "BootstrapperApplicationData.xml");
            File.WriteAllText(SetupApplicationFiles.BootstrapperAppDataFile,
                "<BootstrapperApplicationData xmlns='http://schemas.microsoft.com/wix/2010/BootstrapperApplicationData'>" +
                $"<WixPackageProperties Package='P1' ProductCode='{productCode:B}' /></BootstrapperApplicationData>");

            container.RegisterInstance<IEventAggregator>(events);
            container.RegisterInstance<IEngine>(engine);
            // With ContainerControlledLifetimeManager the container hands out one MutexManager and
            // disposes it when the container is disposed in Dispose.
            container.RegisterType<IMutexManager, MutexManager>(new ContainerControlledLifetimeManager());
            container.RegisterInstance<IBundle>(bundle);
            // The bundle is registered before it adds its own types and event handlers. The
            // Commands object is added later, per test, in Initialize.
            bundle.RegisterUnityTypes(container);
            bundle.RegisterUnityEvents(events);

            // Passing true keeps a strong reference to each lambda. Without it Prism would hold
            // the subscribers weakly, and the recorders could stop receiving events once
            // collected.
            events.GetEvent<ExitEvent>().Subscribe(code => published.Add("Exit " + code), true);
            events.GetEvent<ErrorEvent>().Subscribe(code => published.Add("Error " + code), true);
            events.GetEvent<NextPageEvent>().Subscribe(() => published.Add("NextPage"), true);
            events.GetEvent<DisplayRestartEvent>().Subscribe(() => published.Add("DisplayRestart"), true);

            // Every test starts from these two variables and adds its own before calling
            // Initialize.
            engine.Variables["OSCheck"] = "1";
            engine.Variables["WixBundleVersion"] = new Version(2, 0, 0, 0);
        }

        public void Dispose()
        {
            container.Dispose();
            Directory.Delete(folder, true);
        }

        /// <returns>0, or the Win32 error Initialize ends with (unwrapped from Unity as the start does).</returns>
        private int Initialize(LaunchAction action, Display display, Restart restart, string commandLine = "", RelationType relation = RelationType.None)
        {
            // Registering the Commands first puts it in the container before bundle.Initialize
            // runs. Each test calls this helper once.
            container.RegisterInstance(Commands.Create(action, display, restart, commandLine, relation));
            try
            {
                bundle.Initialize();
                return 0;
            }
            catch (Exception e)
            {
                // The walk goes down InnerException from the outer exception, and the first
                // Win32Exception found gives the code. For example, a rejected command line comes
                // back as 1639 however deeply it is wrapped.
                while (e != null && !(e is Win32Exception))
                    e = e.InnerException;
                // -1 marks a failure with no Win32Exception in the chain, so a test expecting 0 or
                // 1639 fails on it.
                return (e as Win32Exception)?.NativeErrorCode ?? -1;
            }
        }

        /// <summary>A full-display install up to apply: detect, first plan, the UI's install, final plan.</summary>
        private void InstallWithUI()
        {
            Assert.Equal(0, Initialize(LaunchAction.Install, Display.Full, Restart.Prompt));
            // Starting the engine must make the bundle ask for Detect, which is the first call the
            // fake records.
            events.GetEvent<StartEngineEvent>().Publish();
            Assert.Equal("Detect", engine.Next());
            events.GetEvent<DetectPackageBeginEvent>().Publish("P1");
            // After P1 is detected and detection completes with status 0, the bundle is expected
            // to plan an install on its own.
            events.GetEvent<DetectCompleteEvent>().Publish(new DetectCompleteEventArgs(0));
            Assert.Equal("Plan Install", engine.Next());
            // The first plan completes without any package event, and the bundle then waits for
            // the UI.
            events.GetEvent<PlanCompleteEvent>().Publish(new PlanCompleteEventArgs(0));

            // The UI's install request makes the bundle plan again; this second plan is the final
            // one.
            events.GetEvent<StartInstallationEvent>().Publish();
            Assert.Equal("Plan Install", engine.Next());
            // P1 is absent and requested present, with Install as its execute action and Uninstall
            // as its rollback. A plan completed with 0 after this must lead to Apply.
            events.GetEvent<PlanPackageCompleteEvent>().Publish(new PlanPackageCompleteEventArgs("P1", 0, PackageState.Absent, RequestState.Present, ActionState.Install, ActionState.Uninstall));
            events.GetEvent<PlanCompleteEvent>().Publish(new PlanCompleteEventArgs(0));
            Assert.Equal("Apply", engine.Next());
        }

        [Fact]
        public void CancelDuringApplyAnswersCancelAndEndsWithUserExit()
        {
            InstallWithUI();
            var begin = new ExecutePackageBeginEventArgs("P1", true);
            events.GetEvent<ExecutePackageBeginEvent>().Publish(begin);
            // Before any cancel, the bundle leaves Ok on the package-begin event.
            Assert.Equal(Result.Ok, begin.Result);

            // After the UI's cancel, every progress and message callback below must be answered
            // Cancel.
            events.GetEvent<CancelInstallEvent>().Publish();

            var progress = new ExecuteProgressEventArgs("P1", 50, 25);
            var overall = new ProgressEventArgs(50, 25);
            var message = new ExecuteMsiMessageEventArgs("P1", InstallMessage.ActionStart, 0, "", new[] { "InstallFiles" }, 0);
            events.GetEvent<ExecuteProgressEvent>().Publish(progress);
            events.GetEvent<ProgressEvent>().Publish(overall);
            events.GetEvent<ExecuteMsiMessageEvent>().Publish(message);
            Assert.Equal(new[] { Result.Cancel, Result.Cancel, Result.Cancel }, new[] { progress.Result, overall.Result, message.Result });
            Assert.False(bundle.CanCancel);

            // The engine rolls back and completes apply with ERROR_INSTALL_USEREXIT.
            events.GetEvent<ApplyCompleteEvent>().Publish(new ApplyCompleteEventArgs(unchecked((int)0x80070642), ApplyRestart.None));
            // 0x80070642 is the HRESULT form of Win32 error 0x642, which is 1602; the bundle
            // publishes the plain Win32 code.
            Assert.Equal("Error 1602", published[published.Count - 1]);
        }

        [Theory]
        [InlineData("P1", "InstallFiles", true)]
        [InlineData("P1", "InstallFinalize", false)]
        [InlineData("P2", "InstallFinalize", true)]
        public void InstallFinalizeOfTheLastExecutingPackageEndsCancel(string packageId, string action, bool canCancel)
        {
            // Each case sends an ActionStart message naming one action for one package. Only
            // InstallFinalize for P1, the package in the plan, clears CanCancel; another action,
            // or the same action for P2, leaves it set.
            InstallWithUI();
            events.GetEvent<ExecuteMsiMessageEvent>().Publish(new ExecuteMsiMessageEventArgs(packageId, InstallMessage.ActionStart, 0, "", new[] { action }, 0));
            Assert.Equal(canCancel, bundle.CanCancel);
        }

        [Fact]
        public void LaunchApplicationAfterFullDisplayInstallLaunchesTheTrackedApplication()
        {
            // The folder value ends with a separator, as the MSI folder variables do.
            var programFiles = Path.Combine(folder, "Program Files") + Path.DirectorySeparatorChar;
            var exe = Path.Combine(programFiles, "Vendor", "app.exe");
            Directory.CreateDirectory(Path.GetDirectoryName(exe));
            File.WriteAllText(exe, "");
            engine.Variables["ProgramFilesFolder"] = programFiles;
            // The 64-bit folder points at a path that holds nothing, so the executable sits only
            // under ProgramFilesFolder.
            engine.Variables["ProgramFiles64Folder"] = Path.Combine(folder, "elsewhere");
            // Two entries name P1. Only App has a path under the product's LaunchApplications key,
            // so Other must not be launched.
            engine.Variables["LaunchApplication_1"] = "P1;App;1";
            engine.Variables["LaunchApplication_2"] = "P1;Other;1";

            // A fresh GUID in the key keeps entries left in the store by other runs from matching;
            // the entry ties this instance's product code to the executable's path.
            var key = $@"Software\Intel\SecureDeployment\Products\{Guid.NewGuid():B}";
            using (var product = Registry.LocalMachine.CreateSubKey(key))
            {
                product.SetValue("ProductCode", productCode.ToString("B"));
                product.SetValue("PackageCode", Guid.NewGuid().ToString("B"));
                using (var launch = product.CreateSubKey("LaunchApplications"))
                    launch.SetValue("App", exe);
            }
            // The finally block deletes the registry key even when an assertion fails.
            try
            {
                InstallWithUI();
                // Apply completing with status 0 and no restart must lead to the next page and a
                // scheduled launch.
                events.GetEvent<ApplyCompleteEvent>().Publish(new ApplyCompleteEventArgs(0, ApplyRestart.None));
                Assert.Equal("NextPage", published[published.Count - 1]);
                Assert.True(bundle.IsApplicationLaunchScheduled);

                bundle.LaunchApplication();
                Assert.Equal("Launch P1.App", engine.Next());
                // The launch is the only call left: Next gives "Launch P1.App" and nothing else
                // follows.
                Assert.Empty(engine.Calls);
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(key);
            }
        }

        [Fact]
        public void ActionOnlyMovesUp()
        {
            Assert.Equal(0, Initialize(LaunchAction.Install, Display.Full, Restart.Prompt));
            Assert.Equal(BundleAction.Install, bundle.Action);

            // Uninstall replaces Install, but the later Modify does not replace Uninstall.
            bundle.Action = BundleAction.Uninstall;
            bundle.Action = BundleAction.Modify;
            Assert.Equal(BundleAction.Uninstall, bundle.Action);

            // Extract_Mup replaces Uninstall, Install after it is ignored, and the kept action is
            // also written to the engine's SDPAction numeric variable.
            bundle.Action = BundleAction.Extract_Mup;
            bundle.Action = BundleAction.Install;
            Assert.Equal((long)BundleAction.Extract_Mup, engine.GetNumericVariable("SDPAction"));
        }

        /// <summary>
        /// Cases: a passive install with nothing requiring a restart goes to NextPage and leaves
        /// Shutdown at None. A silent run whose custom action asked for a restart, or a silent run
        /// with Always and RestartRequired, exits with 1641 (ERROR_SUCCESS_REBOOT_INITIATED) and
        /// answers Shutdown with Restart. A full-display run with Prompt shows DisplayRestart
        /// instead.
        /// </summary>
        [Theory]
        [InlineData(Display.Passive, Restart.Automatic, ApplyRestart.None, false, 0, "NextPage", Result.None)]
        [InlineData(Display.None, Restart.Automatic, ApplyRestart.None, true, 0, "Exit 1641", Result.Restart)]
        [InlineData(Display.None, Restart.Always, ApplyRestart.RestartRequired, false, 0, "Exit 1641", Result.Restart)]
        [InlineData(Display.Full, Restart.Prompt, ApplyRestart.None, true, 0, "DisplayRestart", Result.None)]
        public void ApplyCompleteSetsExitCodeAndRestart(Display display, Restart restart, ApplyRestart applyRestart, bool customActionRestart, int status, string expected, Result shutdown)
        {
            Assert.Equal(0, Initialize(LaunchAction.Install, display, restart));
            // An Info message carrying SDFCustomActionInfo and 3010
            // (ERROR_SUCCESS_REBOOT_REQUIRED) reports a restart needed by a custom action during
            // apply.
            if (customActionRestart)
                events.GetEvent<ExecuteMsiMessageEvent>().Publish(new ExecuteMsiMessageEventArgs("P1", InstallMessage.Info, 0, "", new[] { "SDFCustomActionInfo", "3010" }, 0));

            events.GetEvent<ApplyCompleteEvent>().Publish(new ApplyCompleteEventArgs(status, applyRestart));
            var shutdownArgs = new ShutdownEventArgs();
            events.GetEvent<ShutdownEvent>().Publish(shutdownArgs);

            Assert.Equal(expected, published[published.Count - 1]);
            Assert.Equal(shutdown, shutdownArgs.Result);
        }

        /// <summary>
        /// [ProgramFilesFolder]Vendor resolves against the variable to /pf/Vendor/, an absolute
        /// folder stays as given, and an -installfolder switch overrides the variable. Each result
        /// ends with a separator and is compared after swapping / for the platform's separator.
        /// </summary>
        [Theory]
        [InlineData("[ProgramFilesFolder]Vendor", "", "/pf/Vendor/")]
        [InlineData("/opt/app/", "", "/opt/app/")]
        [InlineData("[ProgramFilesFolder]Vendor", "-installfolder \"/opt/my app\"", "/opt/my app/")]
        public void InstallFolderIsKeptInMsiForm(string variable, string commandLine, string expected)
        {
            engine.Variables["ProgramFilesFolder"] = "/pf/";
            engine.Variables["InstallFolder"] = variable;
            Assert.Equal(0, Initialize(LaunchAction.Install, Display.Full, Restart.Prompt, commandLine));
            Assert.Equal(expected.Replace('/', Path.DirectorySeparatorChar), engine.GetStringVariable("InstallFolder"));
        }

        /// <summary>
        /// 1639 is ERROR_INVALID_COMMAND_LINE. The test expects it for an unknown switch, -lcid
        /// without a value, -extract together with -about, the Help action, a relative
        /// -installfolder, -about without full display, Modify when not installed, a silent
        /// uninstall not started by a related bundle, a passive install when already installed, and
        /// a silent install with a Prompt restart. The last four rows are accepted.
        /// </summary>
        [Theory]
        [InlineData("-bogus", LaunchAction.Install, Display.Full, Restart.Prompt, false, RelationType.None, 1639)]
        [InlineData("-lcid", LaunchAction.Install, Display.Full, Restart.Prompt, false, RelationType.None, 1639)]
        [InlineData("-extract /tmp/a -about", LaunchAction.Install, Display.Full, Restart.Prompt, false, RelationType.None, 1639)]
        [InlineData("", LaunchAction.Help, Display.Full, Restart.Prompt, false, RelationType.None, 1639)]
        [InlineData("-installfolder relative/dir", LaunchAction.Install, Display.Full, Restart.Prompt, false, RelationType.None, 1639)]
        [InlineData("-about", LaunchAction.Install, Display.None, Restart.Never, false, RelationType.None, 1639)]
        [InlineData("", LaunchAction.Modify, Display.Full, Restart.Prompt, false, RelationType.None, 1639)]
        [InlineData("", LaunchAction.Uninstall, Display.None, Restart.Never, true, RelationType.None, 1639)]
        [InlineData("", LaunchAction.Install, Display.Passive, Restart.Never, true, RelationType.None, 1639)]
        [InlineData("", LaunchAction.Install, Display.None, Restart.Prompt, false, RelationType.None, 1639)]
        [InlineData("", LaunchAction.Install, Display.Full, Restart.Always, false, RelationType.None, 0)]
        [InlineData("", LaunchAction.Uninstall, Display.None, Restart.Never, true, RelationType.Upgrade, 0)]
        [InlineData("-about -lcid 409 Name=Value", LaunchAction.Install, Display.Full, Restart.Prompt, true, RelationType.None, 0)]
        [InlineData("-extract_inf \"/tmp/x y\" -forcedowngrade", LaunchAction.Install, Display.None, Restart.Never, false, RelationType.None, 0)]
        public void InitializeRejectsInvalidCommandLines(string commandLine, LaunchAction action, Display display, Restart restart, bool installed, RelationType relation, int expected)
        {
            if (installed)
                engine.Variables["WixBundleInstalled"] = 1L;
            Assert.Equal(expected, Initialize(action, display, restart, commandLine, relation));
        }

        [Fact]
        public void CommandSettingsReadsTheSwitches()
        {
            // The quoted path keeps its space, -lcid takes the next token, and -forcedowngrade
            // needs no value.
            var settings = new CommandSettings(Commands.Create(LaunchAction.Install, Display.Passive, Restart.Never, "-extract_mup \"/tmp/x y\" -lcid 409 -installfolder /opt/a -forcedowngrade"));
            // Tuples compare element by element, so this one assertion checks all five settings at
            // once.
            Assert.Equal((BundleAction.Extract_Mup, "/tmp/x y", "409", "/opt/a", true), (settings.BundleAction, settings.ExtractPath, settings.LCID, settings.InstallFolder, settings.ForceDowngrade));
        }
    }
}
