/*
 * A container view model for diagnostic scan features. It passes the device list, the view model
 * factory, the logger and a true flag on to FeatureViewModelContainer.
 */
using QuaveLin.UI.Devices;
using QuaveLin.UI.Features;
using QuaveLin.UI.Helpers;
using Microsoft.Extensions.Logging;

namespace QuaveLin.UI.DiagnosticScans
{
    public class DiagnosticScanContainerViewModel : FeatureViewModelContainer<IDiagnosticScan, DiagnosticScanViewModel>
    {
        public DiagnosticScanContainerViewModel(IDeviceList devices, IFeatureViewModelFactory<IDiagnosticScan, DiagnosticScanViewModel> featureViewModelFactory, ILogger<DiagnosticScanContainerViewModel> logger) : base(devices, featureViewModelFactory, logger, true)
        {
        }
    }
}
