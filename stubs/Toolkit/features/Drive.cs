// Stands in for the native drive toolkit: the small drive commands: force flush (writes the
// drive's dirty cache, "cache.dirty", to the media), standby immediate (sets "power" to standby),
// the LED colour ("led") and the background-processing state (telemetry).
using Toolkit.core;

namespace Toolkit.features.force_flush
{
    public unsafe struct ForceFlush
    {
        public long device;

        public static ForceFlush* init(ForceFlush* self, NativeStd.NativeBlockDevice* device)
        {
            self->device = Drive.Acquire(device);
            return self;
        }

        public static bool supported(ForceFlush* self)
        {
            return Drive.Find(self->device)?.Flag("smi") ?? false;
        }

        public static void run(ForceFlush* self, core.Status* result)
        {
            var drive = Drive.Find(self->device);
            if (drive == null || !supported(self))
            {
                core.Status.set(result, drive == null ? FeatureCode.NoDeviceSelected : FeatureCode.NotSupported);
                return;
            }
            drive.Wake();
            drive.Put("cache.dirty", "0");
            core.Status.init(result);
        }

        public static void destroy(ForceFlush* self)
        {
            Drive.Release(self->device);
            self->device = 0;
        }
    }
}

namespace Toolkit.features.standby_immediate
{
    public unsafe struct StandbyImmediate
    {
        public long device;

        public static StandbyImmediate* init(StandbyImmediate* self, NativeStd.NativeBlockDevice* device)
        {
            self->device = Drive.Acquire(device);
            return self;
        }

        public static bool supported(StandbyImmediate* self)
        {
            var drive = Drive.Find(self->device);
            return drive != null && !drive.Flag("raid");
        }

        public static void run(StandbyImmediate* self, core.Status* result)
        {
            var drive = Drive.Find(self->device);
            if (drive == null || !supported(self))
            {
                core.Status.set(result, drive == null ? FeatureCode.NoDeviceSelected : FeatureCode.StandbyImmediateFailedSe);
                return;
            }
            drive.Put("power", "standby");
            core.Status.init(result);
        }

        public static void destroy(StandbyImmediate* self)
        {
            Drive.Release(self->device);
            self->device = 0;
        }
    }
}

namespace Toolkit.features.nvme_features
{
    public unsafe struct LEDActivity
    {
        public long device;

        /// <summary>
        /// The colours a drive's LED takes.
        /// </summary>
        public static readonly string[] Colors = { "Off", "Blue", "Green", "Red", "White" };

        public static LEDActivity* init(LEDActivity* self, NativeStd.NativeBlockDevice* device)
        {
            self->device = Drive.Acquire(device);
            return self;
        }

        /// <summary>
        /// Only drives with an LED ("led" in the drive file).
        /// </summary>
        public static bool supported(LEDActivity* self)
        {
            return (Drive.Find(self->device)?.Get("led") ?? "") != "";
        }

        /// <summary>
        /// Empty for a drive without an LED.
        /// </summary>
        public static string get_color(LEDActivity* self)
        {
            return Drive.Find(self->device)?.Get("led") ?? "";
        }

        public static void set_color(LEDActivity* self, string color, core.Status* result)
        {
            var drive = Drive.Find(self->device);
            if (drive == null || !supported(self))
                core.Status.set(result, drive == null ? FeatureCode.NoDeviceSelected : FeatureCode.NotSupported);
            else if (System.Array.IndexOf(Colors, color) < 0)
                core.Status.set(result, TDKCode.InvalidArgs);
            else
            {
                drive.Put("led", color);
                core.Status.init(result);
            }
        }

        public static void destroy(LEDActivity* self)
        {
            Drive.Release(self->device);
            self->device = 0;
        }
    }
}

namespace Toolkit.features.telemetry
{
    public unsafe struct Telemetry
    {
        public long device;

        public static Telemetry* init(Telemetry* self, NativeStd.NativeBlockDevice* device, bool host, bool controller, uint retries)
        {
            self->device = Drive.Acquire(device);
            return self;
        }

        /// <summary>
        /// BackgroundProcessRunning while the drive runs a scan or an erase, else
        /// BackgroundProcessNotRunning; TelemetryFailed for a drive without telemetry
        /// ("telemetry=false") or a RAID volume.
        /// </summary>
        public static void state(Telemetry* self, core.Status* result)
        {
            var drive = Drive.Find(self->device);
            if (drive == null)
                core.Status.set(result, FeatureCode.NoDeviceSelected);
            else if (drive.Flag("raid") || drive.Get("telemetry") == "false")
                core.Status.set(result, FeatureCode.TelemetryFailed);
            else
                core.Status.set(result, drive.Busy > 0 ? FeatureCode.BackgroundProcessRunning : FeatureCode.BackgroundProcessNotRunning);
        }

        public static void destroy(Telemetry* self)
        {
            Drive.Release(self->device);
            self->device = 0;
        }
    }
}
