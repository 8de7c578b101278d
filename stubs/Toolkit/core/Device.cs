// Stands in for the native drive toolkit: a drive's identity, flags, partitions and RAID members,
// read live from the drive table by handle.
using System.Linq;

namespace Toolkit.core
{
    public enum DeviceProperty
    {
        ModelNumber, SerialNumber, Firmware, ProductProtocol, MarketingString,
        DriverDescription, DriverManufacturer, DriverProvider, DriverVersion
    }

    public enum DeviceFlag
    {
        Intel, NVMe, SMI, RAID, RAIDMember, IntelRAIDArray, SecurityFrozen, Solidigm
    }

    public static unsafe class Device
    {
        static readonly string[] propertyKeys =
        {
            "model", "serial", "firmware", "protocol", "marketing",
            "driver.description", "driver.manufacturer", "driver.provider", "driver.version"
        };

        /// <summary>
        /// True while the handle names a drive whose description file still exists.
        /// </summary>
        public static bool connected(long handle)
        {
            return Drive.Find(handle)?.Connected ?? false;
        }

        /// <summary>
        /// Empty for a released handle.
        /// </summary>
        public static string property(NativeStd.NativeBlockDevice* device, DeviceProperty property)
        {
            return Drive.Find(device)?.Get(propertyKeys[(int)property]) ?? "";
        }

        public static bool flag(NativeStd.NativeBlockDevice* device, DeviceFlag flag)
        {
            var drive = Drive.Find(device);
            if (drive == null)
                return false;
            switch (flag)
            {
                case DeviceFlag.Intel: return drive.Flag("intel");
                case DeviceFlag.NVMe: return drive.Flag("nvme");
                case DeviceFlag.SMI: return drive.Flag("smi");
                case DeviceFlag.RAID: return drive.Flag("raid");
                case DeviceFlag.RAIDMember: return drive.Get("member.of") != "";
                case DeviceFlag.IntelRAIDArray: return drive.Flag("intelraid");
                case DeviceFlag.SecurityFrozen: return drive.Flag("frozen");
                default: return drive.Flag("solidigm");
            }
        }

        public static int partition_count(NativeStd.NativeBlockDevice* device)
        {
            return Drive.Find(device)?.Partitions.Count ?? 0;
        }

        public static Partition* partition_at(NativeStd.NativeBlockDevice* device, int index, Partition* partition)
        {
            partition->device = device->handle;
            partition->index = index;
            return partition;
        }

        public static int member_count(NativeStd.NativeBlockDevice* device)
        {
            return Drive.Find(device)?.Members.Count ?? 0;
        }

        /// <summary>
        /// Fills member with a new reference to the index-th RAID member; release it after use.
        /// </summary>
        public static NativeStd.NativeBlockDevice* member_at(NativeStd.NativeBlockDevice* device, int index, NativeStd.NativeBlockDevice* member)
        {
            member->handle = Drive.Find(device).Members[index].Handle;
            Drive.AddReference(member->handle);
            return member;
        }
    }

    /// <summary>
    /// One partition of a drive: the drive's handle and the partition's place in its file.
    /// </summary>
    public unsafe struct Partition
    {
        public long device;
        public int index;

        static string field(Partition* self, int at)
        {
            var fields = Drive.Find(self->device)?.Partitions.ElementAtOrDefault(self->index);
            return fields != null && at < fields.Length ? fields[at] : "";
        }

        public static string letter(Partition* self) => field(self, 0);

        public static string file_system(Partition* self) => field(self, 1);

        public static long size(Partition* self) => long.TryParse(field(self, 2), out var n) ? n : 0;

        public static long free_space(Partition* self) => long.TryParse(field(self, 3), out var n) ? n : 0;

        internal static long offset(Partition* self) => long.TryParse(field(self, 4), out var n) ? n : 0;

        internal static long length(Partition* self) => long.TryParse(field(self, 5), out var n) ? n : 0;

        /// <summary>
        /// The expected byte sum of the region, or null when the drive file gives none.
        /// </summary>
        internal static long? sum(Partition* self) => long.TryParse(field(self, 6), out var n) ? n : (long?)null;
    }
}
