namespace Bootstrapper.Core
{
    using System.Collections.Generic;
    using System.ComponentModel;

    using Intel.Deployment.Package;

    using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

    using Version = System.Version;

    /// <summary>
    ///     The setup bundle as the UI and the error handler see it.
    /// </summary>
    public interface IBundle : INotifyPropertyChanged
    {
        BundleAction Action { get; set; }

        bool CommonUI_Readme { get; }

        bool CommonUI_Destination { get; }

        IBundlePackages Packages { get; }

        string InstallFolder { get; set; }

        string ExtractPath { get; set; }

        string DefaultInstallFolder { get; }

        string DisplayName { get; }

        Version FrameworkVersion { get; }

        Version InstalledVersion { get; }

        List<string> InstalledProductCodes { get; }

        bool IsAlreadyInstalled { get; }

        bool CanCancel { get; }

        bool IsCanceled { get; }

        bool IsDetecting { get; }

        bool IsDowngrade { get; }

        bool IsUpgrade { get; }

        bool IsElevated { get; }

        bool IsNetworkWarningEnabled { get; }

        bool IsSelectAction { get; }

        string LogFile { get; }

        string ProductName { get; }

        Restart Restart { get; }

        bool ShowUI { get; }

        int? Status { get; set; }

        bool SupportedAction_Modify { get; }

        bool SupportedAction_Repair { get; }

        bool SupportedAction_Uninstall { get; }

        Version Version { get; }

        string FeatureSet { get; }

        bool RestrictedFeatureSet { get; }

        long AutoRetryCountLimit { get; }

        long AutoRetryTimeLimit { get; }

        bool RestartConflict { get; set; }

        bool CanLaunchApplication { get; }

        bool IsApplicationLaunchScheduled { get; set; }

        List<string> LaunchApplicationIds { get; }

        bool IsDetectPhaseDelayed { get; }

        bool IsDetectPhaseRequired { get; }

        bool IsExtractPhaseRequired { get; }

        bool Evaluate(string condition, bool defaultValue = false);

        string[] GetFeatureTreeInfo(string packageId, string featureId = null);

        string GetString(string name);

        string[] GetStringArray(string name, char separator = ';');

        List<string> GetStringIndexedList(string name);

        void SetBoolean(string name, bool value);

        void LaunchApplication();
    }
}
