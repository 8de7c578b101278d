// Stands in for the native drive toolkit: SMART, built from the drive's counters ("smart.<name>" in
// its drive file): critical_warning, temperature (degrees C), available_spare and spare_threshold
// (percent), percent_used, data_read and data_written (bytes), power_cycles, power_on_hours,
// unsafe_shutdowns, media_errors. NVMe drives report the SMART log's fields (id = byte offset),
// other drives ATA attributes with a threshold.
using System.Collections.Generic;
using System.Linq;
using Toolkit.core;

namespace Toolkit.features.smart
{
    public class SmartAttribute
    {
        public string Id;
        public string Description;
        public string Raw;
        public string Normalized;
        /// <summary>
        /// Null for NVMe.
        /// </summary>
        public string Threshold;
        public bool Failed;
        public List<KeyValuePair<string, string>> Breakdowns = new List<KeyValuePair<string, string>>();
    }

    public unsafe struct SMART
    {
        public long device;

        /// <summary>
        /// Above this temperature the temperature attribute fails.
        /// </summary>
        public const int CriticalTemperature = 70;

        static readonly string[] warnings = { "Available spare below threshold", "Temperature above threshold", "Reliability degraded", "Media read only", "Volatile memory backup failed" };

        public static SMART* init(SMART* self, NativeStd.NativeBlockDevice* device)
        {
            self->device = Drive.Acquire(device);
            return self;
        }

        public static bool supported(SMART* self)
        {
            var drive = Drive.Find(self->device);
            return drive != null && !drive.Flag("raid");
        }

        /// <summary>
        /// The drive's attributes; null with a failing result.
        /// </summary>
        public static SmartAttribute[] read(SMART* self, core.Status* result)
        {
            var drive = Drive.Find(self->device);
            if (drive == null || !supported(self))
            {
                core.Status.set(result, drive == null ? FeatureCode.NoDeviceSelected : FeatureCode.RaidVolume);
                return null;
            }
            core.Status.init(result);
            long n(string counter, long fallback = 0) => drive.Number("smart." + counter, fallback);
            var nvme = drive.Flag("nvme");
            var spare = n("available_spare", 100);
            var threshold = n("spare_threshold", 10);
            var used = n("percent_used");
            var temperature = n("temperature", 30);
            var items = new List<SmartAttribute>();
            void add(int nvmeId, int ataId, string description, string raw, long normalized, long limit, bool failed)
            {
                if (nvme || ataId > 0)
                    items.Add(new SmartAttribute { Id = (nvme ? nvmeId : ataId).ToString("X2"), Description = description, Raw = raw, Normalized = normalized.ToString(), Threshold = nvme ? null : limit.ToString(), Failed = failed });
            }
            if (nvme)
            {
                var warning = n("critical_warning");
                add(0, 0, "Critical Warning", warning.ToString(), warning, 0, warning != 0);
                items.Last().Breakdowns.AddRange(warnings.Select((w, bit) => new KeyValuePair<string, string>(w, (warning & (1 << bit)) != 0 ? "Yes" : "No")));
            }
            add(1, 0xC2, "Temperature", temperature + " Degree C", 100 - temperature, 0, temperature > CriticalTemperature);
            items.Last().Breakdowns.Add(new KeyValuePair<string, string>("Current Temperature", temperature + " Degree C"));
            items.Last().Breakdowns.Add(new KeyValuePair<string, string>("Critical Temperature", CriticalTemperature + " Degree C"));
            add(3, 0xE8, "Available Spare", spare + "%", spare, threshold, spare < threshold);
            add(4, 0, "Available Spare Threshold", threshold + "%", threshold, 0, false);
            add(5, 0xE9, "Percentage Used", used + "%", 100 - used, 0, used >= 100);
            add(32, 0xF2, "Data Read", bytes(n("data_read")), 100, 0, false);
            add(48, 0xF1, "Data Written", bytes(n("data_written")), 100, 0, false);
            add(112, 0x0C, "Power Cycles", n("power_cycles").ToString(), 100, 0, false);
            add(128, 0x09, "Power On Hours", n("power_on_hours").ToString(), 100, 0, false);
            add(144, 0xC0, "Unsafe Shutdowns", n("unsafe_shutdowns").ToString(), 100, 0, false);
            add(160, 0xBB, "Media Errors", n("media_errors").ToString(), 100, 0, n("media_errors") > 0);
            return items.ToArray();
        }

        /// <summary>
        /// A byte count in the largest of mega-, giga- and petabytes that keeps it at one or more.
        /// </summary>
        static string bytes(long count)
        {
            if (count >= 1e15)
                return (count / 1e15).ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) + " Byte_Peta";
            if (count >= 1e9)
                return (count / 1e9).ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) + " Byte_Giga";
            return (count / 1e6).ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) + " Byte_Mega";
        }

        public static void destroy(SMART* self)
        {
            Drive.Release(self->device);
            self->device = 0;
        }
    }
}
