// Stands in for the native drive toolkit: the read scan (reads the drive's data file, all of it or
// a sample) and the data integrity scan (reads a partition's region of it and checks its sum).
using System;
using Toolkit.core;

namespace Toolkit.features.health_scan
{
    public unsafe struct ReadScan
    {
        public long device;

        /// <summary>
        /// A fast scan reads every FastStep-th block.
        /// </summary>
        public const int FastStep = 8;

        public static ReadScan* init(ReadScan* self, NativeStd.NativeBlockDevice* device)
        {
            self->device = Drive.Acquire(device);
            return self;
        }

        public static bool supported(ReadScan* self)
        {
            return Drive.Find(self->device)?.DataPath != null;
        }

        public static void run(ReadScan* self, bool fast, IntPtr progress, IntPtr canceled, void* context, core.Status* result)
        {
            var drive = Drive.Find(self->device);
            if (drive == null)
            {
                core.Status.set(result, TDKCode.ErrorDeviceWasUnavailable);
                return;
            }
            drive.Wake();
            var failed = new Callbacks(progress, canceled, context).Sweep(drive, 0, drive.DataSize, fast ? FastStep : 1, false, FeatureCode.LBAReadFailed, out _);
            if (failed == null)
                core.Status.init(result);
            else
                core.Status.set(result, failed.Value);
        }

        public static void destroy(ReadScan* self)
        {
            Drive.Release(self->device);
            self->device = 0;
        }
    }

    public unsafe struct DataIntegrityScan
    {
        public long device;
        public int partition;

        /// <summary>
        /// With a null partition the scan checks every partition of the drive.
        /// </summary>
        public static DataIntegrityScan* init(DataIntegrityScan* self, NativeStd.NativeBlockDevice* device, Partition* partition)
        {
            self->device = Drive.Acquire(device);
            self->partition = partition == null ? -1 : partition->index;
            return self;
        }

        public static bool supported(DataIntegrityScan* self)
        {
            var drive = Drive.Find(self->device);
            return drive != null && drive.DataPath != null && drive.Partitions.Count > self->partition && drive.Partitions.Count > 0;
        }

        public static void run(DataIntegrityScan* self, IntPtr progress, IntPtr canceled, void* context, core.Status* result)
        {
            var drive = Drive.Find(self->device);
            if (drive == null)
            {
                core.Status.set(result, TDKCode.ErrorDeviceWasUnavailable);
                return;
            }
            if (drive.Partitions.Count == 0)
            {
                core.Status.set(result, FeatureCode.NoPartitionsFound);
                return;
            }
            drive.Wake();
            var callbacks = new Callbacks(progress, canceled, context);
            var first = Math.Max(self->partition, 0);
            var last = self->partition < 0 ? drive.Partitions.Count - 1 : self->partition;
            for (var i = first; i <= last; i++)
            {
                var part = new Partition { device = self->device, index = i };
                var failed = callbacks.Sweep(drive, Partition.offset(&part), Partition.length(&part), 1, false, FeatureCode.DataIntegrityMismatch, out var sum);
                if (failed == null && Partition.sum(&part) is long expected && expected != sum)
                    failed = FeatureCode.DataIntegrityMismatch;
                if (failed != null)
                {
                    core.Status.set(result, failed.Value);
                    return;
                }
            }
            core.Status.init(result);
        }

        public static void destroy(DataIntegrityScan* self)
        {
            Drive.Release(self->device);
            self->device = 0;
        }
    }
}
