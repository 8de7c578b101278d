// Stands in for the native drive toolkit: the identify pages. An NVMe drive gives the controller
// page (CNS 1: serial at byte 4, model at 24, firmware at 64, namespace count at 516) and the
// namespace page (CNS 0: size, capacity and use in blocks at 0, 8, 16); other drives the ATA page
// (words 10-19 serial, 23-26 firmware, 27-46 model, 60-61 sectors; two characters a word, swapped).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Toolkit.core;

namespace Toolkit.features.identify
{
    public unsafe struct Identify
    {
        public long device;

        public const int Namespace = 0;
        public const int Controller = 1;

        public static Identify* init(Identify* self, NativeStd.NativeBlockDevice* device)
        {
            self->device = Drive.Acquire(device);
            return self;
        }

        public static bool supported(Identify* self)
        {
            var drive = Drive.Find(self->device);
            return drive != null && !drive.Flag("raid");
        }

        /// <summary>
        /// Reads a page into data; the namespace page only from NVMe drives.
        /// </summary>
        public static void read(Identify* self, int cns, Payload* data, core.Status* result)
        {
            var drive = Drive.Find(self->device);
            if (drive == null || !supported(self) || (cns == Namespace && !drive.Flag("nvme")))
            {
                core.Status.set(result, drive == null ? FeatureCode.NoDeviceSelected : FeatureCode.NotSupported);
                return;
            }
            var nvme = drive.Flag("nvme");
            var page = new byte[nvme ? 4096 : 512];
            var blocks = drive.DataSize / Drive.BlockSize;
            if (cns == Namespace)
            {
                var used = drive.Partitions.Sum(p => long.TryParse(p.ElementAtOrDefault(5), out var n) ? n : 0) / Drive.BlockSize;
                BitConverter.GetBytes(blocks).CopyTo(page, 0);
                BitConverter.GetBytes(blocks).CopyTo(page, 8);
                BitConverter.GetBytes(used).CopyTo(page, 16);
            }
            else if (nvme)
            {
                text(drive.Get("serial"), 20, false).CopyTo(page, 4);
                text(drive.Get("model"), 40, false).CopyTo(page, 24);
                text(drive.Get("firmware"), 8, false).CopyTo(page, 64);
                BitConverter.GetBytes(1).CopyTo(page, 516);
            }
            else
            {
                text(drive.Get("serial"), 20, true).CopyTo(page, 20);
                text(drive.Get("firmware"), 8, true).CopyTo(page, 46);
                text(drive.Get("model"), 40, true).CopyTo(page, 54);
                BitConverter.GetBytes((int)blocks).CopyTo(page, 120);
            }
            Payload.assign(data, page);
            core.Status.init(result);
        }

        /// <summary>
        /// The named fields of a page that read gave.
        /// </summary>
        public static KeyValuePair<string, string>[] decode(Identify* self, int cns, Payload* data)
        {
            var page = Payload.bytes(data);
            KeyValuePair<string, string> field(string name, object value) => new KeyValuePair<string, string>(name, value.ToString());
            if (page.Length < 512)
                return new KeyValuePair<string, string>[0];
            if (cns == Namespace)
                return new[] { field("Namespace Size", BitConverter.ToInt64(page, 0)), field("Namespace Capacity", BitConverter.ToInt64(page, 8)), field("Namespace Utilization", BitConverter.ToInt64(page, 16)) };
            if (page.Length == 4096)
                return new[] { field("Serial Number", str(page, 4, 20, false)), field("Model Number", str(page, 24, 40, false)), field("Firmware Revision", str(page, 64, 8, false)), field("Number of Namespaces", BitConverter.ToInt32(page, 516)) };
            return new[] { field("Serial Number", str(page, 20, 20, true)), field("Model Number", str(page, 54, 40, true)), field("Firmware Revision", str(page, 46, 8, true)), field("Total Sectors", BitConverter.ToInt32(page, 120)) };
        }

        static byte[] text(string value, int length, bool swap)
        {
            var bytes = Encoding.ASCII.GetBytes(value.PadRight(length).Substring(0, length));
            for (var i = 0; swap && i < length; i += 2)
                (bytes[i], bytes[i + 1]) = (bytes[i + 1], bytes[i]);
            return bytes;
        }

        static string str(byte[] page, int at, int length, bool swap)
        {
            var bytes = page.Skip(at).Take(length).ToArray();
            for (var i = 0; swap && i < length; i += 2)
                (bytes[i], bytes[i + 1]) = (bytes[i + 1], bytes[i]);
            return Encoding.ASCII.GetString(bytes).Trim();
        }

        public static void destroy(Identify* self)
        {
            Drive.Release(self->device);
            self->device = 0;
        }
    }
}
