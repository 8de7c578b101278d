/*
 * Lists drives through the native device manager and rebuilds the managed device tree on each
 * Scan. Each native handle fetched during a scan lives on the stack, is copied into a Device, and
 * is then released, so the managed tree holds its own references. dispose_cxx_reference destroys
 * the native manager.
 */
using System.Collections.Generic;
using Interfaces;

namespace ManagedTDK
{
    public partial class DeviceManager
    {
        public unsafe DeviceManager()
        {
            devices = new List<IDevice>();
            deviceManager = TDKInterop.alloc<Toolkit.core.DeviceManager>();
            Toolkit.core.DeviceManager.init(deviceManager);
        }

        /// <summary>
        /// Builds a new list of new devices: the disks and RAID volumes, each with its RAID members
        /// (forced to read as members) and its partitions in Members. The devices of an earlier
        /// scan are left to their holders to dispose.
        /// </summary>
        public virtual unsafe void Scan()
        {
            Toolkit.core.DeviceManager.scan(deviceManager);
            var found = new List<IDevice>();
            int count = Toolkit.core.DeviceManager.count(deviceManager);
            for (int i = 0; i < count; i++)
            {
                NativeStd.NativeBlockDevice handle;
                // device_at fills a stack handle, which is released at the end of the loop after
                // every Device built from it has taken its own copy.
                Toolkit.core.DeviceManager.device_at(deviceManager, i, &handle);
                var device = new Device(&handle, null);
                int memberCount = Toolkit.core.Device.member_count(&handle);
                for (int m = 0; m < memberCount; m++)
                {
                    NativeStd.NativeBlockDevice memberHandle;
                    Toolkit.core.Device.member_at(&handle, m, &memberHandle);
                    var member = new Device(&memberHandle, null);
                    // Marks a drive found as a member of a volume, whatever its own flag says.
                    member.setForceRAIDMember(true);
                    member.SubDeviceSub = true;
                    addPartitions(member, &memberHandle);
                    device.addMember(member);
                    NativeStd.NativeBlockDevice.release(&memberHandle);
                }
                addPartitions(device, &handle);
                found.Add(device);
                NativeStd.NativeBlockDevice.release(&handle);
            }
            // A scan that throws partway through leaves the previous list in place.
            devices = found;
            System.GC.KeepAlive(this);
        }

        static unsafe void addPartitions(Device device, NativeStd.NativeBlockDevice* handle)
        {
            int count = Toolkit.core.Device.partition_count(handle);
            // For example, a count of 2 marks both partitions as part of a multi-partition drive,
            // and a count of 1 marks none.
            device.HasChildPartitions = count > 0;
            for (int p = 0; p < count; p++)
            {
                Toolkit.core.Partition partition;
                Toolkit.core.Device.partition_at(handle, p, &partition);
                // Every partition Device copies the same drive handle together with its own
                // partition record.
                var member = new Device(handle, &partition);
                member.SubDeviceSub = true;
                member.IsPartOfMultiPartition = count > 1;
                device.addMember(member);
            }
            // Counts all members added so far. A volume with 2 RAID members and 1 partition gets
            // 3, because the members are added before the partitions.
            device.SubDeviceCount = device.Members.Count;
        }

        unsafe void dispose_cxx_reference()
        {
            if (deviceManager != null)
            {
                Toolkit.core.DeviceManager.destroy(deviceManager);
                TDKInterop.free(deviceManager);
                deviceManager = null;
            }
        }
    }
}
