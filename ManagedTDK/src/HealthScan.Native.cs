/*
 * Reads the drive's health and remaining-life percentages through the toolkit's health metrics
 * object. doWork, on the worker or the calling thread, fills two stack slots and stages them in
 * fields along with the status. runWorkerCompleted publishes the values only on a passing run, and
 * dispose_cxx_reference destroys and frees the native object once.
 */
using System.ComponentModel;

namespace ManagedTDK
{
    public partial class HealthScan
    {
        /// <summary>
        /// Published values; a failed run leaves the last good reading in place.
        /// </summary>
        int health;
        int life;
        int readHealth;
        int readLife;
        Status result;

        /// <summary>
        /// Takes the interface, as the UI holds it; the device must be a ManagedTDK.Device.
        /// </summary>
        public unsafe HealthScan(Interfaces.IDevice device, bool createBackgroundWorker)
        {
            // Any other IDevice implementation makes this cast throw InvalidCastException.
            this.device = (Device)device;
            healthMetrics = TDKInterop.alloc<Toolkit.features.health_metrics.HealthMetrics>();
            Toolkit.features.health_metrics.HealthMetrics.init(healthMetrics, this.device.getDevice());
            if (createBackgroundWorker)
            {
                worker = new BackgroundWorker();
                worker.DoWork += doWork;
                worker.RunWorkerCompleted += runWorkerCompleted;
            }
        }

        public override unsafe bool CanEnable
        {
            get
            {
                return healthMetrics != null && Toolkit.features.health_metrics.HealthMetrics.supported(healthMetrics);
            }
        }

        public override int Health
        {
            get
            {
                return health;
            }
        }

        public override int Life
        {
            get
            {
                return life;
            }
        }

        public override void execute()
        {
            start(worker, doWork, runWorkerCompleted);
        }

        unsafe void doWork(object sender, DoWorkEventArgs e)
        {
            // Slot 0 receives health and slot 1 life; the memory lives only for this call, so both
            // are copied to fields before it returns.
            int* values = stackalloc int[2];
            result = TDKInterop.run(device, status => Toolkit.features.health_metrics.HealthMetrics.run(healthMetrics, values, values + 1, status));
            readHealth = values[0];
            readLife = values[1];
        }

        void runWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Status = result;
            Pass = TDKInterop.same(result, TDKStatusCodes.NoErrors);
            Fail = !Pass;
            if (Pass)
            {
                // A change event is raised only for a value that moved: with health 90 read again
                // as 90 and life going from 80 to 79, only Life is announced.
                if (health != readHealth)
                {
                    health = readHealth;
                    OnPropertyChanged(nameof(Health));
                }
                if (life != readLife)
                {
                    life = readLife;
                    OnPropertyChanged(nameof(Life));
                }
            }
            IsComplete = true;
            IsRunning = false;
        }

        unsafe void dispose_cxx_reference()
        {
            if (healthMetrics != null)
            {
                Toolkit.features.health_metrics.HealthMetrics.destroy(healthMetrics);
                TDKInterop.free(healthMetrics);
                healthMetrics = null;
            }
        }
    }
}
