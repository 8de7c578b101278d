/*
 * Detection outcome: the chosen bundle action and whether the run upgrades or downgrades.
 */
namespace Bootstrapper.Core
{
    using System;

    using Intel.Deployment.Package;

    public class DetectionCompleteEventArgs : EventArgs
    {
        public BundleAction Action { get; set; }

        public bool IsDowngrade { get; set; }

        public bool IsUpgrade { get; set; }
    }
}
