using Features = QuaveLin.UI.Features;
using QuaveLin.UI.Devices;
using QuaveLin.UI.Helpers;
using Microsoft.Extensions.Logging;

namespace QuaveLin.UI.Summaries
{
    /// <summary>
    /// A view model that containers a series of subsequent view models.
    /// </summary>
    /// <seealso cref="Features.FeatureViewModelContainer{F, VM}"/>
    public class SummaryContainerViewModel : Features.FeatureViewModelContainer<ISummary, SummaryViewModel>
    {
        /// <summary>
        /// The deault constructor.
        /// </summary>
        /// <param name="devices">The <see cref="IDeviceList"/> we are backing with.</param>
        /// <param name="featureViewModelFactory">The <see cref="IFeatureViewModelFactory{F, VM}"/> we are using to generate the inner <see cref="SummaryViewModel"/>s.</param>
        /// <param name="logger">The logger.</param>
        public SummaryContainerViewModel(IDeviceList devices, IFeatureViewModelFactory<ISummary, SummaryViewModel> featureViewModelFactory, ILogger<SummaryContainerViewModel> logger) : base(devices, featureViewModelFactory, logger, false)
        {
        }
    }
}
