// Stands in for the native drive toolkit: the drive finder. A scan reads the drive descriptions in
// the folder named by TOOLKIT_DRIVES (see Drive.cs) and lists the disks and RAID volumes; RAID
// members are reached through their volume.
using System.Collections.Generic;
using System.Linq;

namespace Toolkit.core
{
    public unsafe struct DeviceManager
    {
        public long id;

        /// <summary>
        /// Per manager: every drive of its last scan (it holds one reference to each), and the
        /// ones it lists.
        /// </summary>
        static readonly Dictionary<long, (List<Drive> all, List<Drive> listed)> scans = new Dictionary<long, (List<Drive>, List<Drive>)>();
        static long nextId;

        public static DeviceManager* init(DeviceManager* self)
        {
            lock (scans)
            {
                self->id = ++nextId;
                scans[self->id] = (new List<Drive>(), new List<Drive>());
            }
            return self;
        }

        /// <summary>
        /// Reads the drive files afresh. Drives of an earlier scan stay valid while handles to
        /// them are held.
        /// </summary>
        public static void scan(DeviceManager* self)
        {
            release_all(self);
            var drives = Drive.LoadFolder();
            foreach (var drive in drives)
            {
                drive.Register();
                if (drive.Flag("raid"))
                    drive.Members.AddRange(drives.Where(d => d != drive && d.Get("member.of") == drive.Get("serial")));
            }
            lock (scans)
                scans[self->id] = (drives, drives.Where(d => !drives.Any(v => v.Members.Contains(d))).ToList());
        }

        public static int count(DeviceManager* self)
        {
            lock (scans)
                return scans[self->id].listed.Count;
        }

        /// <summary>
        /// Fills device with a new reference to the index-th listed drive; release it after use.
        /// </summary>
        public static NativeStd.NativeBlockDevice* device_at(DeviceManager* self, int index, NativeStd.NativeBlockDevice* device)
        {
            lock (scans)
                device->handle = scans[self->id].listed[index].Handle;
            Drive.AddReference(device->handle);
            return device;
        }

        public static void destroy(DeviceManager* self)
        {
            release_all(self);
            lock (scans)
                scans.Remove(self->id);
        }

        static void release_all(DeviceManager* self)
        {
            lock (scans)
            {
                foreach (var drive in scans[self->id].all)
                    Drive.Release(drive.Handle);
                scans[self->id] = (new List<Drive>(), new List<Drive>());
            }
        }
    }
}
