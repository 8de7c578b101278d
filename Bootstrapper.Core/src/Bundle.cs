/*
 * Drives a WiX Burn bootstrapper application through its detect, plan, apply and extract steps. It
 * validates the command-line action, display and restart modes, then answers engine callbacks that
 * arrive as Prism events. Most state lives in Burn engine variables rather than fields, so
 * property getters read live engine values and setters write straight back to the engine.
 * RegisterUnityTypes must run before Initialize, because Initialize resolves from the stored
 * container. The event handlers need the aggregator from RegisterUnityEvents and the engine from
 * Initialize. Plan can run twice: once after detection, where the UI decides what comes next, and
 * again from StartInstallation, which leads to Apply.
 */
namespace Bootstrapper.Core
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Globalization;
	using System.IO;
	using System.Linq;
	using System.Reflection;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Xml;
    using System.Xml.XPath;

	using Extraction;

    using Intel;
    using Intel.Deployment.Framework;
    using Intel.Deployment.Package;
	using Intel.Deployment.WindowsInstaller;

    using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
	using Microsoft.Win32;
    using Prism.Events;
	using Unity;
	using Unity.Lifetime;

	using Win32Exception = System.ComponentModel.Win32Exception;
	using Version = System.Version;
	using ErrorEventArgs = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.ErrorEventArgs;

    public class Bundle : NotifyBase, IBundle, IUnityImplementation
    {
        /// <summary>
        /// Product codes of related bundles seen during detection: engine-reported downgrades or
        /// no-op upgrades, and bundles whose SDPRelatedBundle variable says MajorUpgrade.
        /// OnPlanRelatedBundle plans these for removal. Matching there ignores case, and repeated
        /// entries do no harm.
        /// </summary>
        private readonly List<string> bundlesToForceRemoval = new List<string>();

        /// <summary>
        /// Starts true and turns false either when IsCanceled becomes true or when the last
        /// executing package starts its InstallFinalize action. Once false, nothing in this class
        /// sets it back to true.
        /// </summary>
        private bool canCancel = true;

        /// <summary>
        /// Kept by RegisterUnityTypes. Initialize, OnStartEngine, OnDetectPackageBegin and OnError
        /// all resolve from it, so it must be set before any of them run.
        /// </summary>
        private IUnityContainer unityContainer;
        /// <summary>
        /// Kept by RegisterUnityEvents and used to publish page navigation, error, restart and exit
        /// events to the UI.
        /// </summary>
        private IEventAggregator eventAggregator;

        /// <summary>
        ///     Gets the bootstrapper application's command-line settings.
        /// </summary>
        /// <value>The bootstrapper application's command-line settings.</value>
        private ICommandSettings commandSettings;

        /// <summary>
        ///     The UI refers to the bootstrapper application engine when it needs to access variables and installation functions.
        ///     It is imported by the constructor once Burn initializes the bootstrapper application.
        /// </summary>
        private IEngine engine;

		/// <summary>
		/// Resolved in Initialize. OnStartEngine uses it to lock every name in the ConcurrencyMutex
		/// list before detection begins.
		/// </summary>
		private IMutexManager mutexManager;

        /// <summary>
        ///     True if we're replanning, otherwise false.
        ///     This is used to differentiate between our initial plan when we're first launched
        ///     and our final plan after the user's changed variables, selected options, etc.
        /// </summary>
        private bool replanning;

        /// <summary>
        ///     True if we've been canceled or have no cancel phase, otherwise false.
        /// </summary>
        private bool isCanceled;

        /// <summary>
        /// Set true just before engine.Detect. It is cleared when detection ends without planning,
        /// or at the end of the first plan. A failed detection leaves it unchanged.
        /// </summary>
        private bool isDetecting;

        /// <summary>
        /// Both flags come from related-bundle and related-MSI detection. They are sent to the UI
        /// in DetectionCompleteEventArgs. IsDowngrade also decides whether the first plan prompts
        /// or fails.
        /// </summary>
        private bool isDowngrade;
        private bool isUpgrade;

		/// <summary>
		/// True when an Install is started on a bundle that is already installed, so detection is
		/// held back and the UI picks the action. The first plan completion clears it and moves to
		/// the next page.
		/// </summary>
		private bool isSelectAction;

        #region Public Properties

        /// <summary>
        /// Stored in the engine variable SDPAction. An unset variable reads as the enum value 0.
        /// The setter only accepts a value greater than the current one, so the action can move up
        /// the enum order but never back down.
        /// </summary>
        public BundleAction Action
        {
            get => (BundleAction)this.engine.GetNumericVariable("SDPAction").GetValueOrDefault();
            set
            {
                // Equal values are ignored too, so a repeated assignment neither writes the
                // variable nor raises PropertyChanged.
                if (value <= this.Action)
                {
                    return;
                }

                this.engine.SetNumericVariable("SDPAction", (long)value);
                RaisePropertyChanged(nameof(Action));
            }
        }

        public bool CommonUI_Readme => this.engine.GetBooleanVariable("CommonUI_Readme").GetValueOrDefault();
		public bool CommonUI_Destination => this.engine.GetBooleanVariable("CommonUI_Destination").GetValueOrDefault();
        /// <summary>
        /// The SDPDisplay engine variable wins when it is set; otherwise the command-line display
        /// applies. Writing it, for example the forced None on Server Core, therefore overrides the
        /// command line for every later read.
        /// </summary>
        private Display Display
        {
            get => (Display?)this.engine.GetNumericVariable("SDPDisplay") ?? this.commandSettings.Display;
            set => this.engine.SetNumericVariable("SDPDisplay", (long)value);
        }

        /// <summary>
        /// An unset variable counts as false, so downgrades may be prompted for unless the bundle
        /// sets SDPDowngradesForbidden.
        /// </summary>
        private bool DowngradesForbidden => this.engine.GetBooleanVariable("SDPDowngradesForbidden").GetValueOrDefault();

        public IBundlePackages Packages { get; private set; }

        /// <summary>
        /// Reading has a side effect: the getter expands and MSI-formats the stored path, then
        /// writes it back to the engine. It returns null when the variable is blank. The setter
        /// formats the incoming value before storing it.
        /// </summary>
        public string InstallFolder
        {
            get => this.ExpandFormatAndReassignPathForMsi("InstallFolder");
            set => this.engine.SetStringVariable("InstallFolder", MsiProperties.FormatPath(value));
        }

        public string ExtractPath
        {
            get => this.engine.GetStringVariable("ExtractPath");
            set => this.engine.SetStringVariable("ExtractPath", value);
        }

        /// <summary>
        /// Uses the same expand-and-write-back normalisation as InstallFolder, but on its own
        /// variable.
        /// </summary>
        public string DefaultInstallFolder => this.ExpandFormatAndReassignPathForMsi("DefaultInstallFolder");

        public string DisplayName => this.engine.GetStringVariable("DisplayName");

        /// <summary>
        /// This is the version of the assembly that contains this class, not the bundle's version
        /// (see Version).
        /// </summary>
        public Version FrameworkVersion => Assembly.GetExecutingAssembly().GetName().Version;

        /// <summary>
        /// Stored in SDPInstalledVersion. Initialize sets it from this bundle's version when
        /// already installed. Related-bundle detection overwrites it. Related-MSI detection only
        /// fills it while it is still null.
        /// </summary>
        public Version InstalledVersion
        {
            get => this.engine.GetVersionVariable("SDPInstalledVersion");
            private set => this.engine.SetVersionVariable("SDPInstalledVersion", value);
        }

        /// <summary>
        /// Product codes of related MSI packages found during detection. Each code is added once,
        /// using the list's default exact string comparison.
        /// </summary>
        public List<string> InstalledProductCodes { get; } = new List<string>();

        /// <summary>
        /// Only an explicit true counts; an unset WixBundleInstalled reads as not installed.
        /// </summary>
        public bool IsAlreadyInstalled => this.engine.GetBooleanVariable("WixBundleInstalled")== true;

        public bool CanCancel
        {
            get => this.canCancel;
            private set => SetProperty(ref this.canCancel, value);
        }

        /// <summary>
        /// OnCancelInstall is the only caller that sets this, and it sets it to true. The engine
        /// callbacks for package begin, MSI message, execute progress and progress then answer
        /// Cancel.
        /// </summary>
        public bool IsCanceled
        {
            get => this.isCanceled;
            private set
            {
                if (!SetProperty(ref this.isCanceled, value))
                {
                    return;
                }

                // Cancelling cannot be undone, so the UI's cancel option is switched off at the
                // same time.
                if (IsCanceled)
                {
                    this.CanCancel = false;
                }
            }
        }

        public bool IsDetecting
        {
            get => this.isDetecting;
            protected set => this.SetProperty(ref this.isDetecting, value);
        }

        public bool IsDowngrade
        {
            get => this.isDowngrade;
            private set => this.SetProperty(ref this.isDowngrade, value);
        }

        public bool IsUpgrade
        {
            get => this.isUpgrade;
            private set => this.SetProperty(ref this.isUpgrade, value);
        }

        public bool IsElevated => this.engine.GetBooleanVariable("WixBundleElevated") == true;

        public bool IsNetworkWarningEnabled => this.engine.GetBooleanVariable("IsNetworkWarningEnabled") == true;

        public bool IsSelectAction
		{
			get => this.isSelectAction;
			private set => this.SetProperty(ref this.isSelectAction, value);
		}

		public string LogFile => this.GetString("WixBundleLog");

        /// <summary>
        /// When set, OnApplyComplete reports this code instead of the engine's status. RaiseError
        /// sets it, and so does a cache-acquisition HTTP failure. OnStartInstallation clears it
        /// before the second plan.
        /// </summary>
        private int? OverrideError { get; set; }
        /// <summary>
        /// Set when an MSI message carries custom action info that returned SuccessRestartRequired.
        /// OnApplyComplete then raises the restart requirement above whatever Burn reported.
        /// </summary>
        private bool OverrideRebootRequired { get; set; }

        public string ProductName => this.engine.GetStringVariable("WixBundleName");

        /// <summary>
        /// Same precedence as Display: the SDPRestart engine variable first, then the command-line
        /// value. Initialize may rewrite it before validation.
        /// </summary>
        public Restart Restart
        {
            get => (Restart?)this.engine.GetNumericVariable("SDPRestart") ?? this.commandSettings.Restart;
            protected set => this.engine.SetNumericVariable("SDPRestart", (long)value);
        }

        /// <summary>
        /// True for any display mode ordered above None. Extraction and apply completion use it to
        /// choose between exiting with a status and moving the UI on.
        /// </summary>
        public bool ShowUI => this.Display > Display.None;

        /// <summary>
        /// Process result code. It stays null until extraction, apply completion or RaiseError sets
        /// it, and ExitEvent publishes it.
        /// </summary>
        public int? Status { get; set; }

        public bool SupportedAction_Modify
            => this.engine.GetBooleanVariable("SupportedAction_Modify") == true;

        public bool SupportedAction_Repair
			=> this.engine.GetBooleanVariable("SupportedAction_Repair") == true;

        public bool SupportedAction_Uninstall
			=> this.engine.GetBooleanVariable("SupportedAction_Uninstall") == true;

        public Version Version => this.engine.GetVersionVariable("WixBundleVersion");
        #endregion

        public string FeatureSet => this.engine.GetStringVariable("FeatureSet");

        /// <summary>
        /// The comparison is exact and case-sensitive against the FeatureSet variable.
        /// </summary>
        public bool RestrictedFeatureSet => this.FeatureSet == "NDA-Restricted";

        /// <summary>
        /// An unset variable gives 0, and a negative value is clamped to 0; for example, -5 becomes
        /// 0. AutoRetryTimeLimit below follows the same rule.
        /// </summary>
        public long AutoRetryCountLimit => Math.Max(0, this.engine.GetNumericVariable("AutoRetryCountLimit") ?? 0);

        public long AutoRetryTimeLimit => Math.Max(0, this.engine.GetNumericVariable("AutoRetryTimeLimit") ?? 0);

        /// <summary>
        /// Indicates whether a Restart Conflict was detected during Detection.
        /// Instantiated by Burn.
        /// </summary>
        public bool RestartConflict
        {
            // An unset variable reads as false. OnDetectRelatedBundle sets it, and
            // OnDetectComplete(int) turns it into error 350 for actions that detect, plan or
            // apply.
            get => this.engine.GetBooleanVariable("SDPRestartConflict").GetValueOrDefault();
            set => this.SetBoolean("SDPRestartConflict", value);
        }

        /// <summary>
        /// Needs an Install action, a full display and at least one launchable id.
        /// LaunchApplicationIds is rebuilt on every read, so each check reads the tracking entries
        /// and the file system again.
        /// </summary>
        public bool CanLaunchApplication => this.Action == BundleAction.Install 
            && this.Display == Display.Full 
            && this.LaunchApplicationIds.Any();

        /// <summary>
        /// The getter fills the variable from CanLaunchApplication on first read. It also resets a
        /// stored true to false once launching is no longer possible. The setter can only store
        /// true while CanLaunchApplication holds, so the flag never claims a launch that cannot
        /// happen.
        /// </summary>
        public bool IsApplicationLaunchScheduled
        {
            get
            {
                var value = engine.GetBooleanVariable("IsApplicationLaunchScheduled");

                if (value == null)
                {
                    value = this.CanLaunchApplication;
                    engine.SetBooleanVariable("IsApplicationLaunchScheduled", value.Value);
                } 
                else if (value == true && !this.CanLaunchApplication)
                {
                    value = false;
                    engine.SetBooleanVariable("IsApplicationLaunchScheduled", value.Value);
                }

                return value.Value;
            }
            set => this.SetBoolean("IsApplicationLaunchScheduled", 
                this.CanLaunchApplication ? value : false);
        }

        /// <summary>
        /// No caching: every access runs GetLaunchApplicationIds again.
        /// </summary>
        public List<string> LaunchApplicationIds => this.GetLaunchApplicationIds();

        #region IUnityImplementation

        /// <summary>
        /// Keeps the container for later resolution. CommandSettings is registered with a
        /// container-controlled lifetime, so Initialize and any other consumer share one instance.
        /// The other mappings use Unity's default per-resolve lifetime.
        /// </summary>
        public virtual void RegisterUnityTypes(IUnityContainer unityContainer)
        {
            this.unityContainer = unityContainer;

            unityContainer.RegisterType<IErrorHandler, ErrorHandler>();
            unityContainer.RegisterType<IExtractionEngine, ExtractionEngine>();
            unityContainer.RegisterType<ICommandSettings, CommandSettings>(new ContainerControlledLifetimeManager());

            unityContainer.RegisterType<IBundlePackage, BundlePackage>();
            unityContainer.RegisterType<IBundlePackages, BundlePackages>();

            unityContainer.RegisterType<IPackageFeatures, PackageFeatures>();
            unityContainer.RegisterType<IPackageFeatureFactory, PackageFeatureFactory>();

            // This open generic registration lets OnDetectPackageBegin resolve
            // IFactory<IBundlePackage> without a separate mapping for each type.
            unityContainer.RegisterType(typeof(IFactory<>), typeof(Factory<>), new TransientLifetimeManager());
        }

        /// <summary>
        /// In Prism, passing true as the second Subscribe argument keeps a strong reference to the
        /// handler. Subscriptions without it hold the handler weakly, so those stay active only
        /// while this Bundle is referenced elsewhere.
        /// </summary>
        public virtual void RegisterUnityEvents(IEventAggregator eventAggregator)
        {
            this.eventAggregator = eventAggregator;

            #region Bootstrapper engine events

            eventAggregator.GetEvent<StartEngineEvent>().Subscribe(this.OnStartEngine, true);
            eventAggregator.GetEvent<StartInstallationEvent>().Subscribe(this.OnStartInstallation, true);

            eventAggregator.GetEvent<PlanCompleteEvent>().Subscribe(this.OnPlanComplete, true);

            eventAggregator.GetEvent<DetectPackageBeginEvent>().Subscribe(this.OnDetectPackageBegin, true);
            eventAggregator.GetEvent<DetectBeginEvent>().Subscribe(this.OnDetectBegin);
            eventAggregator.GetEvent<DetectCompleteEvent>().Subscribe(this.OnDetectComplete, true);
            eventAggregator.GetEvent<DetectRelatedBundleEvent>().Subscribe(this.OnDetectRelatedBundle);
            eventAggregator.GetEvent<DetectRelatedMsiPackageEvent>().Subscribe(this.OnDetectRelatedMsiPackage);

            eventAggregator.GetEvent<ResolveSourceEvent>().Subscribe(this.OnResolveSource);

            #region Apply events

            eventAggregator.GetEvent<ExecutePackageBeginEvent>().Subscribe(this.OnExecutePackageBegin);
            eventAggregator.GetEvent<ExecuteMsiMessageEvent>().Subscribe(this.OnExecuteMsiMessage);
            eventAggregator.GetEvent<CancelInstallEvent>().Subscribe(this.OnCancelInstall);
            eventAggregator.GetEvent<ExecuteProgressEvent>().Subscribe(this.OnExecuteProgress);
            eventAggregator.GetEvent<ProgressEvent>().Subscribe(this.OnProgress);
            eventAggregator.GetEvent<ApplyCompleteEvent>().Subscribe(this.OnApplyComplete);

            #endregion

            eventAggregator.GetEvent<PlanRelatedBundleEvent>().Subscribe(this.OnPlanRelatedBundle);

            eventAggregator.GetEvent<ErrorEvent<ErrorEventArgs>>().Subscribe(this.OnError);

            eventAggregator.GetEvent<ShutdownEvent>().Subscribe(this.OnShutdown);

            eventAggregator.GetEvent<CacheAcquireCompleteEvent>().Subscribe(this.OnCacheAcquireComplete);
            #endregion
        }

        /// <summary>
        /// Validate the appropriate action based on the display mode
        /// </summary>
        /// <exception cref="Win32Exception">Error 1639: Invalid command line argument</exception>
        public virtual void Initialize()
        {
            // Retrieve a fully initialized command settings
            this.commandSettings = this.unityContainer.Resolve<ICommandSettings>();

            // Retrieve an initialized IEngine implementation for bootstrapper engine use
            this.engine = this.unityContainer.Resolve<IEngine>();

            // Initialize and resolve any other interdepedent objects
            this.Packages = this.unityContainer.Resolve<IBundlePackages>();

			// Must be resolved here, before the engine starts, because OnStartEngine locks its
			// mutexes first.
			this.mutexManager = unityContainer.Resolve<IMutexManager>();

            // Reading both folder properties makes their getters normalise the engine variables
            // now, before the command-line install folder is applied.
            this.InitializeVariables();

            // On Server Core, never show a display
            if (Machine.IsServerCore)
            {
                // Forced through the engine variable so every later Display read sees None. Prompt
                // then becomes Automatic, because VerifyRestart rejects Prompt without a full
                // display.
                this.Display = Display.None;
                if (this.Restart is Restart.Prompt)
                {
                    this.Restart = Restart.Automatic;
                }
            }

            // Unknown must be resolved before VerifyRestart, whose default branch throws on it. A
            // full display prompts; any other display never restarts.
            if (this.Restart == Restart.Unknown)
            {
                this.Restart = this.Display is Display.Full ? Restart.Prompt : Restart.Never;
            }

            // Ensure the CurrentUICulture is initialized
            Thread.CurrentThread.CurrentUICulture = CultureInfo.CurrentUICulture;

            // The LCID is first read as hexadecimal; for example, "409" becomes 0x409, which is
            // 1033. If that parse or lookup throws, the same text is tried as a culture name. A
            // failure there leaves Initialize with the exception.
            if (this.commandSettings.LCID != null)
            {
                try
                {
                    Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(Convert.ToInt32(this.commandSettings.LCID, 16));
                }
                catch
                {
                    Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(this.commandSettings.LCID);
                }
            }

            // Start with the default action from the command line.
            this.Action = this.commandSettings.BundleAction;

            // Retrieve and validate the Installation path.
            var installFolder = this.commandSettings.InstallFolder;

            // The folder is validated only for Install (VerifyInstallationPath returns early
            // otherwise), but it is stored for any action. The setter MSI-formats it.
            if (installFolder != null)
            {
                this.VerifyInstallationPath(installFolder);
                this.InstallFolder = installFolder;
            }

            // Retrieve and validate the extract-directory.
            var extractDirectory = this.commandSettings.ExtractPath;
            
            // Validated and made absolute only for the extract actions; for other actions the
            // value is stored as given.
            if (extractDirectory != null)
            {
                this.VerifyExtractionPath(ref extractDirectory);
                this.ExtractPath = extractDirectory;
            }

            // For an installed bundle, the installed version starts as this bundle's version.
            // Related-bundle detection may replace it later.
            if (this.IsAlreadyInstalled)
            {
                this.InstalledVersion = this.Version;
            }

            // These run last so they check the final Action, Display and Restart. Any violation
            // throws Win32Exception with InvalidCommandLine out of Initialize.
            this.VerifyAction();
            this.VerifyRestart();
        }

        private void InitializeVariables()
        {
            _ = this.DefaultInstallFolder;
            _ = this.InstallFolder;
        }

        #endregion

        public bool Evaluate(string condition, bool defaultValue = false)
        {
            return this.engine.Evaluate(condition, defaultValue);
        }

        /// <summary>
        /// Example: packageId "Core" and featureId "Docs" read CommonUI_FeatureTree_Core_Docs,
        /// while a blank featureId reads CommonUI_FeatureTree_Core. The result is split on ';'.
        /// </summary>
        public string[] GetFeatureTreeInfo(string packageId, string featureId = null)
        {
            var variableName = $"CommonUI_FeatureTree_{packageId}";

            // In the case of a prerequisite/package, lookup per-package-feature info.
            if (!string.IsNullOrWhiteSpace(featureId))
            {
                variableName = $"{variableName}_{featureId}";
            }

            return this.GetStringArray(variableName, ';');
        }

        public string GetString(string name)
		{
			return this.engine.GetStringVariable(name);
		}

		/// <summary>
		/// Returns null when the variable reads as null. An empty string gives a one-element array
		/// holding an empty string.
		/// </summary>
		public string[] GetStringArray(string name, char separator = ';')
		{
		    return this.GetString(name)?.Split(separator);
		}

		public List<string> GetStringIndexedList(string name)
		{
			return this.engine.GetStringIndexedList(name);
		}

        /// <summary>
        /// In this case OnStartEngine skips engine detection and sends the UI to action selection
        /// instead.
        /// </summary>
        public bool IsDetectPhaseDelayed => (this.Action == BundleAction.Install) && this.IsAlreadyInstalled;

        /// <summary>
        /// These behavior properties are all derived from the current Action, so raising Action
        /// through its setter changes which phases run.
        /// </summary>
        private bool IsApplyPhaseRequired => this.Action.HasBehavior(BundleActionBehavior.ApplyPhase);

        public bool IsDetectPhaseRequired => this.Action.HasBehavior(BundleActionBehavior.DetectPhase);

        public bool IsExtractPhaseRequired => this.Action.HasBehavior(BundleActionBehavior.ExtractPhase);

        private bool IsPlanPhaseRequired => this.Action.HasBehavior(BundleActionBehavior.PlanPhase);

        private bool IsUIOnlyAction => this.Action.HasBehavior(BundleActionBehavior.UIOnly);

        private bool IsUIRequired => this.Action.HasBehavior(BundleActionBehavior.RequireUIMode);

        private bool IsInteractiveUIRequired => this.Action.HasBehavior(BundleActionBehavior.RequireInteractiveUI);

        /// <summary>
        /// Matches an uninstall started by another bundle through an Upgrade or Detect relation.
        /// Such an uninstall skips the mutex locks in OnStartEngine and is allowed even when
        /// SupportedAction_Uninstall is false.
        /// </summary>
        private bool IsUninstallInTheContextOfAnUpgrade => this.Action == BundleAction.Uninstall
                && (this.commandSettings.Relation == RelationType.Upgrade || this.commandSettings.Relation == RelationType.Detect);

        #region Protected methods

        /// <summary>
        /// The checks run in order: a restart conflict for detect, plan or apply actions fails with
        /// 350, and a failed detection status is raised as is. Only then does the method plan,
        /// handle About, or finish. When planning runs, IsDetecting is cleared later in
        /// OnPlanComplete; the other two branches clear it here.
        /// </summary>
        protected virtual void OnDetectComplete(int status)
        {
            if (this.RestartConflict && this.Action.HasBehavior(BundleActionBehavior.DetectPhase | BundleActionBehavior.PlanPhase | BundleActionBehavior.ApplyPhase))
            {
                this.RaiseError(350);
                return;
            }

            if (!HResult.Succeeded(status))
            {
                this.RaiseError(status);
                return;
            }

            if (this.IsPlanPhaseRequired)
            {
                Log.WriteLine("Detection is complete. Starting planning");
                this.engine.Plan(this.Action.ToLaunchAction());
            }
            else if (this.Action == BundleAction.About)
            {
                Log.WriteLine("No planning required for About.");
                this.RaiseDetectionCompleteEvent();
                this.eventAggregator.GetEvent<NextPageEvent>().Publish();
                this.IsDetecting = false;
            }
            else
            {
                // If no planning phase is required, make sure the detection complete event is still raised
                Log.WriteLine("No planning required.");
                this.RaiseDetectionCompleteEvent();
                this.IsDetecting = false;
            }
        }

        /// <summary>
        /// Setting both Status and OverrideError makes any later apply completion report this code
        /// rather than the engine's status. The UI is told through ErrorEvent.
        /// </summary>
        protected void RaiseError(int error)
        {
            this.Status = this.OverrideError = error;

            this.eventAggregator.GetEvent<ErrorEvent>().Publish(error);
        }

		#endregion

		public void SetBoolean(string name, bool value)
		{
			this.engine.SetBooleanVariable(name, value);
        }

		#region Private Methods

		/// <summary>
		/// The event carries a snapshot of Action, IsDowngrade and IsUpgrade taken when it is
		/// published.
		/// </summary>
		private void RaiseDetectionCompleteEvent()
        {
            this.eventAggregator.GetEvent<DetectionCompleteEvent>().Publish(new DetectionCompleteEventArgs
            {
                Action = this.Action,
                IsDowngrade = this.IsDowngrade,
                IsUpgrade = this.IsUpgrade
            });
        }

		/// <summary>
		/// Reads the raw variable and returns null for blank values without writing anything.
		/// Otherwise it expands [Variable] references with the engine and MSI-formats the path
		/// unless it already is. The result is written back, so later reads find an already
		/// formatted path and leave it unchanged.
		/// </summary>
		private string ExpandFormatAndReassignPathForMsi(string variableName)
		{
			Log.WriteLine($"Reformatting: {variableName}");

			var path = this.GetString(variableName);

			if (string.IsNullOrWhiteSpace(path))
			{
				return null;
			}

			path = this.engine.FormatString(path);

			if (!MsiProperties.IsPathMsiFormatted(path))
			{
				path = MsiProperties.FormatPath(path);
			}

			this.engine.SetStringVariable(variableName, path);

			return path;
		}

        /// <summary>
        /// Called from related-bundle upgrade detection. It takes the first tracking entry whose
        /// upgrade code matches MsiUpgradeCode and whose install folder is not blank. That folder
        /// replaces InstallFolder through the formatting setter. A blank or non-GUID upgrade code
        /// is logged and changes nothing.
        /// </summary>
        private void RetrieveInstallationFolder()
        {
            var upgradeCodeString = this.GetString("MsiUpgradeCode");

            if (_String.IsBlank(upgradeCodeString)
                || !Guid.TryParse(upgradeCodeString, out var upgradeCode))
            {
                Log.WriteException($"Invalid value for MsiUpgradeCode: {upgradeCodeString ?? "<null>"}");
                return;
            }

            var installFolder = Tracking.GetProductTrackingEntries()
                .Where(entry => entry.UpgradeCode == upgradeCode)
                .Where(entry => !_String.IsBlank(entry.InstallFolder)).FirstOrDefault()?.InstallFolder;

            if (!_String.IsBlank(installFolder))
            {
                this.InstallFolder = installFolder;
            }
        }

		private void VerifyAction()
		{
			// Modify, Repair and Uninstall act on an existing install, so they are rejected when
			// the bundle is not installed.
			if (this.Action is BundleAction.Modify or BundleAction.Repair or BundleAction.Uninstall)
			{
				if (!this.IsAlreadyInstalled)
				{
					Log.WriteException($@"Cannot run the '{this.Action}' action when the bundle is not already installed.");
					throw new Win32Exception(Win32Error.InvalidCommandLine);
				}
			}

			// Ensure the action is supported by the bundle
			if ((this.Action == BundleAction.Modify && !this.SupportedAction_Modify)
				|| (this.Action == BundleAction.Repair && !this.SupportedAction_Repair)
				|| (this.Action == BundleAction.Uninstall && !this.SupportedAction_Uninstall && !this.IsUninstallInTheContextOfAnUpgrade))
			{
				Log.WriteException($@"The '{this.Action}' action is not supported by this setup bundle.");
				throw new Win32Exception(Win32Error.InvalidCommandLine);
			}

			// Without a full display, UI-only and interactive actions are refused. So is Install
			// over an existing install, which needs the UI to pick an action.
			if (Display is Display.None or Display.Passive)
			{
				if (this.IsUIOnlyAction || this.IsInteractiveUIRequired)
				{
					Log.WriteException($@"The '{this.Action}' action requires full display: '{this.Display}'");
					throw new Win32Exception(Win32Error.InvalidCommandLine);
				}

				if (this.Action == BundleAction.Install && this.IsAlreadyInstalled)
				{
					Log.WriteException($@"Full display is required when sidegrading. Display: {this.Display}");
					throw new Win32Exception(Win32Error.InvalidCommandLine);
				}
			}

			// RequireUIMode accepts Passive; only Display.None fails this check.
			if (this.Display == Display.None && this.IsUIRequired)
			{
				Log.WriteException($@"The '{this.Action}' action requires UI. Display: '{this.Display}'");
				throw new Win32Exception(Win32Error.InvalidCommandLine);
			}
		}

		/// <summary>
		/// Checks only the Install action, and a blank path passes so the default folder can apply.
		/// A non-blank path must pass MsiProperties.IsPathValidAndRooted, or the command line is
		/// rejected.
		/// </summary>
		private void VerifyInstallationPath(string path)
		{
			if (this.Action != BundleAction.Install)
			{
				return;
			}

			if (string.IsNullOrWhiteSpace(path))
			{
				return;
			}

			if (!MsiProperties.IsPathValidAndRooted(path))
			{
				Log.WriteException($@"The installation path is not valid: {path}");
				throw new Win32Exception(Win32Error.InvalidCommandLine);
			}
		}

		/// <summary>
		/// Runs only for Extract, Extract_Inf and Extract_Mup. Through the ref parameter the caller
		/// receives the absolute path.
		/// </summary>
		private void VerifyExtractionPath(ref string path)
		{
			if (this.Action is not (BundleAction.Extract or BundleAction.Extract_Inf or BundleAction.Extract_Mup))
			{
				return;
			}

			if (!MsiProperties.IsPathValid(path))
			{
				Log.WriteException($@"The extraction path is not valid: {path}");
				throw new Win32Exception(Win32Error.InvalidCommandLine);
			}

			// A relative path resolves against the current directory; for example, "out" in
			// C:\temp becomes C:\temp\out.
			path = Path.GetFullPath(path);
		}

		/// <summary>
		/// Checks the restart mode against the display. Never, Automatic and Always are accepted
		/// with any display, Prompt requires Full, and anything else, including Unknown, throws.
		/// </summary>
		private void VerifyRestart()
		{
			switch (this.Restart)
			{
				case Restart.Never:
				case Restart.Automatic:
				case Restart.Always:
					// With full display the user decides restarts, so Never, Automatic and Always are
					// only logged.
					if (this.Display == Display.Full)
					{
						Log.WriteLine("Display is interactive, ignore restart value: " + this.Restart.ToString());
					}

					break;
				case Restart.Prompt:
					// Prompting requires a full display
					if (this.Display != Display.Full)
					{
						throw new Win32Exception(Win32Error.InvalidCommandLine);
					}

					break;
				// Unknown lands here. Initialize replaces Unknown beforehand, so reaching this
				// branch means an unlisted value.
				default:
					throw new Win32Exception(Win32Error.InvalidCommandLine);
			}
		}

        #endregion

        #region Bootstrapper engine event handlers

        /// <summary>
        /// Runs when the engine starts. Mutex locks are taken on the calling thread before any work
        /// starts, and the first lock that fails raises 1618 and stops startup. The remaining work
        /// runs on a pool thread: engine detection, extraction, or straight to the UI.
        /// </summary>
        private async void OnStartEngine()
        {
            // Locks are skipped for uninstalls run as part of an upgrade, and for actions with no
            // detect, plan or apply behavior.
            if (!IsUninstallInTheContextOfAnUpgrade && Action.HasBehavior(BundleActionBehavior.DetectPhase | BundleActionBehavior.PlanPhase | BundleActionBehavior.ApplyPhase))
            {
                foreach (var mutexName in engine.GetStringIndexedList("ConcurrencyMutex"))
				{
                    if (!mutexManager.Lock(mutexName))
                    {
                        this.RaiseError(1618);
                        return;
                    }
                }
            }

            await Task.Run(() =>
            {
                if (this.IsDetectPhaseRequired)
                {
                    // An Install over an existing install does not call Detect here; the UI
                    // selects an action first. IsSelectAction marks this so the first plan
                    // completion can advance the page.
                    if (this.IsDetectPhaseDelayed)
                    {
                        Log.WriteLine(@"Already installed. Let select action occur");
                        this.IsSelectAction = true;
                        this.eventAggregator.GetEvent<NextPageEvent>().Publish();
                        return;
                    }

                    // Set before Detect so the UI shows detection as running until
                    // OnDetectComplete or OnPlanComplete clears it.
                    this.IsDetecting = true;
                    this.engine.Detect();
                }
                else if (this.IsExtractPhaseRequired)
                {
                    Log.WriteLine("Beginning 'Extract' phase.");
                    RaiseDetectionCompleteEvent();
                    eventAggregator.GetEvent<NextPageEvent>().Publish();

                    // Extraction runs synchronously on this pool thread after the UI has already
                    // moved to its next page. Each branch sets Status, so Status.Value below
                    // always has a value.
                    var extractionEngine = unityContainer.Resolve<IExtractionEngine>();
                    var extractionFolder = new Folder(this.ExtractPath);

                    if (this.Action == BundleAction.Extract)
                    {
                        this.Status = extractionEngine.Extract(extractionFolder);
                    }
                    else if (Action == BundleAction.Extract_Inf)
                    {
                        this.Status = extractionEngine.ExtractInf(extractionFolder);
                    }
                    else if (Action == BundleAction.Extract_Mup)
                    {
                        this.Status = extractionEngine.ExtractMup(extractionFolder);
                    }
                    else
                    {
                        // Unreachable through the behavior check unless another action has the
                        // extract behavior; it is logged and reported as code 20007.
                        this.Status = 20007;
                        Log.WriteException(
                            string.Format("Extraction called for incorrect run mode: {0}", this.Action));
                    }

                    // Without a UI, extraction ends the process with its status. With a UI, the
                    // page moves on once more.
                    if (!this.ShowUI)
                    {
                        this.eventAggregator.GetEvent<ExitEvent>().Publish(this.Status.Value);
                        return;
                    }

                    this.eventAggregator.GetEvent<NextPageEvent>().Publish();
                }
                else
                {
                    RaiseDetectionCompleteEvent();
                    this.eventAggregator.GetEvent<NextPageEvent>().Publish();
                }
            });
        }

		/// <summary>
		/// Starts the second plan. Clearing the earlier error and status means a failure from the
		/// first round cannot override the apply result. Setting replanning makes OnPlanComplete
		/// apply instead of prompting again.
		/// </summary>
		private void OnStartInstallation()
		{
			this.OverrideError = null;
			this.Status = null;
			this.replanning = true;

			this.engine.Plan(this.Action.ToLaunchAction());
		}

	    /// <summary>
	    /// Handles the end of both plans. A failed plan is raised as an error either way. After the
	    /// second plan it applies if the action needs it. After the first plan it chooses between a
	    /// downgrade prompt or error, a direct silent apply, or handing control to the interactive
	    /// UI.
	    /// </summary>
	    private void OnPlanComplete(PlanCompleteEventArgs args)
	    {

			if (!HResult.Succeeded(args.Status))
			{
				Log.WriteLine($"PlanCompleteEvent error: {args.Status}");
				this.RaiseError(args.Status);
				return;
			}

            if (this.replanning)
            {
                if (this.IsApplyPhaseRequired)
                {
					// The second plan is complete, start the install process. This time
					// we won't be back here because the replanning member is true, and we'll
					// quit the app when the install print phase is complete.

	                Log.WriteLine("Planning complete. Now applying");

	                this.engine.Apply(IntPtr.Zero);
                }
            }
            else
            {
                // Was a version rollback detected?
                if (this.Action == BundleAction.Install && this.IsDowngrade && !this.commandSettings.ForceDowngrade)
                {
                    // A downgrade that is not forced is shown to the user only with a full display
                    // and when downgrades are allowed; otherwise it fails with 20005.
                    Log.WriteLine("Downgrade requested. Prompting.");

                    // Prompt the user only if downgrading is allowed, otherwise error out
                    if (this.Display == Display.Full && !this.DowngradesForbidden)
                    {
                        this.RaiseDetectionCompleteEvent();
                    }
                    else
                    {
                        Log.WriteException("Downgrade detected in non-interactive mode, and is not forced.");
                        this.RaiseError(20005);
                    }
                }
				else if (this.Display < Display.Full)
				{
                    // Below full display nothing will call StartInstallation, so the first plan is
                    // applied directly while replanning stays false.
                    Log.WriteLine(@"Silent mode. Starting install");

					if (this.IsApplyPhaseRequired)
					{
                        this.engine.Apply(IntPtr.Zero);
                    }
                    else
                    {
						// A silent run whose action has a plan phase but no apply phase ends here
						// with an exception.
						throw new Exception($"Invalid action: '{this.Action}'");
					}
				}
				else
				{
					// Need lots of stuff; follow up forms will give it to us until we get to the next page
					this.RaiseDetectionCompleteEvent();

					// This plan followed a delayed detection, so the UI is moved past the
					// action-selection page once and the flag is cleared.
					if (this.IsSelectAction)
					{
						this.IsSelectAction = false;
						this.eventAggregator.GetEvent<NextPageEvent>().Publish();
					}
				}

                // Reached after every non-throwing branch of the first plan, so the detection
                // indicator always ends once the first plan is done.
                this.IsDetecting = false;
            }
        }

        /// <summary>
        /// Adds one package entry per detected package id; repeated ids are ignored. A missing
        /// factory or a null package is skipped silently. Later steps look packages up in this
        /// collection, for example the MSI message handling and the launchable-application search.
        /// </summary>
        private void OnDetectPackageBegin(string packageId)
        {
            var exists = this.Packages.Any(package => package.Id == packageId);

            if (exists)
            {
                return;
            }

            var package = this.unityContainer.Resolve<IFactory<IBundlePackage>>()?.Create();

            if (package is null)
            {
                return;
            }

            package.Id = packageId;
            this.Packages.Add(package);
        }

        /// <summary>
        /// Before detection, looks at the 32-bit registry view of HKLM under
        /// Software\dotnet\Setup\InstalledVersions for x86 and x64. For each shared framework key,
        /// it stores the highest version among its value names whose value is non-zero. Example:
        /// Microsoft.NETCore.App under x64 with values 6.0.5=1 and 6.0.10=1 sets
        /// MicrosoftNETCoreApp_6_x64 to 6.0.10.
        /// </summary>
        private void OnDetectBegin(DetectBeginEventArgs args)
        {
            using (var hklm32 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
            {
                // The doubled braces are interpolated-string escapes, so the pattern is
                // \d+\.\d+(\.\d+){0,2}: two to four dotted numbers. It is not anchored, so a
                // version anywhere in the name matches, and the first match is used.
                var subKeyName = $@"\d+\.\d+(\.\d+){{0,2}}";

                var platformSubKeyNames = new List<string>{
                "x86",
                "x64"};

                foreach (var platform in platformSubKeyNames)
                {
                    var dotnetFolderKey = $@"Software\dotnet\Setup\InstalledVersions\{platform}\sharedfx";

                    using (var folderKey = hklm32.OpenSubKey(dotnetFolderKey))
                    {
                        if (folderKey == null)
                        {
                            continue;
                        }

                        foreach (var key in folderKey.GetSubKeyNames())
                        {
                            // Starts at 0.0. If no value qualifies, the variable is still written,
                            // with major 0; for example, MicrosoftNETCoreApp_0_x64.
                            var keyVersion = new Version();
                            using (var subKey = folderKey.OpenSubKey(key))
                            {
                                foreach (var valueName in subKey.GetValueNames())
                                {
                                    try
                                    {
                                        // A missing value reads as 0 and is skipped. Non-numeric
                                        // data makes Convert throw, and the catch below logs it
                                        // and moves to the next value.
                                        var value = Convert.ToInt32(subKey.GetValue(valueName, 0));

                                        if (value == 0)
                                        {
                                            continue;
                                        }

                                        if (!Regex.IsMatch(valueName, subKeyName))
                                        {
                                            continue;
                                        }

                                        var parsedVersion = Version.Parse(Regex.Match(valueName, subKeyName).Value);

                                        if (parsedVersion <= keyVersion)
                                        {
                                            continue;
                                        }

                                        keyVersion = parsedVersion;
                                    }
                                    catch (Exception e)
                                    {
                                        Log.WriteException($"An exception occurred while parsing a .Net version string: {valueName ?? "<null>"}");
                                        Log.WriteException(e);
                                    }
                                }
                            }

                            // Dots are removed from the framework key name before the major
                            // version and the platform are appended.
                            this.engine.SetVersionVariable($"{key.Replace(".", "")}_{keyVersion.Major}_{platform}", Microsoft.Tools.WindowsInstallerXml.Bootstrapper.Engine.NormalizeVersion(keyVersion));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For actions that detect, plan or apply, the bundle's OSCheck condition must evaluate
        /// true. Otherwise 20002 is raised and detection never continues to planning.
        /// </summary>
        private void OnDetectComplete(DetectCompleteEventArgs args)
        {
            // check conditions that apply to all run modes
            if (this.Action.HasBehavior(BundleActionBehavior.DetectPhase | BundleActionBehavior.PlanPhase | BundleActionBehavior.ApplyPhase))
            {
                var osCheck = this.GetString("OSCheck");

                // Return an error to prevent install or upgrade
                if (!Evaluate(osCheck))
                {
                    this.RaiseError(20002);
                    return;
                }
            }

            this.OnDetectComplete(args.Status);
        }

        /// <summary>
        /// Combines the engine's view of a related bundle with an optional override from the
        /// variable SDPRelatedBundle_{tag}. The override is parsed as a RelatedOperation name,
        /// ignoring case. An unknown name makes Enum.Parse throw, and a known but unhandled
        /// operation throws NotImplementedException.
        /// </summary>
        private void OnDetectRelatedBundle(DetectRelatedBundleEventArgs args)
        {
            var operationValue = this.GetString($"SDPRelatedBundle_{args.BundleTag}");

            var operation = !string.IsNullOrWhiteSpace(operationValue)
                ? (RelatedOperation?)Enum.Parse(typeof(RelatedOperation), operationValue, true)
                : null;

			Log.WriteLine($"          Tag: {args.BundleTag}");
			Log.WriteLine($"    Operation: {args.Operation}");
			Log.WriteLine($"Operation var: {operation}");

			// An Upgrade relation records the related bundle's version as the installed one. An
			// engine-reported Downgrade or None queues that bundle for forced removal, and both
			// these cases also re-read the install folder.
			if (args.RelationType == RelationType.Upgrade)
            {
                this.InstalledVersion = args.Version;

                // Any engine operation other than Downgrade counts as an upgrade here, including
                // None.
                this.IsUpgrade = args.Operation != RelatedOperation.Downgrade;

                if (args.Operation == RelatedOperation.Downgrade)
                {
					this.bundlesToForceRemoval.Add(args.ProductCode);

					this.IsDowngrade = true;
				}
				else if (args.Operation == RelatedOperation.None)
                {
                    this.bundlesToForceRemoval.Add(args.ProductCode);
                }

                this.RetrieveInstallationFolder();
            }

            // The override acts after the engine's result. MajorUpgrade always queues removal, but
            // an override Downgrade only sets the flag and queues nothing.
            if (operation is RelatedOperation.MajorUpgrade)
            {
                this.IsUpgrade = true;
                this.bundlesToForceRemoval.Add(args.ProductCode);

                Log.WriteLine("    The detected related bundle will be removed.");
            }
            // Pseudo downgrade scenario where new package has a higher versioning number but is actually older (external to engine)
            else if (operation == RelatedOperation.Downgrade)
            {
                this.IsDowngrade = true;
                Log.WriteLine("    The current bundle will be treated as a downgrade to the detected related bundle.");
            }
            else if (operation != null)
            {
                // Not sure what action this is, please contact Deployment Team to assess
                throw new NotImplementedException("    The related bundle operation is not supported: " + operation);
            }

			// A RebootRequired uninstall key for the related product code marks a restart
			// conflict. OnDetectComplete(int) later turns that into error 350.
			var rebootRequiredKeyPath = $@"Software\Microsoft\Windows\CurrentVersion\Uninstall\{args.ProductCode}.RebootRequired";

			using var rebootRequiredKey = Registry.LocalMachine.OpenSubKey(rebootRequiredKeyPath);
			if (rebootRequiredKey != null)
			{
				Log.WriteLine("Restart conflict detected: " + args.ProductCode);
				this.RestartConflict = true;
			}
		}

        /// <summary>
        /// Records every related MSI product code. An engine-reported MajorUpgrade or Downgrade
        /// sets the matching flag. The installed version is filled only if nothing has set it yet,
        /// so the first detection wins.
        /// </summary>
        private void OnDetectRelatedMsiPackage(DetectRelatedMsiPackageEventArgs args)
        {
            Log.WriteLine("     PackageId: " + args.PackageId);
            Log.WriteLine("     ProductCode: " + args.ProductCode);

            if (!this.InstalledProductCodes.Contains(args.ProductCode))
            {
                this.InstalledProductCodes.Add(args.ProductCode);
            }

            // Pseudo upgrades scenario where product code is changed (which is external to the engine and not supported)
            if (args.Operation == RelatedOperation.MajorUpgrade)
            {
                if (this.InstalledVersion == null)
                {
                    this.InstalledVersion = args.Version;
                }

                this.IsUpgrade = true;
            }
            // Not supported, nor sure if scenario occurs. Just set variables
            else if (args.Operation == RelatedOperation.Downgrade)
            {
                if (this.InstalledVersion == null)
                {
                    this.InstalledVersion = args.Version;
                }

                this.IsDowngrade = true;
            }
        }
        
		/// <summary>
		/// Only handles payloads that have a download source; otherwise the engine's own result is
		/// left in place. The payload's Name attribute is looked up in the bootstrapper application
		/// data by package or container id. If a file of that name is in the payload directory, the
		/// engine is pointed at it and retries; otherwise it downloads.
		/// </summary>
		private void OnResolveSource(ResolveSourceEventArgs args)
		{
            // Bandaid before bundle fix
            if (string.IsNullOrWhiteSpace(args.DownloadSource))
            {
                return;
            }

			var bootstrapperApplicationData = new XPathDocument(SetupApplicationFiles.BootstrapperAppDataFile);

			var navigator = bootstrapperApplicationData.CreateNavigator();

			var namespaceManager = new XmlNamespaceManager(navigator.NameTable);

			namespaceManager.AddNamespace(
				"wix",
				"http://schemas.microsoft.com/wix/2010/BootstrapperApplicationData");

			// Selects every attribute of the matching WixPayloadProperties element; the loop below
			// keeps only the one called Name.
			var nodeIterator = navigator.Select(
				$"/wix:BootstrapperApplicationData/wix:WixPayloadProperties[@Package='{args.PackageOrContainerId}']/@*",
				namespaceManager);

            var fileName = "";
			while (nodeIterator.MoveNext())
			{
                if (nodeIterator.Current.Name != "Name") continue;
                fileName = nodeIterator.Current.Value;
                break;
            }
           
            // If no Name attribute was found, fileName is empty and the combined path is the
            // payload directory itself. File.Exists is false for a directory, so the result is
            // Download.
            var filePath = Path.Combine(SetupApplicationFiles.PayloadDirectory, fileName);
            if (File.Exists(filePath))
            {
				this.engine.SetLocalSource(args.PackageOrContainerId, args.PayloadId, filePath);
                args.Result = Result.Retry;
            }
            else
            {
                args.Result = Result.Download;
            }
		}
		
		/// <summary>
		/// This and the other progress callbacks only report the cancel flag; Burn does the actual
		/// stopping.
		/// </summary>
		private void OnExecutePackageBegin(ExecutePackageBeginEventArgs args)
		{
			// The UI can be canceled by the user or programmatically. Set the cancel flag,
			// and if canceled, tell the Burn Engine to stop processing packages.
			args.Result = this.IsCanceled ? Result.Cancel : Result.Ok;
		}

		private void OnExecuteMsiMessage(ExecuteMsiMessageEventArgs e)
		{
			// The UI can be canceled by the user or programmatically. Set the cancel flag,
			// and if canceled, tell the Burn Engine to stop processing packages.
			e.Result = this.IsCanceled ? Result.Cancel : Result.Ok;

			// The last package with a non-None execute state is taken as the final package to
			// execute. When its InstallFinalize action starts, cancelling is switched off.
			var lastPackage = Packages
				.LastOrDefault(p => p.Execute != ActionState.None);

			if (lastPackage != null &&
				lastPackage.Id == e.PackageId &&
				e.MessageType == InstallMessage.ActionStart &&
				e.Data.Count > 0 &&
				e.Data[0] == "InstallFinalize")
			{
				this.CanCancel = false;
			}

			// Detect whether a reboot is required due to the use of ButtonActions or PBAs
			if (CustomActionProperties.IsSDFCustomActionInfo(e.Data, out var returnCode) && returnCode == Win32Error.SuccessRestartRequired)
			{
				// The package may have reported a restart that Burn suppresses, so the requirement
				// is kept here for OnApplyComplete.
				this.OverrideRebootRequired = true;
			}
		}

		/// <summary>
		/// Only raises the flag; the engine learns of it from the next callback that returns
		/// Cancel.
		/// </summary>
		private void OnCancelInstall()
		{
			Log.WriteLine(@"Setting cancelled flag");
			this.IsCanceled = true;
		}

		private void OnExecuteProgress(ExecuteProgressEventArgs args)
		{
			// The UI can be canceled by the user or programmatically.
			// Set the cancel flag, and if canceled, tell the Burn Engine to stop processing packages.
			args.Result = this.IsCanceled ? Result.Cancel : Result.Ok;
		}

		private void OnProgress(ProgressEventArgs args)
		{
			// The UI can be canceled by the user or programmatically. Set the cancel flag,
			// and if canceled, tell the Burn Engine to stop processing packages.
			args.Result = this.IsCanceled ? Result.Cancel : Result.Ok;
		}

		/// <summary>
		/// Chooses the final outcome of apply. A stored OverrideError wins; otherwise the low 16
		/// bits of the engine status are used. For example, 0x80070643 gives 0x0643, which is 1603.
		/// Any non-zero result goes to RaiseError. On success, a silent run exits with a
		/// restart-aware status, and a UI run shows either the restart page or the next page.
		/// </summary>
		private void OnApplyComplete(ApplyCompleteEventArgs args)
		{
			var error = this.OverrideError ?? (args.Status & 0xFFFF);

			if (error == 0)
			{
				this.Status = error;

                // The restart requirement is a local copy, so raising it for
                // OverrideRebootRequired does not change what Burn reported in args.
                ApplyRestart restart = args.Restart;

				// If the OverrideRebootRequired variable is set, then upgrade the
				// restart requirement past the suppressed value provided by burn.
				if (this.OverrideRebootRequired && restart < ApplyRestart.RestartRequired)
				{
					restart = ApplyRestart.RestartRequired;
				}

                // Don't change the status code if nothing changed
				if (restart != ApplyRestart.None && !this.ShowUI)
				{
					// Silent runs turn a pending restart into an exit code: RebootInitiated when
					// Restart is Always or Automatic, SuccessRestartRequired otherwise. OnShutdown
					// then performs the restart only for RebootInitiated.
					if (this.Restart is Restart.Always or Restart.Automatic)
					{
						this.Status = Win32Error.RebootInitiated;
					}
					else
					{
						this.Status = Win32Error.SuccessRestartRequired;
					}
				}

				// Without a UI, the process ends here with the final status.
				if (!this.ShowUI)
				{
					this.eventAggregator.GetEvent<ExitEvent>().Publish(this.Status.Value);
					return;
				}

				// - Show reboot page for packages that (may) require a reboot 
				// - Show exit page otherwise (default)
				if (this.OverrideRebootRequired || restart > 0)
				{
					this.eventAggregator.GetEvent<DisplayRestartEvent>().Publish();
				}
				else
				{
					this.eventAggregator.GetEvent<NextPageEvent>().Publish();
				}
			}
			else
			{
				this.RaiseError(error);
			}
		}

		/// <summary>
		/// Rebuilds the launchable list and asks the engine to launch each id with empty arguments.
		/// </summary>
		public void LaunchApplication()
		{
			foreach (var applicationId in this.LaunchApplicationIds)
			{
				engine.LaunchApplication(IntPtr.Zero, applicationId, string.Empty);
			}
		}

		/// <summary>
		/// Builds ids of the form PackageId.ApplicationId from each LaunchApplication entry
		/// "PackageId;ApplicationId;Condition". An entry is used only when its condition is true
		/// and its package is being installed or admin-installed. The package's ProductCode must
		/// also match a version-2 tracking entry that lists the application. Finally, the
		/// executable must exist under a Program Files folder.
		/// </summary>
		private List<string> GetLaunchApplicationIds()
		{
			var launchableApplications = new List<string>();
			var productTrackingEntries = Tracking.GetProductTrackingEntries(TrackingVersion.Version2);

			var executedPackages = this
				.Packages
				.Where(package => package.Execute == ActionState.Install ||
									package.Execute == ActionState.AdminInstall);

			var launchApplications = engine.GetStringIndexedList(
				"LaunchApplication");

			foreach (var launchApplication in launchApplications)
			{
				// The split stops at three parts, so the condition may itself contain ';'. For
				// example, "Core;Viewer;A;B" gives condition "A;B".
				var csv = launchApplication.Split(new[] { ';' }, 3);

				// <PackageId>;<ApplicationId>;<Condition>
				if (csv.Length != 3)
				{
					Log.WriteException("The LaunchApplication variable is not correctly formatted. Skipping...");
					Log.WriteException($"    Variable value: {launchApplication}");
					continue;
				}

				var packageId = csv[0];				// PackageId
				var applicationId = csv[1];			// ApplicationId
				var condition = csv[2];				// Condition

				// Has the condition been met?
				if (!engine.Evaluate(condition))
				{
					Log.WriteLine("The LaunchApplication condition has not been met. Skipping...");
					Log.WriteLine($"    Variable value: {launchApplication}");
					continue;
				}

				// Refine the list of packages to those matching the applicationId
				foreach (var package in executedPackages)
				{
					// A failed check below moves on to the next package with the same id, not the
					// next LaunchApplication entry.
					if (package.Id == packageId)
					{
						// Find the corresponding tracking entry for the package
						if (package.Properties.ContainsKey("ProductCode") &&
							Guid.TryParse(package.Properties["ProductCode"], out var productCode))
						{
							// The tracking entries are read once per call, and matching is by
							// product-code GUID.
							var entry = productTrackingEntries.FirstOrDefault(t => t.ProductCode == productCode);

							if (entry == null)
								continue;

							if (!entry.LaunchApplications.ContainsKey(applicationId))
								continue;

							// Ensure the file exists
							if (!File.Exists(entry.LaunchApplications[applicationId]))
								continue;

							// if application is not allowed to run, skip
							if (!this.IsApplicationDirectorySafeForElevation(entry.LaunchApplications[applicationId]))
								continue;

							var launchableApplicationId = packageId + "." + applicationId;

							launchableApplications.Add(launchableApplicationId);
							Log.WriteLine($"Found launchable application. Id: {launchableApplicationId}");
							// Once one package yields an id, the search for this entry stops, so
							// each entry adds at most one id.
							break;
						}
					}
				}
			}

			return launchableApplications;
		}

		/// <summary>
		/// Returns true only when the executable path starts, ignoring case, with the
		/// engine-formatted ProgramFiles64Folder or ProgramFilesFolder value.
		/// </summary>
		private bool IsApplicationDirectorySafeForElevation(string exeFilePath)
		{
			var safeDirectories = new List<string>
			{
				"ProgramFiles64Folder",
				"ProgramFilesFolder"
			};

			foreach (var safeDirectory in safeDirectories)
			{
				// Square brackets make FormatString expand the Burn variable of that name.
				var safePath = engine.FormatString($"[{safeDirectory}]");

				// Return if directory path is safe
				if (exeFilePath.StartsWith(safePath, StringComparison.OrdinalIgnoreCase))
					return true;
			}

			// if this line is reached it means the application directory path is not known to be safe
			// therefore, return false
			return false;
		}

        /// <summary>
        /// Changes only related bundles the engine planned with no request. Those queued during
        /// detection are planned as Absent, so Burn removes them.
        /// </summary>
        private void OnPlanRelatedBundle(PlanRelatedBundleEventArgs args)
        {
            if (args.State != RequestState.None)
            {
                return;
            }

            if (this.bundlesToForceRemoval.Any(id => id.Equals(args.BundleId, StringComparison.InvariantCultureIgnoreCase)))
            {
                Log.WriteLine("Planning related bundle for uninstall. BundleId: '{0}' State: '{1}' Result: '{2}'", args.BundleId, args.State, args.Result);
                args.State = RequestState.Absent;
            }
        }

        private void OnError(ErrorEventArgs args)
        {
			// The error handler chooses the result. A missing handler counts as Ok, and any other
			// result is raised as this bundle's error.
			var hResult = this.unityContainer.Resolve<IErrorHandler>()?.HandleError(args) ?? HResult.Ok;

			if (hResult != HResult.Ok)
			{
				this.RaiseError(hResult);
			}
		}

		/// <summary>
		/// Decides how the engine shuts down. With Restart Never and no full display, no restart
		/// happens. A status of RebootInitiated asks Burn to restart. A restart requested by Burn
		/// without that status is logged, and Burn's result is left unchanged.
		/// </summary>
		private void OnShutdown(ShutdownEventArgs args)
		{
			if (this.Restart == Restart.Never
				&& this.Display != Display.Full)
			{
				args.Result = Result.None;
			}
			else if (this.Status == Win32Error.RebootInitiated)
			{
				args.Result = Result.Restart;
			}
			else if (args.Result == Result.Restart)
			{
                Log.WriteException(new Exception(" Error: args.Result == Result.Restart && this.Result != Win32Error.RebootInitiated"));
			}
		}

		/// <summary>
		/// Runs when cache acquisition completes. Success is ignored. A failure is logged with both
		/// its low 16 bits and the full HRESULT; for example, 0x80190194 gives 0x0194, which is
		/// 404.
		/// </summary>
		private void OnCacheAcquireComplete(CacheAcquireCompleteEventArgs args)
		{
			if (HResult.Succeeded(args.Status))
			{
				return;
			}

			// Grab the lower 16 bits of the overall Status value.
			var status = args.Status & 0xFFFF;

			Log.WriteException($"An error occurred during cache acquisition: {status} (0x{args.Status:X8})");

			if (Win32Error.IsHttpError(status))
			{
				// Stored as OverrideError, so the later apply completion reports 20011 instead of
				// the engine's status.
				this.OverrideError = 20011;

				Log.WriteException($" Translating HTTP error to {this.OverrideError}.");
			}
		}

        #endregion
    }
}
