/*
 * Wraps a toolkit feature object so the UI can run it asynchronously, bind to its state and
 * coordinate with other features through Prism events. Run marks the feature running and publishes
 * FeatureStarted. It then executes the toolkit call on a pool thread, clears the running state,
 * sets HasRun and publishes FeatureStopped with the same Guid. Pass, Fail, Progress and Status
 * read straight from the toolkit object, and its property changes are forwarded. CanEnable is
 * re-raised whenever this or another feature starts or stops. Dispose disposes the toolkit object
 * and drops both event subscriptions.
 */
using QuaveLin.UI.Devices;
using QuaveLin.UI.Helpers;
using Microsoft.Extensions.Logging;
using Prism.Events;
using System;
using System.Threading.Tasks;

namespace QuaveLin.UI.Features
{
    /// <summary>
    /// Payload for FeatureStarted and FeatureStopped: the feature, a Guid shared by one run's start
    /// and stop, and whether the run is a background one.
    /// </summary>
    public class FeatureEvent
    {
        public FeatureEvent(IRunnableFeature feature, Guid guid, bool background = false)
        {
            Feature = feature;
            Guid = guid;
            Background = background;
        }

        public IRunnableFeature Feature { get; }
        public bool Background { get; }
        public Guid Guid { get; }
    }

    public class FeatureStarted : PubSubEvent<FeatureEvent> { }
    public class FeatureStopped : PubSubEvent<FeatureEvent> { }

    public abstract class Feature<I> : NotifyBase, IRunnableFeature where I : Interfaces.IFeature
    {
        public IDevice Device { get; }

        /// <summary>
        /// Also false while this feature or the device reports running; start and stop events from
        /// other features re-raise it so bindings check it again.
        /// </summary>
        public bool CanEnable => LegacyFeature.CanEnable && !IsRunning && !Device.IsRunning;

        public bool Fail => LegacyFeature.Fail;
        public bool Pass => LegacyFeature.Pass;
        /// <summary>
        /// Captured once from the toolkit's CanEnable in the constructor and never updated
        /// afterwards.
        /// </summary>
        public bool IsSupported { get; }
        public int Progress { get => LegacyFeature.Progress; set => LegacyFeature.Progress = value; }

        private bool hasRun;
        public bool HasRun { get => hasRun; set { SetProperty(ref hasRun, value); } }

        private bool isRunning;
        public bool IsRunning
        {
            get => isRunning;
            set
            {
                if (SetProperty(ref isRunning, value))
                {
                    RaisePropertyChanged(nameof(CanEnable));
                }
            }
        }

        /// <summary>
        /// Creates a new Status on every read, so a reference comparison with a stored status never
        /// matches; compare with Equals.
        /// </summary>
        public IStatus Status => new Status(LegacyFeature.Status);

        protected I LegacyFeature { get; }
        protected readonly IEventAggregator eventAggregator;
        protected readonly ILogger<Feature<I>> logger;
        private readonly bool background;

        public Feature(IDevice device, I legacyFeature, IEventAggregator eventAggregator, ILogger<Feature<I>> logger, bool background = false)
        {
            Device  = device;
            LegacyFeature = legacyFeature;
            this.eventAggregator = eventAggregator;
            this.logger = logger;
            this.background = background;

            IsSupported = LegacyFeature.CanEnable;
            Log("This feature " + (IsSupported ? "is" : "is not") + " supported");

            LegacyFeature.PropertyChanged += (sender, e) =>
            {
                RaisePropertyChanged(e.PropertyName);
                
                // CanEnable depends on the toolkit's CanEnable, so it is re-raised on any toolkit
                // change rather than only when that one property changes.
                RaisePropertyChanged(nameof(CanEnable));

                // HasRun is a local field, so toolkit cancel or complete changes are re-raised
                // under HasRun to refresh bindings; the field itself is not changed here.
                if (e.PropertyName == nameof(LegacyFeature.IsCanceled) ||
                    e.PropertyName == nameof(LegacyFeature.IsComplete))
                {
                    RaisePropertyChanged(nameof(HasRun));
                }
            };

            // The filter skips events this instance published itself, and handlers run on the UI
            // thread. Passing false makes Prism keep only a weak reference to the handler; Dispose
            // still unsubscribes explicitly.
            eventAggregator.GetEvent<FeatureStarted>().Subscribe(FeatureStartedHandler, ThreadOption.UIThread, false, featureEvent => featureEvent.Feature != this);
            eventAggregator.GetEvent<FeatureStopped>().Subscribe(FeatureStoppedHandler, ThreadOption.UIThread, false, featureEvent => featureEvent.Feature != this);
        }

        public virtual async Task Run()
        {
            // A repeat call while running returns at once and publishes no events.
            if (IsRunning)
            {
                Log("Feature is already running");
                return;
            }

            // State is reset and IsRunning set before FeatureStarted is published, so handlers
            // already see this feature as running.
            Progress = 0;
            IsRunning = true;
            HasRun = false;
            Guid guid = Guid.NewGuid();

            RaiseStartedEvent(guid);
            Log("Running");
            // Runs the blocking toolkit call off the UI thread. If it throws, the run still ends
            // and the stopped event is raised before the exception reaches the caller.
            try
            {
                await Task.Run(() => LegacyFeature.execute());
                Log("Done running");
            }
            finally
            {
                // Runs after success, cancellation or an exception. IsRunning is cleared before
                // the stopped event, so handlers no longer see this feature as running.
                IsRunning = false;
                HasRun = true;
                RaiseStoppedEvent(guid);
            }
        }

        public void Cancel()
        {
            Log("Requesting cancellation");
            // Only asks the toolkit object to stop; Run completes once execute returns, and its
            // finally block then ends the run.
            LegacyFeature.cancel();
        }

        #region IDisposable Support
        private bool disposedValue;

        /// <summary>
        /// Guarded by disposedValue, so repeated calls do nothing; the cast requires the toolkit
        /// object to implement IDisposable and throws otherwise.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    ((IDisposable)LegacyFeature).Dispose();
                    eventAggregator.GetEvent<FeatureStarted>().Unsubscribe(FeatureStartedHandler);
                    eventAggregator.GetEvent<FeatureStopped>().Unsubscribe(FeatureStoppedHandler);
                }
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
        /// <summary>
        /// Both handlers ignore the payload; they only tell bindings to re-read CanEnable after
        /// another feature changed state.
        /// </summary>
        private void FeatureStartedHandler(FeatureEvent featureEvent)
        {
            RaisePropertyChanged(nameof(CanEnable));
        }

        private void FeatureStoppedHandler(FeatureEvent featureEvent)
        {
            RaisePropertyChanged(nameof(CanEnable));
        }

        /// <summary>
        /// Protected so subclasses that override Run can publish the same events; the background
        /// flag set in the constructor is included.
        /// </summary>
        protected void RaiseStartedEvent(Guid guid)
        {
            eventAggregator.GetEvent<FeatureStarted>().Publish(new FeatureEvent(this, guid, background));
        }

        protected void RaiseStoppedEvent(Guid guid)
        {
            eventAggregator.GetEvent<FeatureStopped>().Publish(new FeatureEvent(this, guid, background));
        }

        protected void Log(string message)
        {
            // Prefixes each message with the device serial number so that logs from several
            // devices can be told apart.
            logger.LogDebug($"{Device.SerialNumber}: {message}");
        }
    }
}
