/*
 * A read-only view of a partition, wrapping a member of a legacy device. Each property reads
 * through to the wrapped object on every access.
 */
using QuaveLin.UI.Helpers;
using Interfaces;

namespace QuaveLin.UI.Devices
{
    public class Partition : IPartition
    {
        private readonly Interfaces.IDevice legacyDevicePartition;

        public Partition(Interfaces.IDevice legacyDevicePartition)
        {
            this.legacyDevicePartition = legacyDevicePartition;
        }

        [Log] public string FileSystem => legacyDevicePartition.PartitionFileSystem;

        [Log] public long FreeSpace => legacyDevicePartition.PartitionFreeSpace;

        public Interfaces.IDevice LegacyDevice => legacyDevicePartition;

        /// <summary>
        /// The drive letter is followed by a colon and a backslash, so 'D' becomes "D:\".
        /// </summary>
        [Log] public string Letter => $"{legacyDevicePartition.PartitionLetter}:\\";

        [Log] public long Size => legacyDevicePartition.PartitionSize;

        [Log] public double SizeGB => legacyDevicePartition.PartitionSizeGB;

        /// <summary>
        /// This is worked out on each read, for example a size of 1000 with 400 free gives 600.
        /// </summary>
        [Log] public long UsedSpace => Size - FreeSpace;
    }
}
