using System;

namespace Intel.Deployment.Framework
{
    /// <summary>
    /// The registry schemes that record tracked products and drivers. The numbers are the ones
    /// stored in the registry's TrackingVersion values. Unknown selects every scheme when reading;
    /// otherwise each flag selects its own scheme.
    /// </summary>
    [Flags]
    public enum TrackingVersion
    {
        Unknown = 0x1,

        IIF_v4_0 = 0x2,

        SecureDeployment_v1_0 = 0x4,

        SecureDeployment_v1_1 = 0x8,

        /// <summary>
        /// The scheme that records launch applications by name.
        /// </summary>
        Version2 = SecureDeployment_v1_1,
    }
}
