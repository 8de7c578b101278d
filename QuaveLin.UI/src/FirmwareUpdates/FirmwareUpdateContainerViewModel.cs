using QuaveLin.UI.Devices;
using QuaveLin.UI.Features;
using QuaveLin.UI.Helpers;
using Microsoft.Extensions.Logging;

namespace QuaveLin.UI.FirmwareUpdates
{
    /// <summary>
    /// Firmware update view models of the Intel drives.
    /// </summary>
    public class FirmwareUpdateContainerViewModel : FeatureViewModelContainer<IFirmwareUpdate, FirmwareUpdateViewModel>
    {
        /// <summary>
        /// The final true goes to the base container, as in the performance booster container; its
        /// meaning is set there.
        /// </summary>
        public FirmwareUpdateContainerViewModel(IDeviceList devices, IFeatureViewModelFactory<IFirmwareUpdate, FirmwareUpdateViewModel> featureViewModelFactory, ILogger<FirmwareUpdateContainerViewModel> logger) :
            base(devices, featureViewModelFactory, logger, true)
        { }
    }
}
