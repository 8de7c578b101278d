using System.Collections.Generic;

namespace Interfaces
{
    public abstract class IScan : IFeature
    {
        /// <summary>
        /// True reads a sample of the drive, false all of it.
        /// </summary>
        public abstract bool FastScan
        {
            get;

            set;
        }
    }

    public abstract class IDiagnosticScan : IFeature
    {
    }

    public abstract class IHealthScan : IFeature
    {
        /// <summary>
        /// Percent, 0 to 100.
        /// </summary>
        public abstract int Health { get; }

        /// <summary>
        /// Remaining life in percent, 0 to 100.
        /// </summary>
        public abstract int Life { get; }
    }

    public abstract class ISmart : IFeature
    {
        /// <summary>
        /// Never null; empty until a run has read the drive.
        /// </summary>
        public abstract List<SmartInformationItem> SmartInformationItems { get; }
    }

    public abstract class IIdentify : IFeature
    {
        /// <summary>
        /// The decoded identify page; never null.
        /// </summary>
        public abstract List<DeviceInformationItem> IdentifyItems { get; }

        /// <summary>
        /// The decoded NVMe namespace page; empty for other drives.
        /// </summary>
        public abstract List<DeviceInformationItem> NamespaceIdItems { get; }
    }

    public abstract class ISecureErase : IFeature
    {
        public abstract IDevice Device { get; }
    }

    public abstract class ILEDColor : IFeature
    {
        public abstract string Color { get; set; }

        public abstract void SetColor(string color);
    }

    public abstract class IFirmwareUpdate : IFeature
    {
    }

    public abstract class IPerformanceBooster : IFeature
    {
    }

    public abstract class IStandbyImmediate : IFeature
    {
    }
}
