// Stands in for the native drive toolkit: health and remaining life from the drive's SMART counters
// (see Smart.cs). Life is 100 less the percent used; health is the available spare, less 10 per
// media error, and 0 with any critical warning.
using System;
using Toolkit.core;

namespace Toolkit.features.health_metrics
{
    public unsafe struct HealthMetrics
    {
        public long device;

        public static HealthMetrics* init(HealthMetrics* self, NativeStd.NativeBlockDevice* device)
        {
            self->device = Drive.Acquire(device);
            return self;
        }

        public static bool supported(HealthMetrics* self)
        {
            var drive = Drive.Find(self->device);
            return drive != null && !drive.Flag("raid");
        }

        public static void run(HealthMetrics* self, int* health, int* life, core.Status* result)
        {
            var drive = Drive.Find(self->device);
            if (drive == null || !supported(self))
            {
                core.Status.set(result, drive == null ? FeatureCode.NoDeviceSelected : FeatureCode.RaidVolume);
                return;
            }
            *life = (int)Math.Max(0, Math.Min(100, 100 - drive.Number("smart.percent_used")));
            var spare = drive.Number("smart.available_spare", 100) - 10 * drive.Number("smart.media_errors");
            *health = drive.Number("smart.critical_warning") != 0 ? 0 : (int)Math.Max(0, Math.Min(100, spare));
            core.Status.init(result);
        }

        public static void destroy(HealthMetrics* self)
        {
            Drive.Release(self->device);
            self->device = 0;
        }
    }
}
