using QuaveLin.UI.Devices;
using QuaveLin.UI.Features;
using QuaveLin.UI.Helpers;
using Microsoft.Extensions.Logging;

namespace QuaveLin.UI.Identifies
{
    /// <summary>
    /// Identify view models of every drive, like the SMART container.
    /// </summary>
    public class IdentifyContainerViewModel : FeatureViewModelContainer<IIdentify, IdentifyViewModel>
    {
        public IdentifyContainerViewModel(IDeviceList devices, IFeatureViewModelFactory<IIdentify, IdentifyViewModel> featureViewModelFactory, ILogger<IdentifyContainerViewModel> logger) :
            base(devices, featureViewModelFactory, logger)
        { }
    }
}
