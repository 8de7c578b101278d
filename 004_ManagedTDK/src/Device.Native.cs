using System.Collections.Generic;
using System.Threading;
using Interfaces;
using Toolkit.core;

namespace ManagedTDK
{
    public partial class Device
    {
        /// <summary>
        /// Holds its own reference to the drive, and a copy of the partition for a partition
        /// device (partition null for a whole drive).
        /// </summary>
        internal unsafe Device(NativeStd.NativeBlockDevice* device, Toolkit.core.Partition* partition)
        {
            block = new Semaphore(1, 1);
            members = new List<IDevice>();
            this.device = TDKInterop.alloc<NativeStd.NativeBlockDevice>();
            NativeStd.NativeBlockDevice.copy(this.device, device);
            if (partition != null)
            {
                this.partition = TDKInterop.alloc<Toolkit.core.Partition>();
                *this.partition = *partition;
            }
        }

        internal unsafe Toolkit.core.Partition* getPartition()
        {
            return partition;
        }

        unsafe string property(DeviceProperty property)
        {
            string _ = device == null ? "" : Toolkit.core.Device.property(device, property);
            System.GC.KeepAlive(this);
            return _;
        }

        unsafe bool flag(DeviceFlag flag)
        {
            bool _ = device != null && Toolkit.core.Device.flag(device, flag);
            System.GC.KeepAlive(this);
            return _;
        }

        public virtual unsafe bool RAIDMember => forceRAIDMember || partition == null && flag(DeviceFlag.RAIDMember);
        public virtual bool Intel => flag(DeviceFlag.Intel);
        public virtual bool IntelRAIDArray => flag(DeviceFlag.IntelRAIDArray);
        public virtual bool IsNVMe => flag(DeviceFlag.NVMe);
        public virtual bool SMI => flag(DeviceFlag.SMI);
        public virtual bool RAID => flag(DeviceFlag.RAID);
        public virtual bool SecurityFrozen => flag(DeviceFlag.SecurityFrozen);
        public virtual bool Solidigm => flag(DeviceFlag.Solidigm);

        public virtual string DriverDescription => property(DeviceProperty.DriverDescription);
        public virtual string DriverManufacturer => property(DeviceProperty.DriverManufacturer);
        public virtual string DriverProvider => property(DeviceProperty.DriverProvider);
        public virtual string DriverVersion => property(DeviceProperty.DriverVersion);
        /// <summary>
        /// Read from the drive on each call, so it follows a firmware update.
        /// </summary>
        public virtual string Firmware => property(DeviceProperty.Firmware);
        public virtual string ModelNumber => property(DeviceProperty.ModelNumber);
        public virtual string ProductProtocol => property(DeviceProperty.ProductProtocol);
        public virtual string SerialNumber => property(DeviceProperty.SerialNumber);
        public virtual string TDKMarketingString => property(DeviceProperty.MarketingString);

        /// <summary>
        /// A single space when this device is not a partition.
        /// </summary>
        public virtual unsafe string PartitionLetter => partition == null ? " " : Toolkit.core.Partition.letter(partition);
        public virtual unsafe string PartitionFileSystem => partition == null ? "" : Toolkit.core.Partition.file_system(partition);
        public virtual unsafe long PartitionSize => partition == null ? 0 : Toolkit.core.Partition.size(partition);
        public virtual unsafe long PartitionFreeSpace => partition == null ? 0 : Toolkit.core.Partition.free_space(partition);

        public override string ToString()
        {
            var text = $"Model: {ModelNumber}\nSerial: {SerialNumber}\nFirmware: {Firmware}\nProtocol: {ProductProtocol}\n";
            if (PartitionLetter != " ")
                text += $"Partition: {PartitionLetter} {PartitionFileSystem} {PartitionSize}\n";
            foreach (var member in members)
                text += "  Member: " + member.ToString().Replace("\n", "\n  ").TrimEnd() + "\n";
            return text;
        }

        unsafe void dispose_cxx_reference()
        {
            if (device != null)
            {
                NativeStd.NativeBlockDevice.release(device);
                TDKInterop.free(device);
                device = null;
            }
            if (partition != null)
            {
                TDKInterop.free(partition);
                partition = null;
            }
        }
    }
}
