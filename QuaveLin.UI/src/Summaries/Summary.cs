using QuaveLin.UI.Devices;
using QuaveLin.UI.Features;
using QuaveLin.UI.Helpers;
using QuaveLin.UI.LEDColors;
using Microsoft.Extensions.Logging;
using Prism.Events;
using System;
using System.Threading.Tasks;

namespace QuaveLin.UI.Summaries
{
    /// <summary>
    /// Implementation of the summary (where we give a smaller selection of information)
    /// functionality on a drive.
    /// </summary>
    public class Summary : NotifyBase, ISummary
    {

        #region Variables

        // manages disposal for Dispose
        private bool disposedValue = false;

        /// <summary>
        /// -1 marks "not yet scanned" and the converters show nothing for it.
        /// </summary>
        private int health = -1;
        private int life = -1;

        /// <summary>
        /// The implementation of the HealthScan as an ISummary depends on it.
        /// </summary>
        private readonly IHealthScan healthScan;

        private readonly ILogger<Summary> logger;
        private readonly IDevice device;
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor for the Summary class.
        /// </summary>
        /// <param name="device">The underlying device.</param>
        /// <param name="eventAggregator">For sending out/recieving events.</param>
        /// <param name="loggerFactory">The logger factory.</param>
        /// <param name="logger">The logger.	</param>
        public Summary(IDevice device, IEventAggregator eventAggregator, ILoggerFactory loggerFactory, ILogger<Summary> logger)
        {
            this.device = device;
            this.logger = logger;
            // Summary creates this scan and the LED feature itself, so it owns them and disposes
            // them.
            this.healthScan = new HealthScan(device, eventAggregator, loggerFactory.CreateLogger<HealthScan>());
            healthScan.PropertyChanged += (sender, e) =>
            {
                // Life and Health are copied into this object's own properties so bindings to it
                // get notified. Other property changes are forwarded by name.
                if (e.PropertyName == "Life")
                {
                    Log($"Updating life to {healthScan.Life}");
                    Life = healthScan.Life;
                }
                else if (e.PropertyName == "Health")
                {
                    Log($"Updating health to {healthScan.Health}");
                    Health = healthScan.Health;
                }
                else
                {
                    RaisePropertyChanged(e.PropertyName);
                }
            };
            LEDColor = new LEDColor(device, eventAggregator, loggerFactory.CreateLogger<LEDColor>());
        }
        #endregion

        #region Properties

        /// <summary>
        /// The LED color feature.
        /// </summary>
        public ILEDColor LEDColor { get; }

        /// <summary>
        /// Gets whether the <see cref="Update"/> function is currently running or not.
        /// </summary>
        public bool IsRunning
        {
            // The null check guards against a missing scan, although the constructor always
            // assigns one.
            get { return healthScan != null && healthScan.IsRunning; }
        }

        /// <summary>
        /// Gets whether the health scan that <see cref="Update"/> runs can start now.
        /// </summary>
        public bool CanEnable
        {
            get { return healthScan.CanEnable; }
        }

        /// <summary>
        /// Gets whether the feature is supported.
        /// </summary>
        public bool IsSupported
        {
            // Summary always reports as supported, whatever the device.
            get { return true; }
        }

        /// <summary>
        /// The device's current health.
        /// </summary>
        public int Health
        {
            get => health;
            set => SetProperty(ref health, value);
        }

        /// <summary>
        /// The device's current remaining life
        /// </summary>
        public int Life
        {
            get => life;
            set => SetProperty(ref life, value);
        }

        /// <summary>
        /// Gets the last status the <see cref="ISummary"/> get or set.
        /// </summary>
        public IStatus Status
        {
            get { return healthScan.Status; }
        }
        #endregion

        #region Public Functions

        /// <summary>
        /// Updates the <see cref="ISummary"/> status with new information.
        /// </summary>
        public async Task Update()
        {
            // Update does nothing when there is no scan.
            if (healthScan == null)
                return;

            Log("Running health scan");
            await healthScan.Run();
        }
        #endregion

        #region IDisposable Support

        /// <summary>
        /// The dispose implementation.
        /// </summary>
        /// /// <param name="disposing">If we're disposing or not.</param>
        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls harmless.
            if (!disposedValue)
            {
                if (disposing)
                {
                    // dispose of any independent disposable calls here
                    healthScan.Dispose();
                    LEDColor.Dispose();
                }

                disposedValue = true;
            }
        }

        /// <summary>
        /// Dispose of this object.
        /// </summary>
        public void Dispose()
        {
            // We're not overriding the finalizer because we don't want to
            // dispose of managed resources.
            Dispose(true);
            // Kept so any derived type with a finalizer won't have it run after Dispose.
            GC.SuppressFinalize(this);
        }
        #endregion

        #region Helpers

        /// <summary>
        /// Log the message with source data.
        /// </summary>
        /// <param name="message">The message to log.</param>
        private void Log(string message)
        {
            // Each message is prefixed with the serial number so logs from several drives can be
            // told apart.
            logger.LogDebug($"{device.SerialNumber}: {message}");
        }
        #endregion
    }
}
