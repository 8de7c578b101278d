using QuaveLin.UI.Devices;
using QuaveLin.UI.Features;
using ManagedTDK;
using Microsoft.Extensions.Logging;
using Prism.Events;

namespace QuaveLin.UI.Summaries
{
    public class HealthScan : Feature<Interfaces.IHealthScan>, IHealthScan
    {
        /// <summary>
        /// The final true and the false given to the ManagedTDK scan are passed through unchanged;
        /// their meaning is set by the base class and that constructor.
        /// </summary>
        public HealthScan(IDevice device, IEventAggregator eventAggregator, ILogger<HealthScan> logger) : base(device, new ManagedTDK.HealthScan(device.LegacyDevice, false), eventAggregator, logger, true)
        {

        }

        /// <summary>
        /// The drive's current health (normally expressed as a percentage)
        /// </summary>
        public int Health
        {
            // Reads straight from the legacy feature each time, with no caching here.
            get { return LegacyFeature.Health; }
        }

        /// <summary>
        /// The drive's remaining life (percentage)
        /// </summary>
        public int Life
        {
            get { return LegacyFeature.Life; }
        }
    }
}
