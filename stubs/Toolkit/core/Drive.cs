// Stands in for the native drive toolkit and for the drives themselves: each drive is described by
// a file "<name>.drive" in the folder that the TOOLKIT_DRIVES environment variable names. The file
// holds key=value lines ('#' starts a comment line); "partition" and "bad" may repeat:
//   model, serial, firmware, protocol, marketing        identity
//   driver.description, driver.manufacturer, driver.provider, driver.version
//   intel, nvme, smi, raid, intelraid, frozen, solidigm  flags (true/false)
//   member.of=<serial of the RAID volume this drive belongs to>
//   data=<data file, relative to the drive file>         the drive's contents
//   partition=<letter>;<file system>;<size>;<free>;<offset>;<length>[;<byte sum>]
//             the region [offset, offset+length) of the data file holds the partition; the
//             optional sum (of its bytes, decimal) is what a data integrity scan checks
//   bad=<byte offset of the data file that cannot be read>
//   smart.<counter>=<number>                             see features/Smart.cs
//   led=<colour>, firmware.file=<file>, cache.dirty=<bytes>, power=<active|standby>, telemetry=false
// Firmware, LED colour, dirty cache and power state are written back to the file when they change.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Toolkit.core
{
    internal class Drive
    {
        public const string FolderVariable = "TOOLKIT_DRIVES";
        public const int BlockSize = 512;

        static readonly Dictionary<long, Drive> table = new Dictionary<long, Drive>();
        static long nextHandle;

        readonly List<KeyValuePair<string, string>> values;
        int references;

        public string File { get; }
        public long Handle { get; private set; }
        public List<Drive> Members { get; } = new List<Drive>();
        public int Busy;

        Drive(string file)
        {
            File = file;
            values = read(file);
        }

        static List<KeyValuePair<string, string>> read(string file)
        {
            return System.IO.File.ReadAllLines(file).Select(l => l.Trim())
                .Where(l => l.Length > 0 && !l.StartsWith("#") && l.Contains("="))
                .Select(l => new KeyValuePair<string, string>(l.Substring(0, l.IndexOf('=')).Trim(), l.Substring(l.IndexOf('=') + 1).Trim()))
                .ToList();
        }

        public static List<Drive> LoadFolder()
        {
            var folder = Environment.GetEnvironmentVariable(FolderVariable);
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
                return new List<Drive>();
            return Directory.GetFiles(folder, "*.drive").OrderBy(f => f, StringComparer.Ordinal).Select(f => new Drive(f)).ToList();
        }

        public string Get(string key, string fallback = "")
        {
            lock (values)
            {
                var found = values.LastOrDefault(v => v.Key == key);
                return found.Key == null ? fallback : found.Value;
            }
        }

        public IEnumerable<string> All(string key)
        {
            lock (values)
                return values.Where(v => v.Key == key).Select(v => v.Value).ToList();
        }

        public bool Flag(string key)
        {
            return Get(key).Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        public long Number(string key, long fallback = 0)
        {
            return long.TryParse(Get(key), out var n) ? n : fallback;
        }

        /// <summary>
        /// Changes a value and writes it back to the drive file, so a rescan finds it.
        /// </summary>
        public void Put(string key, string value)
        {
            lock (values)
            {
                values.RemoveAll(v => v.Key == key);
                values.Add(new KeyValuePair<string, string>(key, value));
                var lines = System.IO.File.ReadAllLines(File).ToList();
                var at = lines.FindIndex(l => l.Contains("=") && l.Substring(0, l.IndexOf('=')).Trim() == key && !l.TrimStart().StartsWith("#"));
                if (at < 0)
                    lines.Add(key + "=" + value);
                else
                    lines[at] = key + "=" + value;
                System.IO.File.WriteAllLines(File, lines);
            }
        }

        /// <summary>
        /// Any access to the media brings a drive in standby back to active.
        /// </summary>
        public void Wake()
        {
            if (Get("power") == "standby")
                Put("power", "active");
        }

        /// <summary>
        /// The data file, or null when the drive has none.
        /// </summary>
        public string DataPath => RelativePath("data");

        public string RelativePath(string key) => Get(key) == "" ? null : Path.Combine(Path.GetDirectoryName(File), Get(key));

        public long DataSize => DataPath != null && System.IO.File.Exists(DataPath) ? new FileInfo(DataPath).Length : 0;

        public List<string[]> Partitions => All("partition").Select(p => p.Split(';').Select(f => f.Trim()).ToArray()).ToList();

        public List<long> BadOffsets => All("bad").SelectMany(b => b.Split(',')).Select(b => long.TryParse(b.Trim(), out var n) ? n : -1).Where(n => n >= 0).ToList();

        public bool Connected => System.IO.File.Exists(File);

        /// <summary>
        /// Puts the drive in the table with one reference and returns its handle.
        /// </summary>
        public long Register()
        {
            lock (table)
            {
                Handle = ++nextHandle;
                references = 1;
                table[Handle] = this;
                return Handle;
            }
        }

        public static Drive Find(long handle)
        {
            lock (table)
                return table.TryGetValue(handle, out var drive) ? drive : null;
        }

        public static unsafe Drive Find(NativeStd.NativeBlockDevice* device)
        {
            return device == null ? null : Find(device->handle);
        }

        /// <summary>
        /// A new reference to the device's drive, for a feature object to hold; 0 for none.
        /// </summary>
        public static unsafe long Acquire(NativeStd.NativeBlockDevice* device)
        {
            if (device == null)
                return 0;
            AddReference(device->handle);
            return device->handle;
        }

        public static void AddReference(long handle)
        {
            lock (table)
                if (table.TryGetValue(handle, out var drive))
                    drive.references++;
        }

        public static void Release(long handle)
        {
            lock (table)
                if (table.TryGetValue(handle, out var drive) && --drive.references <= 0)
                    table.Remove(handle);
        }
    }
}
