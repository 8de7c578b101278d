using QuaveLin.UI.Devices;
using QuaveLin.UI.Features;

namespace QuaveLin.UI.Helpers
{
    /// <summary>
    /// Builds the view model of a device's feature of type F; default when the device has none.
    /// </summary>
    public interface IFeatureViewModelFactory<F, VM>
        where F : IFeature
        where VM : IFeatureViewModel<F, VM>
    {
        VM Create(IDevice device);
    }
}
