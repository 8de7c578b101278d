/*
 * Container view model for secure erase that gives the device list and a factory building one
 * SecureEraseViewModel per ISecureErase to the generic FeatureViewModelContainer base, passing
 * true as its last argument.
 */
using QuaveLin.UI.Devices;
using QuaveLin.UI.Features;
using QuaveLin.UI.Helpers;
using UnitySecureEraseFeatureViewModelFactory = QuaveLin.UI.Helpers.IFeatureViewModelFactory<QuaveLin.UI.SecureErases.ISecureErase, QuaveLin.UI.SecureErases.SecureEraseViewModel>;
using Microsoft.Extensions.Logging;

namespace QuaveLin.UI.SecureErases
{
    public class SecureEraseContainerViewModel : FeatureViewModelContainer<ISecureErase, SecureEraseViewModel>
    {
        public SecureEraseContainerViewModel(IDeviceList devices, UnitySecureEraseFeatureViewModelFactory featureViewModelFactory, ILogger<SecureEraseContainerViewModel> logger) :
            base(devices, featureViewModelFactory, logger, true)
        { }
    }
}
