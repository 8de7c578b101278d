using Microsoft.Extensions.Logging;
using ManagedPerformanceBooster = ManagedTDK.PerformanceBooster;
using QuaveLin.UI.Devices;
using QuaveLin.UI.Features;
using Prism.Events;

namespace QuaveLin.UI.PerformanceBoosters
{
    /// <summary>
    /// Binds the managed performance booster feature to the device; Run, Cancel and events come
    /// from the base Feature.
    /// </summary>
    public class PerformanceBooster : Feature<Interfaces.IPerformanceBooster>, IPerformanceBooster
    {
        public PerformanceBooster(IDevice device, IEventAggregator eventAggregator, ILogger<PerformanceBooster> logger) :
            base(device, new ManagedPerformanceBooster((ManagedTDK.Device)device.LegacyDevice, false), eventAggregator, logger)
        { }
    }
}
