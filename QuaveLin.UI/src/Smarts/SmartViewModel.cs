using QuaveLin.UI.Devices;
using QuaveLin.UI.Helpers;
using QuaveLin.UI.Smarts;
using Microsoft.Extensions.Logging;
using MvvmHelpers.Commands;
using MvvmHelpers.Interfaces;
using Unity;
using Features = QuaveLin.UI.Features;

namespace QuaveLin.UI.Smarts
{
    /// <summary>
    /// A view model that abstracts ISmart out for potetional useage by multiple different views.
    /// </summary>
    public class SmartViewModel : Features.FeatureViewModel<ISmart, SmartViewModel>
    {
        #region Commands

        /// <summary>
        /// The refresh data cmd, is wired to run ISmart's "Run" method and reload the list of breakdowns/attribures (eg. re-run SMART capture).
        /// </summary>
        public IAsyncCommand RefreshCommand { get; }

        /// <summary>
        /// The export info cmd, is wired to run IExportService, package the current attribute/breakdown list (eg. SMART data) to a selected file path.
        /// </summary>
        public IAsyncCommand<Format> ExportCommand { get; }
        #endregion

        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="device">The underlying device we are a view model for.</param>
        /// <param name="feature">The smart feature to be wrapped.</param>
        /// <param name="logger">The logger we are using.</param>
        /// <param name="dialog">A dialog that will allow the user to pick a file location.</param>
        /// <param name="export">An export service that will generate and export data of a specific format.</param>
        /// <param name="warningPrompt">For when the export service fails, we can alert the user.</param>
        /// <param name="featureViewModelFactory">The nested <see cref="ISmartBreakdown"/> factory</param>
        public SmartViewModel(IDevice device, ISmart feature, Microsoft.Extensions.Logging.ILogger<SmartViewModel> logger, IFileDialogService dialog, IExportService export, [Dependency("Smart")] IPrompt warningPrompt, IFeatureViewModelFactory<ISmart, SmartViewModel> featureViewModelFactory) : base(device, feature, featureViewModelFactory)
        {
            RefreshCommand = new AsyncCommand(async () =>
            {
                logger.LogDebug($"Refreshing smart data for {device.ModelNumber}");
                await Feature.Run();
            });

            ExportCommand = new AsyncCommand<Format>(async (Format type) =>
            {
                logger.LogDebug($"Exporting smart data for {device.ModelNumber}");
                // The export command always includes -SMART. The drive is selected by serial
                // number only when one is present.
                string command = $"-SMART";
                if (!string.IsNullOrEmpty(device.SerialNumber))
                {
                    command += $" -intelssd {device.SerialNumber}";
                }
                // Builds a file-dialog filter from the format name, for example "csv file
                // (*.csv)|*.csv| All Files (*.*)|*.*".
                string filter = $"{type} file (*.{type})|*.{type}| All Files (*.*)|*.*";
                // Cancelling the dialog skips the export without any prompt.
                if (dialog.ShowDialog(filter, ""))
                {
                    if (!await export.Export(command, type, dialog.Path))
                    {
                        // A false result from Export is the only failure signal handled here, and
                        // it shows the warning prompt.
                        await warningPrompt.Show();
                    }
                }
            });
        }
    }
}
