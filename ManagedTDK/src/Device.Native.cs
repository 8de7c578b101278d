/*
 * Wraps one native block device, either a whole drive or one partition of it, and reads its flags
 * and properties from the toolkit on each access. The constructor copies the device handle and,
 * for a partition, the partition record into memory this object allocates, so the caller can
 * release its own handles afterwards. dispose_cxx_reference releases and frees both copies. The
 * property and flag helpers return empty text and false once the device is released, and the
 * partition getters return placeholders when there is no partition. ToString prints the device
 * and, indented beneath it, each member.
 */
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
            // A one-slot semaphore that starts available.
            block = new Semaphore(1, 1);
            members = new List<IDevice>();
            this.device = TDKInterop.alloc<NativeStd.NativeBlockDevice>();
            // The handle is copied rather than kept, because DeviceManager passes a stack handle
            // and releases it as soon as construction is done.
            NativeStd.NativeBlockDevice.copy(this.device, device);
            if (partition != null)
            {
                // The partition record is copied by value into memory this object owns, since the
                // caller's record is a stack local.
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
            // Returns empty text after disposal; KeepAlive holds this object reachable until the
            // native read finishes.
            string result = device == null ? "" : Toolkit.core.Device.property(device, property);
            System.GC.KeepAlive(this);
            return result;
        }

        unsafe bool flag(DeviceFlag flag)
        {
            bool result = device != null && Toolkit.core.Device.flag(device, flag);
            System.GC.KeepAlive(this);
            return result;
        }

        public virtual unsafe bool RAIDMember
        {
            get
            {
                // A forced member always reads as a RAID member. Otherwise only a whole drive asks
                // the toolkit, so a partition always reads false.
                return forceRAIDMember || partition == null && flag(DeviceFlag.RAIDMember);
            }
        }

        public virtual bool Intel
        {
            get
            {
                return flag(DeviceFlag.Intel);
            }
        }

        public virtual bool IntelRAIDArray
        {
            get
            {
                return flag(DeviceFlag.IntelRAIDArray);
            }
        }

        public virtual bool IsNVMe
        {
            get
            {
                return flag(DeviceFlag.NVMe);
            }
        }

        public virtual bool SMI
        {
            get
            {
                return flag(DeviceFlag.SMI);
            }
        }

        public virtual bool RAID
        {
            get
            {
                return flag(DeviceFlag.RAID);
            }
        }

        public virtual bool SecurityFrozen
        {
            get
            {
                return flag(DeviceFlag.SecurityFrozen);
            }
        }

        public virtual bool Solidigm
        {
            get
            {
                return flag(DeviceFlag.Solidigm);
            }
        }

        public virtual string DriverDescription
        {
            get
            {
                return property(DeviceProperty.DriverDescription);
            }
        }

        public virtual string DriverManufacturer
        {
            get
            {
                return property(DeviceProperty.DriverManufacturer);
            }
        }

        public virtual string DriverProvider
        {
            get
            {
                return property(DeviceProperty.DriverProvider);
            }
        }

        public virtual string DriverVersion
        {
            get
            {
                return property(DeviceProperty.DriverVersion);
            }
        }

        /// <summary>
        /// Read from the drive on each call, so it follows a firmware update.
        /// </summary>
        public virtual string Firmware
        {
            get
            {
                return property(DeviceProperty.Firmware);
            }
        }

        public virtual string ModelNumber
        {
            get
            {
                return property(DeviceProperty.ModelNumber);
            }
        }

        public virtual string ProductProtocol
        {
            get
            {
                return property(DeviceProperty.ProductProtocol);
            }
        }

        public virtual string SerialNumber
        {
            get
            {
                return property(DeviceProperty.SerialNumber);
            }
        }

        public virtual string TDKMarketingString
        {
            get
            {
                return property(DeviceProperty.MarketingString);
            }
        }

        /// <summary>
        /// A single space when this device is not a partition.
        /// </summary>
        public virtual unsafe string PartitionLetter
        {
            get
            {
                // ToString tests for this single space to decide whether to print the partition
                // line.
                return partition == null ? " " : Toolkit.core.Partition.letter(partition);
            }
        }

        public virtual unsafe string PartitionFileSystem
        {
            get
            {
                return partition == null ? "" : Toolkit.core.Partition.file_system(partition);
            }
        }

        public virtual unsafe long PartitionSize
        {
            get
            {
                // A whole drive reports 0 rather than its capacity.
                return partition == null ? 0 : Toolkit.core.Partition.size(partition);
            }
        }

        public virtual unsafe long PartitionFreeSpace
        {
            get
            {
                return partition == null ? 0 : Toolkit.core.Partition.free_space(partition);
            }
        }

        public override string ToString()
        {
            var text = $"Model: {ModelNumber}\nSerial: {SerialNumber}\nFirmware: {Firmware}\nProtocol: {ProductProtocol}\n";
            // Matches the single-space sentinel, so a whole drive prints no partition line.
            if (PartitionLetter != " ")
                text += $"Partition: {PartitionLetter} {PartitionFileSystem} {PartitionSize}\n";
            // Each member's lines are indented two more spaces, and TrimEnd removes the indent
            // left after the member's final newline. A partition of a RAID member under a volume
            // therefore ends up four spaces in.
            foreach (var member in members)
                text += "  Member: " + member.ToString().Replace("\n", "\n  ").TrimEnd() + "\n";
            return text;
        }

        unsafe void dispose_cxx_reference()
        {
            // The toolkit releases its reference before the memory holding the handle is freed.
            if (device != null)
            {
                NativeStd.NativeBlockDevice.release(device);
                TDKInterop.free(device);
                device = null;
            }
            // The partition is only freed and not released, because it is a plain copied record.
            if (partition != null)
            {
                TDKInterop.free(partition);
                partition = null;
            }
        }
    }
}
