using QuaveLin.UI.Devices;
using QuaveLin.UI.Features;
using QuaveLin.UI.Helpers;
using Microsoft.Extensions.Logging;

namespace QuaveLin.UI.PerformanceBoosters
{
    /// <summary>
    /// Performance booster view models of the Intel drives.
    /// </summary>
    public class PerformanceBoosterContainerViewModel : FeatureViewModelContainer<IPerformanceBooster, PerformanceBoosterViewModel>
    {
        /// <summary>
        /// Built like the firmware update container, passing the same true flag to the base
        /// container.
        /// </summary>
        public PerformanceBoosterContainerViewModel(IDeviceList devices, IFeatureViewModelFactory<IPerformanceBooster, PerformanceBoosterViewModel> featureViewModelFactory, ILogger<PerformanceBoosterContainerViewModel> logger) :
            base(devices, featureViewModelFactory, logger, true)
        { }
    }
}
