using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Interfaces;
using ManagedTDK;
using Xunit;

namespace QuaveLin.Tests.ManagedTDK
{
    /// <summary>
    /// Tests that point TOOLKIT_DRIVES at their own folder run one at a time.
    /// </summary>
    [CollectionDefinition("Drives", DisableParallelization = true)]
    public class DrivesCollection
    {
    }

    /// <summary>
    /// A temporary folder of drive files, named by TOOLKIT_DRIVES while it lives.
    /// </summary>
    sealed class DriveFolder : IDisposable
    {
        public string Path { get; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "tdk-" + Guid.NewGuid().ToString("N"));

        readonly List<IDisposable> owned = new List<IDisposable>();

        public DriveFolder()
        {
            Directory.CreateDirectory(Path);
            Environment.SetEnvironmentVariable("TOOLKIT_DRIVES", Path);
        }

        /// <summary>
        /// Writes name.drive with the given key=value lines after a model, serial, firmware and a
        /// data file (name.bin) of size bytes, each byte its offset mod 251.
        /// </summary>
        public string Add(string name, int size, params string[] lines)
        {
            System.IO.File.WriteAllBytes(PathOf(name + ".bin"), Enumerable.Range(0, size).Select(i => (byte)(i % 251 + 1)).ToArray());
            var head = new[] { "# test drive", "model=MODEL " + name, "serial=" + name, "firmware=F1", "data=" + name + ".bin" };
            System.IO.File.WriteAllLines(PathOf(name + ".drive"), head.Concat(lines));
            return name;
        }

        /// <summary>
        /// The partition line of the region [offset, offset+length) with its true sum.
        /// </summary>
        public static string Partition(string letter, int offset, int length)
        {
            var sum = Enumerable.Range(offset, length).Sum(i => (long)(i % 251 + 1));
            return $"partition={letter};NTFS;1073741824;536870912;{offset};{length};{sum}";
        }

        public string PathOf(string name) => System.IO.Path.Combine(Path, name);

        public string Read(string name) => System.IO.File.ReadAllText(PathOf(name));

        public List<IDevice> Scan()
        {
            var manager = new DeviceManager();
            owned.Add(manager);
            manager.Scan();
            owned.AddRange(manager.GetDevices().Cast<IDisposable>());
            return manager.GetDevices();
        }

        public Device Drive(string serial) => (Device)Scan().First(d => d.SerialNumber == serial);

        public T Own<T>(T feature) where T : IDisposable
        {
            owned.Add(feature);
            return feature;
        }

        public void Dispose()
        {
            owned.ForEach(o => o.Dispose());
            Environment.SetEnvironmentVariable("TOOLKIT_DRIVES", null);
            Directory.Delete(Path, true);
        }
    }
}
