/*
 * Maps between BundleAction and LaunchAction values: the low four bits of a BundleAction hold its
 * LaunchAction, and the bits above them hold BundleActionBehavior flags.
 */
using System;
using System.Linq;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Intel.Deployment.Package
{
    public static class Extensions
    {
        public static LaunchAction ToLaunchAction(this BundleAction action)
        {
            // Masking keeps only the low four bits, so 0x23 gives launch action 3.
            return (LaunchAction)((int)action & 0x0F);
        }

        public static bool HasBehavior(this BundleAction action, BundleActionBehavior behavior)
        {
            // True only when every flag bit in behavior is set after shifting out the launch bits.
            return (((BundleActionBehavior)((int)action >> 4) & behavior) == behavior);
        }

        public static BundleAction ToBundleAction(this LaunchAction launchAction)
        {
            if (LaunchAction.Unknown != launchAction)
            {
                // Returns the first match in Enum.GetValues order, so the lowest BundleAction
                // value wins; Unknown or no match throws.
                foreach (var action in Enum.GetValues(typeof(BundleAction)).Cast<BundleAction>())
                {
                    if (launchAction == action.ToLaunchAction())
                    {
                        return action;
                    }
                }
            }
            throw new NotImplementedException("LaunchAction not supported: " + launchAction.ToString());
        }
    }
}
