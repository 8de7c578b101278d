using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Intel.Deployment.Package
{
    /// <summary>
    /// Bits 0-3 hold the LaunchAction, bits 4-11 the BundleActionBehavior flags and bits 12 and up a
    /// rank, so the values rise in the order below: an action may only be replaced by a later one,
    /// e.g. Install by Modify, Repair or Uninstall.
    /// </summary>
    public enum BundleAction
    {
        /// <summary>
        /// No action chosen yet.
        /// </summary>
        Unknown = 0,

        Install = 1 << 12 | (int)(BundleActionBehavior.DetectPhase | BundleActionBehavior.PlanPhase | BundleActionBehavior.ApplyPhase) << 4 | (int)LaunchAction.Install,

        Modify = 2 << 12 | (int)(BundleActionBehavior.DetectPhase | BundleActionBehavior.PlanPhase | BundleActionBehavior.ApplyPhase) << 4 | (int)LaunchAction.Modify,

        Repair = 3 << 12 | (int)(BundleActionBehavior.DetectPhase | BundleActionBehavior.PlanPhase | BundleActionBehavior.ApplyPhase) << 4 | (int)LaunchAction.Repair,

        Uninstall = 4 << 12 | (int)(BundleActionBehavior.DetectPhase | BundleActionBehavior.PlanPhase | BundleActionBehavior.ApplyPhase) << 4 | (int)LaunchAction.Uninstall,

        /// <summary>
        /// Shows the product information only; nothing is planned.
        /// </summary>
        About = 5 << 12 | (int)(BundleActionBehavior.DetectPhase | BundleActionBehavior.UIOnly) << 4 | (int)LaunchAction.Unknown,

        /// <summary>
        /// The extract actions share Layout, so a layout request maps to Extract, the first of them.
        /// </summary>
        Extract = 6 << 12 | (int)BundleActionBehavior.ExtractPhase << 4 | (int)LaunchAction.Layout,

        Extract_Inf = 7 << 12 | (int)BundleActionBehavior.ExtractPhase << 4 | (int)LaunchAction.Layout,

        Extract_Mup = 8 << 12 | (int)BundleActionBehavior.ExtractPhase << 4 | (int)LaunchAction.Layout,
    }
}
