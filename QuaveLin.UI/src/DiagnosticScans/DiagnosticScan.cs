/*
 * Groups the diagnostic scans for one device into one runnable feature. It builds the scans,
 * counts how many can run, forwards their change notifications, and runs the enabled ones one
 * after another. Run takes a snapshot of the runnable scans, resets results and progress, and
 * publishes FeatureStarted. It then awaits each scan in order, stops early when one reports
 * cancellation, and publishes FeatureStopped with the same Guid. Progress is averaged over the
 * scans counted at construction, and IsSupported is also fixed at that time. Dispose disposes
 * every scan and empties the list.
 */
using QuaveLin.UI.Devices;
using QuaveLin.UI.Features;
using QuaveLin.UI.Helpers;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Events;

namespace QuaveLin.UI.DiagnosticScans
{
    public class DiagnosticScan : NotifyBase, IDiagnosticScan
    {
        private readonly IEventAggregator eventAggregator;
        /// <summary>
        /// Number of scans whose CanEnable was true at construction; it is never updated afterwards
        /// and is the divisor for Progress.
        /// </summary>
        private int canRunCount = 0;

        public List<IScan> Scans { get; } = new List<IScan>();

        public DiagnosticScan(IDevice device, IEventAggregator eventAggregator, ILoggerFactory loggerFactory, ILogger<DiagnosticScan> logger)
        {
            this.Device = device;
            this.eventAggregator = eventAggregator;
            this.logger = logger;

            Log("Creating scanners");
            // Only a read scan is created here, so Scans holds one item; its logger comes from the
            // factory so it logs under its own category.
            Scans.Add(new ReadScan(device, device.LegacyDevice, eventAggregator, (loggerFactory.CreateLogger<ReadScan>())));

            Scans.ForEach(s =>
            {
                if (s.CanEnable)
                {
                    canRunCount++;
                }
                // Re-raises each scan's property change under the same name, so a binding to a
                // same-named property here, such as Progress or Pass, is refreshed when a scan
                // changes.
                s.PropertyChanged += (sender, e) => RaisePropertyChanged(e.PropertyName);
            });

            Log($"Created {Scans.Count} scanners");
            Log($"{canRunCount} scanners can run");

            // Captured once; CanEnable at this point also requires that neither this composite nor
            // the device is running.
            IsSupported = CanEnable;
        }

        public IDevice Device { get; }

        public int Progress
        {
            get
            {
                var progress = 0;
                Scans.ForEach(s => { progress += s.Progress; });

                // Sums every scan's progress, including scans that cannot run, then
                // integer-divides by canRunCount: two runnable scans at 100 and 49 give 149 / 2 =
                // 74. With no runnable scan the raw sum is returned.
                return canRunCount > 0 ? progress / canRunCount : progress;
            }
            set
            {
                // Any assigned value resets each scan to zero; the value itself is ignored.
                Scans.ForEach(s => { s.Progress = 0; });
            }
        }

        private bool fastScan = true;
        public bool FastScan {
            get => fastScan;
            set
            {
                // Pushes the value to every scan only when it actually changed, so setting the
                // same value again does nothing.
                if (SetProperty(ref fastScan, value))
                {
                    Scans.ForEach(scan => scan.FastScan = value);
                }
            }
        }

        /// <summary>
        /// True only if at least one scan can run and neither this composite nor the device is
        /// running; an empty Scans list gives false.
        /// </summary>
        public bool CanEnable => Scans.Any(o => o.CanEnable) && !IsRunning && !Device.IsRunning;

        public bool Fail => Scans.Any(o => o.Fail);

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

        public bool IsSupported { get; }

        /// <summary>
        /// Scans that cannot run are ignored, so a run where every scan is disabled counts as a
        /// pass, and an empty list passes too.
        /// </summary>
        public bool Pass => Scans.All(o => (o.Pass || !o.CanEnable));

        public IStatus Status { get; set; }

        public void Cancel()
        {
            Scans.ForEach(s => { s.Cancel(); });
        }

        public async Task Run()
        {
            if (IsRunning)
            {
                Log("Feature is already running");
                return;
            }
            if (!CanEnable)
            {
                Log("Feature cannot be run");
                return;
            }

            // Snapshot taken before any scan starts, because a running scan reports CanEnable
            // false and would otherwise drop out of the set.
            List<IScan> enabledScans = new List<IScan>();
            foreach (var scan in Scans)
            {
                if (scan.CanEnable)
                {
                    enabledScans.Add(scan);
                }
            }

            HasRun = false;
            // Clears the previous result on every scan, including the ones that will not run this
            // time.
            Scans.ForEach(s => { s.HasRun = false; });

            Progress = 0;
            IsRunning = true;
            // The same Guid goes into the started and stopped events so listeners can pair them.
            Guid guid = Guid.NewGuid();

            eventAggregator.GetEvent<FeatureStarted>().Publish(new FeatureEvent(this, guid));
            Log("Running");
            // A scan that throws still ends the run before the exception reaches the caller.
            try
            {
                foreach(var scan in enabledScans)
                {
                    await scan.Run();

                    // A canceled scan ends the loop and later scans are skipped; a failed scan
                    // does not stop the sequence.
                    if (scan.Status.Equals(FeatureStatusCodes.Canceled))
                    {
                        break;
                    }
                }
                Log("Done running");
            }
            finally
            {
                // Set after success, cancellation or an exception alike, so HasRun means the run
                // ended, not that it passed.
                HasRun = true;
                IsRunning = false;
                eventAggregator.GetEvent<FeatureStopped>().Publish(new FeatureEvent(this, guid));
            }
        }

        #region IDisposable Support
        private bool disposedValue;

        /// <summary>
        /// Guarded by disposedValue, so a second call does nothing. Afterwards Scans is empty,
        /// which makes Pass true and CanEnable false.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    foreach (var scan in Scans)
                    {
                        scan.Dispose();
                    }

                    Scans.Clear();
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
        private readonly ILogger<DiagnosticScan> logger;

        private void Log(string message)
        {
            // Prefixes each message with the device serial number so that logs from several
            // devices can be told apart.
            logger.LogDebug($"{Device.SerialNumber}: {message}");
        }
    }
}
