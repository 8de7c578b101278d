using Bootstrapper.Core;

using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

[assembly: BootstrapperApplication(typeof(SetupBootstrapperApplication))]

namespace Bootstrapper.Core
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Threading;

    using Intel;
    using Intel.Deployment.Package;

    using Prism.Events;
    using Unity;
    using Unity.Lifetime;

    using Win32Exception = System.ComponentModel.Win32Exception;
    using ErrorEventArgs = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.ErrorEventArgs;

    /// <summary>
    ///     The class the engine starts. It builds the container, relays the engine's callbacks as the
    ///     setup's events and runs the Bundle. Without a setup UI it ends the run where a UI would
    ///     take over: on an error, the restart page, a page after the Status is set, or (with full
    ///     display, outside extraction) the first page the UI would show.
    /// </summary>
    public class SetupBootstrapperApplication : BootstrapperApplication
    {
        // ERROR_INSTALL_FAILURE: the setup application could not start.
        private const int InstallFailure = 1603;

        // ERROR_INSTALL_USEREXIT: full display without a setup UI ends before anything is done.
        private const int UserExit = 1602;

        private readonly ManualResetEventSlim ended = new ManualResetEventSlim();

        // Held here so the bundle's handlers still answer the engine's shutdown after the run.
        private Bundle bundle;

        private int exitCode;

        // Errors raised while applying are raised again when apply completes; only then does the run end.
        private bool applying;

        protected override void Run()
        {
            using (var unityContainer = new UnityContainer())
            {
                var eventAggregator = new EventAggregator();

                unityContainer.RegisterInstance<IEventAggregator>(eventAggregator);
                unityContainer.RegisterInstance<IEngine>(new Engine(this.Engine));
                unityContainer.RegisterType<IMutexManager, MutexManager>(new ContainerControlledLifetimeManager());
                unityContainer.RegisterInstance(this.Command);

                Log.Sink = message => this.Engine.Log(LogLevel.Standard, message);

                var originalSource = unityContainer.Resolve<IEngine>().GetStringVariable("WixBundleOriginalSource");
                SetupApplicationFiles.PayloadDirectory = Path.GetDirectoryName(originalSource);

                this.bundle = new Bundle();
                unityContainer.RegisterInstance<IBundle>(this.bundle);
                this.bundle.RegisterUnityTypes(unityContainer);
                this.bundle.RegisterUnityEvents(eventAggregator);

                var setupApplicationType = AppDomain.CurrentDomain.GetAssemblies()
                    .Select(assembly => assembly.GetCustomAttribute<SetupApplicationAttribute>())
                    .FirstOrDefault(attribute => attribute != null)?.SetupApplicationType;

                eventAggregator.GetEvent<ExitEvent>().Subscribe(this.End, true);

                try
                {
                    this.bundle.Initialize();
                }
                catch (Exception e)
                {
                    Log.WriteException(e);

                    // Unity wraps what a constructor throws; the command-line error is inside.
                    var inner = e;
                    while (inner != null && !(inner is Win32Exception))
                    {
                        inner = inner.InnerException;
                    }

                    this.End((inner as Win32Exception)?.NativeErrorCode ?? InstallFailure);
                }

                // A bundle that failed to initialize gets no callbacks.
                if (!this.ended.IsSet)
                {
                    this.RelayEngineEvents(eventAggregator);

                    if (setupApplicationType != null && this.bundle.ShowUI)
                    {
                        // The setup UI takes its bundle and events from the container.
                        unityContainer.Resolve(setupApplicationType);
                    }
                    else
                    {
                        eventAggregator.GetEvent<ErrorEvent>().Subscribe(code =>
                        {
                            if (!this.applying)
                            {
                                this.End(code);
                            }
                        }, true);
                        // Without a UI nobody starts the restart: it is required.
                        eventAggregator.GetEvent<DisplayRestartEvent>().Subscribe(() => this.End(Win32Error.SuccessRestartRequired), true);
                        eventAggregator.GetEvent<NextPageEvent>().Subscribe(() => this.EndWithoutUI(), true);
                        eventAggregator.GetEvent<DetectionCompleteEvent>().Subscribe(args => this.EndWithoutUI(), true);
                    }

                    eventAggregator.GetEvent<StartEngineEvent>().Publish();
                }

                // The concurrency mutexes belong to this thread: hold them until the run ends.
                this.ended.Wait();
            }

            Log.WriteLine($"Exit code: {this.exitCode}");
            this.Engine.Quit(this.exitCode);
        }

        private void RelayEngineEvents(IEventAggregator eventAggregator)
        {
            // Each callback is published on the engine's thread, which reads Result and State back
            // from the same arguments.
            this.DetectBegin += (sender, args) => eventAggregator.GetEvent<DetectBeginEvent>().Publish(args);
            this.DetectRelatedBundle += (sender, args) => eventAggregator.GetEvent<DetectRelatedBundleEvent>().Publish(args);
            this.DetectPackageBegin += (sender, args) => eventAggregator.GetEvent<DetectPackageBeginEvent>().Publish(args.PackageId);
            this.DetectRelatedMsiPackage += (sender, args) => eventAggregator.GetEvent<DetectRelatedMsiPackageEvent>().Publish(args);
            this.DetectComplete += (sender, args) => eventAggregator.GetEvent<DetectCompleteEvent>().Publish(args);
            this.PlanRelatedBundle += (sender, args) => eventAggregator.GetEvent<PlanRelatedBundleEvent>().Publish(args);
            this.PlanPackageComplete += (sender, args) => eventAggregator.GetEvent<PlanPackageCompleteEvent>().Publish(args);
            this.PlanComplete += (sender, args) => eventAggregator.GetEvent<PlanCompleteEvent>().Publish(args);
            this.ApplyBegin += (sender, args) => this.applying = true;
            this.CacheAcquireComplete += (sender, args) => eventAggregator.GetEvent<CacheAcquireCompleteEvent>().Publish(args);
            this.ResolveSource += (sender, args) => eventAggregator.GetEvent<ResolveSourceEvent>().Publish(args);
            this.ExecutePackageBegin += (sender, args) => eventAggregator.GetEvent<ExecutePackageBeginEvent>().Publish(args);
            this.ExecuteMsiMessage += (sender, args) => eventAggregator.GetEvent<ExecuteMsiMessageEvent>().Publish(args);
            this.ExecuteProgress += (sender, args) => eventAggregator.GetEvent<ExecuteProgressEvent>().Publish(args);
            this.Progress += (sender, args) => eventAggregator.GetEvent<ProgressEvent>().Publish(args);
            this.Error += (sender, args) => eventAggregator.GetEvent<ErrorEvent<ErrorEventArgs>>().Publish(args);
            this.ApplyComplete += (sender, args) =>
            {
                this.applying = false;
                eventAggregator.GetEvent<ApplyCompleteEvent>().Publish(args);
            };
            this.Shutdown += (sender, args) => eventAggregator.GetEvent<ShutdownEvent>().Publish(args);
        }

        private void EndWithoutUI()
        {
            if (this.bundle.Status != null)
            {
                this.End(this.bundle.Status.Value);
            }
            else if (this.bundle.ShowUI && !this.bundle.IsExtractPhaseRequired)
            {
                Log.WriteLine("No setup UI to continue with.");
                this.End(UserExit);
            }
        }

        private void End(int code)
        {
            lock (this.ended)
            {
                if (this.ended.IsSet)
                {
                    return;
                }

                this.exitCode = code;
                this.ended.Set();
            }
        }
    }
}
