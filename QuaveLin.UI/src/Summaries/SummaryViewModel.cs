using QuaveLin.UI.Devices;
using QuaveLin.UI.FirmwareUpdates;
using QuaveLin.UI.Helpers;
using QuaveLin.UI.LEDColors;
using QuaveLin.UI.Settings;
using QuaveLin.UI.Smarts;
using Microsoft.Extensions.Logging;
using MvvmHelpers.Commands;
using Prism.Commands;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Threading;

namespace QuaveLin.UI.Summaries
{
    /// <summary>
    ///  A <see cref="Features.IFeatureViewModel"/> for the <see cref="ISummary"/> feature.
    /// </summary>
    /// <remarks>
    /// This class contains <see cref="MvvmHelpers.ObservableObject"/> implementation, in that
    /// it contains <see cref="AsyncCommand"/> which may run fairly long running operations.
    /// </remarks>
    public class SummaryViewModel : Features.FeatureViewModel<ISummary, SummaryViewModel>
    {
        #region Constants

        /// <summary>
        /// The number of milliseconds to wait before updating the temperature readings.
        /// </summary>
        private const int TEMPERATURE_MS_INTERVAL = 10000;

        #endregion

        #region Variables
        /// <summary>
        /// A non-null source means a poll loop is running. EnablePolling relies on this to avoid
        /// starting a second one.
        /// </summary>
        private CancellationTokenSource cancellationToken;
        private readonly ILogger<SummaryViewModel> logger;

        /// <summary>
        /// Guards Load and Unload so that repeated view events don't start or stop work twice.
        /// </summary>
        private bool loaded;

        /// <summary>
        /// An <see cref="IDispatcher"/> that will ensure "UI-only" code runs on the UI thread.
        /// </summary>
        /// <remarks>
        /// A lot of this logic and UI is unsafe to run in another thread, as this class is
        /// logic handling UI-specific components. However, <see cref="Temperature"/> data
        /// needs to regularly updated, and therefore it runs a lot of this code without our
        /// kith knowledge that it is some UI specific. Using this dispatcher, we can ensure
        /// that onerous code gets run in the appropriate thread.
        /// </remarks>
        private readonly IDispatcher appDispatcher;

        private LEDColors.SupportedColors selectedColor;
        private string temperature;
        #endregion

        #region Constructors

        /// <summary>
        /// The default constructor.
        /// </summary>
        /// <param name="device">The <see cref="IDevice"/> we are creating for.</param>
        /// <param name="feature">The <see cref="ISummary"/> feature we are wrapping.</param>
        /// <param name="warningPrompt">A warning <see cref="IPrompt{T}"/> we'll display if a firmware update is to be run.</param>
        /// <param name="featureViewModelFactory">A <see cref="IFeatureViewModelFactory{F, VM}"/> to create <see cref="Smarts.ISmartBreakdown"/>s in <see cref="Smarts.SmartViewModel"/></param>
        /// <param name="appSettings">The <see cref="IAppSettings"/> we are using to determine temperature formatting.</param>
        /// <param name="logger">The <see cref="ILogger"/> to use.</param>
        /// <param name="eventAggregator">The event aggregator for application specific changes like swtiching feaures.</param>
        /// <param name="appDispatcher">An <see cref="IDispatcher"/> that will ensure "UI-only" code runs on the UI thread.</param>
        public SummaryViewModel(IDevice device, ISummary feature, IPrompt<IFirmwareUpdate> warningPrompt, IFeatureViewModelFactory<ISummary, SummaryViewModel> featureViewModelFactory, IAppSettings appSettings, ILogger<SummaryViewModel> logger, IEventAggregator eventAggregator, IDispatcher appDispatcher) : base(device, feature, featureViewModelFactory)
        {
            this.AppSettings = appSettings;
            this.logger = logger;
            // setup our implementation details from the base feature
            this.FirmwareUpdate = device.Features.FirstOrDefault(f => f is IFirmwareUpdate) as IFirmwareUpdate;
            this.Smart = device.Features.FirstOrDefault(f => f is ISmart) as ISmart;

            this.appDispatcher = appDispatcher;

            // Every summary card listens, so switching features pauses or resumes polling on all
            // of them.
            eventAggregator.GetEvent<FeatureChangedEvent>().Subscribe(type => FeatureChangedHandler(type));

            // The field is set directly so that construction raises no change notification and
            // IsColorChanged starts false.
            selectedColor = Feature.LEDColor.Color;
            ChangeColorCommand = new AsyncCommand(async () =>
            {
                logger.LogDebug($"Changing led color");
                Feature.LEDColor.Color = SelectedColor;
                await Feature.LEDColor.Run();
                // After Run the feature's Color matches the selection, so IsColorChanged has to be
                // re-read.
                RaisePropertyChanged(nameof(IsColorChanged));
            });

            FirmwareUpdateCommand = new AsyncCommand(async () =>
            {
                logger.LogDebug($"Displaying warning prompt for firmware update");
                // A null result from the prompt means the user declined, and the update is
                // skipped.
                if (await warningPrompt.Show(FirmwareUpdate) != null)
                {
                    logger.LogDebug($"Running firmware update");
                    await FirmwareUpdate.Run();
                }
            });

            LoadCommand = new AsyncCommand(async () =>
            {
                // Guards against reloads; Unload clears the flag.
                if (loaded)
                {
                    return;
                }
                loaded = true;
                logger.LogDebug($"Loading summary card");
                // The first refresh is awaited before polling starts, so the first temperature
                // read follows a full scan.
                await RefreshCommand.ExecuteAsync();
                EnablePolling();
            });

            RefreshCommand = new AsyncCommand(async () =>
            {
                logger.LogDebug($"Refreshing summary information");
                await Feature.Update();
            });

            UnloadCommand = new DelegateCommand(() =>
            {
                // Unload without a matching Load is ignored.
                if (!loaded)
                {
                    return;
                }
                loaded = false;
                logger.LogDebug($"Unloading summary card");
                DisablePolling();
            });
        }
        #region Properties

        /// <summary>
        /// The application settings we'll use to convert temperatures to the right format
        /// </summary>
        public IAppSettings AppSettings { get; }

        /// <summary>
        /// The <see cref="IDeviceIdentification"/> driver provider
        /// </summary>
        public string DriverProvider
        {
            get
            {
                // Display manufacturer if provider is empty
                if (String.IsNullOrWhiteSpace(Device.DriverProvider))
                {
                    return Device.DriverManufacturer;
                }
                else
                {
                    return Device.DriverProvider;
                }
            }
        }

        /// <summary>
        /// The <see cref="ISummary"/>'s <see cref="Firmware"/>.
        /// </summary>
        public IFirmwareUpdate FirmwareUpdate { get; }

        /// <summary>
        /// The <see cref="ISummary"/>'s <see cref="Features.FeatureViewModel{F, VM}.Smart"/>.
        /// </summary>
        public ISmart Smart { get; }

        #endregion
        #endregion
        #region Commands

        /// <summary>
        /// The change LED color async <see cref="ICommand"/>.
        /// </summary>
        /// <remarks>Sets the LED to the <see cref="SelectedColor"/>.</remarks>
        public AsyncCommand ChangeColorCommand { get; }

        /// <summary>
        /// The firmware update async <see cref="ICommand"/>.
        /// </summary>
        /// <remarks>Runs the "Firmware" feature once the warning prompt is accepted.</remarks>
        public AsyncCommand FirmwareUpdateCommand { get; }

        /// <summary>
        /// The refresh async <see cref="ICommand"/>.
        /// </summary>
        /// <remarks>Runs the "Summary" feature.</remarks>
        public AsyncCommand RefreshCommand { get; }

        /// <summary>
        /// The load async <see cref="ICommand"/>.
        /// </summary>
        /// <remarks>Refreshes the summary and starts polling for temperature.</remarks>
        public AsyncCommand LoadCommand { get; }

        /// <summary>
        /// The more information on Lanbero/Intel rebrand <see cref="ICommand"/>.
        /// <remarks>
        /// Unimplmented.
        /// </remarks>
        /// </summary>
        public ICommand LanberoInfoCommand { get; }

        /// <summary>
        /// Unloaded <see cref="ICommand"/>.
        /// Something marks us as unloaded, so things that are generally pretty
        /// dang expensive are paused until it is reloaded.
        /// </summary>
        /// <remarks>Polling for temperature stops on unloaded.</remarks>
		public ICommand UnloadCommand { get; }
        #endregion

        #region Properties

        /// <summary>
        /// The selected LED color.
        /// </summary>
        public SupportedColors SelectedColor
        {
            get => selectedColor;
            set
            {
                // IsColorChanged depends on SelectedColor, so it is notified only when the value
                // actually changes.
                if (SetProperty(ref selectedColor, value))
                    RaisePropertyChanged(nameof(IsColorChanged));
            }
        }

        /// <summary>
        /// Checks if the new color is different than the current LED Color
        /// </summary>
        public bool IsColorChanged
        { 
            get
            {
                // Reads the feature's live colour each time, so it reflects the last applied Run.
                return SelectedColor != Feature.LEDColor.Color;
            } 
        }

        /// <summary>
        /// The current drive temperature.
        /// </summary>
        public string Temperature { get => temperature; set => SetProperty(ref temperature, value); }

        /// <summary>
        /// The available led colors.
        /// </summary>
        public IEnumerable<SupportedColors> LEDColors => Enum.GetValues(typeof(SupportedColors)).Cast<SupportedColors>();
        #endregion

        #region Helpers

        /// <summary>
        /// The implementation of the polling loop to get Temperature data.
        /// </summary>
        /// <param name="taskState">An object representing the Cancellation Token for this thread.</param>
        private async Task Poll(object taskState)
        {
            // The state is the boxed CancellationToken that StartNew was given in EnablePolling.
            CancellationToken token = (CancellationToken)taskState;
            while (!token.IsCancellationRequested)
            {
                logger.LogDebug("Running smart to get latest temp data");

                // Have to run this first on the gui thread to ensure it has updated
                await appDispatcher.Invoke(async () => { await Smart.Run(); }, DispatcherPriority.Normal);

                // Attributes are matched by description, ignoring case. A drive without a
                // "temperature" attribute leaves Temperature unchanged.
                var temperatureSmart = Smart.Attributes.FirstOrDefault(item => item.Description.ToLower() == "temperature");
                if (temperatureSmart != null)
                {
                    logger.LogDebug("Found a temperature smart attribute");
                    var temperatureBreakdown = temperatureSmart.Breakdowns.FirstOrDefault(item => item.Description.ToLower().Contains("current"));
                    // Prefers the "current" breakdown's raw value and falls back to the
                    // attribute's own raw value.
                    var temperature = temperatureBreakdown?.Raw ?? temperatureSmart.Raw;
                    logger.LogDebug($"Read raw temperature of {temperature}");
                    // Removes the " degree c" suffix so TemperatureUnitConverter can parse an
                    // integer, for example "35 Degree C" becomes "35".
                    Temperature = temperature.ToLower().Replace(" degree c", "");
                    logger.LogDebug($"Stripped temperature value of {Temperature}");
                }
                // Wait before the next reading; cancelling the token ends the wait.
                // We sleep pretty long because it doesn't have to update high frequency, and
                // executing a smart call in the tray can be a pretty expensive operation
                await Task.Delay(TEMPERATURE_MS_INTERVAL, token);
            }
        }

        /// <summary>
        /// A helper function to decide whether polling for temperature information is enabled,
        /// and spins up/unwinds the task for it.
        /// </summary>
        private void EnablePolling()
        {
            // if we aren't loaded, or we don't have a valid smart, we won't display or get temp data
            // and similarly, we shouldn't poll for it since we can't display it
            // Additionally, this will only work for Intel(R) branded drives at the moment
            if (!loaded || Smart == null || !Device.Intel || cancellationToken != null)
            {
                // Also refuses to start while a loop is already running, since cancellationToken
                // is non-null then.
                return;
            }

            logger.LogDebug("Initializing temperature polling");
            cancellationToken = new CancellationTokenSource();
            // StartNew with an async method returns a Task<Task> that is not awaited, so
            // exceptions in Poll go unobserved.
            Task.Factory.StartNew(Poll, cancellationToken.Token);
        }

        /// <summary>
        /// A help function to cleanup the polling thread if it is running.
        /// </summary>
        private void DisablePolling()
        {
            if (cancellationToken == null)
            {
                return;
            }

            logger.LogDebug($"Stopping temperature polling");
            try
            {
                // Cancel runs registered callbacks, which can throw, so any failure is logged and
                // cleanup continues.
                cancellationToken.Cancel();
            }
            catch (Exception e)
            {
                logger.LogError(e, $"Exception while canceling the temperature polling");
            }
            // Cleared so EnablePolling can start a new loop. The old source is not disposed here.
            cancellationToken = null;
        }

        /// <summary>
        /// Starts temperature polling when this feature becomes the active one and stops it otherwise.
        /// </summary>
        /// <param name="type">The type of the newly selected feature.</param>
        private void FeatureChangedHandler(Type type)
        {
            // This compares against the runtime type of this card's feature. Any other type stops
            // polling.
            if (type == Feature.GetType())
            {
                EnablePolling();
            }
            else
            {
                DisablePolling();
            }
        }

        #endregion
    }
}
