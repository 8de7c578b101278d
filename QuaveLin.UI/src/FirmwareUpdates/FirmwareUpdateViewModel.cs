/*
 * View model for updating one device's firmware. It shows the device's firmware and whether an
 * update is pending. It runs the update only after a warning prompt has been answered, and passes
 * cancel requests on to the feature. FirmwareNoUpdate is recomputed on status changes and Firmware
 * after a run, so bound views refresh.
 */
using System;
using System.Windows.Input;
using Prism.Commands;
using MvvmHelpers.Commands;
using QuaveLin.UI.Devices;
using QuaveLin.UI.Features;
using QuaveLin.UI.Helpers;
using Microsoft.Extensions.Logging;

namespace QuaveLin.UI.FirmwareUpdates
{
    public class FirmwareUpdateViewModel : FeatureViewModel<IFirmwareUpdate, FirmwareUpdateViewModel>
    {
        public string Firmware => Device.Firmware;

        /// <summary>
        /// True while the feature has no status yet, or when its status equals the no-update status
        /// code.
        /// </summary>
        public bool FirmwareNoUpdate => Feature.Status == null || Feature.Status.Equals(FeatureStatusCodes.FirmwareNoUpdate);

        public ICommand CancelCommand { get; }

        public MvvmHelpers.Interfaces.IAsyncCommand RunCommand { get; }

        public FirmwareUpdateViewModel(IDevice device, IFirmwareUpdate feature, IPrompt<IFirmwareUpdate> warningPrompt, ILogger<FirmwareUpdateViewModel> logger, IFeatureViewModelFactory<IFirmwareUpdate, FirmwareUpdateViewModel> featureViewModelFactory)
            : base(device, feature, featureViewModelFactory)
        {
            CancelCommand = new DelegateCommand(
                () =>
                {
                    logger.LogDebug("Cancel requested");
                    Feature.Cancel();
                });

            RunCommand = new AsyncCommand(
                async () =>
                {
                    logger.LogDebug("Displaying warning prompt");
                    var result = await warningPrompt.Show(Feature);
                    // A null prompt result means the user declined, so the update is never
                    // started.
                    if (result == null)
                    {
                        return;
                    }

                    logger.LogDebug("Running feature");
                    await Feature.Run();
                    // The device's firmware string can change after the run, so the binding is
                    // told to read it again.
                    RaisePropertyChanged(nameof(Firmware));
                });

            // FirmwareNoUpdate is computed from Feature.Status, so it is only raised again when
            // the Status property changes.
            Feature.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName != nameof(Feature.Status))
                {
                    return;
                }
                RaisePropertyChanged(nameof(FirmwareNoUpdate));
            };
        }
    }
}
