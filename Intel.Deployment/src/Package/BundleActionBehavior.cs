using System;

namespace Intel.Deployment.Package
{
    /// <summary>
    /// What an action needs. A BundleAction holds these flags from bit 4 up.
    /// </summary>
    [Flags]
    public enum BundleActionBehavior
    {
        DetectPhase = 0x01,

        PlanPhase = 0x02,

        ApplyPhase = 0x04,

        ExtractPhase = 0x08,

        UIOnly = 0x10,

        RequireUIMode = 0x20,

        RequireInteractiveUI = 0x40,
    }
}
