// Stands in for the native drive toolkit: secure erase. It overwrites the drive's data file with
// zeros; a drive whose security is frozen, or that holds partitions, is refused.
using System;
using Toolkit.core;

namespace Toolkit.features.format
{
    public unsafe struct Delete
    {
        public long device;

        public static Delete* init(Delete* self, NativeStd.NativeBlockDevice* device)
        {
            self->device = Drive.Acquire(device);
            return self;
        }

        public static bool supported(Delete* self)
        {
            var drive = Drive.Find(self->device);
            return drive != null && !drive.Flag("raid") && drive.DataPath != null;
        }

        public static void run(Delete* self, IntPtr progress, IntPtr canceled, void* context, core.Status* result)
        {
            var drive = Drive.Find(self->device);
            FeatureCode? refused = drive == null ? FeatureCode.NoDeviceSelected
                : drive.Flag("raid") ? FeatureCode.RaidVolume
                : drive.Flag("frozen") ? FeatureCode.SecurityFrozen
                : drive.Partitions.Count > 0 ? FeatureCode.HasPartition
                : (FeatureCode?)null;
            if (refused == null)
            {
                drive.Wake();
                refused = new Callbacks(progress, canceled, context).Sweep(drive, 0, drive.DataSize, 1, true, FeatureCode.FailedFormat, out _);
            }
            if (refused == null)
                core.Status.init(result);
            else
                core.Status.set(result, refused.Value);
        }

        public static void destroy(Delete* self)
        {
            Drive.Release(self->device);
            self->device = 0;
        }
    }
}
