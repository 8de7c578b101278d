// Stands in for the native drive toolkit: firmware update. The drive's "firmware.file" names a
// firmware file of key=value lines: version=<firmware it installs>, model=<the model it is for;
// optional>. An update writes the new firmware into the drive file.
using System;
using System.IO;
using System.Linq;
using Toolkit.core;

namespace Toolkit.features.firmware_update
{
    public unsafe struct FirmwareUpdate
    {
        public long device;

        public static FirmwareUpdate* init(FirmwareUpdate* self, NativeStd.NativeBlockDevice* device)
        {
            self->device = Drive.Acquire(device);
            return self;
        }

        public static bool supported(FirmwareUpdate* self)
        {
            var drive = Drive.Find(self->device);
            return drive != null && drive.Flag("intel") && !drive.Flag("raid");
        }

        /// <summary>
        /// FirmwareUpdateAvailable when the firmware file holds other firmware for this model,
        /// else FirmwareNoUpdate (or NotIntel).
        /// </summary>
        public static void check(FirmwareUpdate* self, core.Status* result)
        {
            core.Status.set(result, available(Drive.Find(self->device), out _));
        }

        static FeatureCode available(Drive drive, out string version)
        {
            version = null;
            if (drive == null)
                return FeatureCode.NoDeviceSelected;
            if (!drive.Flag("intel"))
                return FeatureCode.NotIntel;
            var path = drive.RelativePath("firmware.file");
            if (path == null || !File.Exists(path))
                return FeatureCode.FirmwareNoUpdate;
            var lines = File.ReadAllLines(path).Where(l => l.Contains("=")).ToDictionary(l => l.Substring(0, l.IndexOf('=')).Trim(), l => l.Substring(l.IndexOf('=') + 1).Trim());
            lines.TryGetValue("version", out version);
            if (string.IsNullOrEmpty(version))
                return FeatureCode.ErrorReadingFile;
            if (lines.TryGetValue("model", out var model) && model != drive.Get("model"))
                return FeatureCode.FirmwareUnsupported;
            return version == drive.Get("firmware") ? FeatureCode.FirmwareNoUpdate : FeatureCode.FirmwareUpdateAvailable;
        }

        public static void run(FirmwareUpdate* self, IntPtr progress, void* context, core.Status* result)
        {
            var drive = Drive.Find(self->device);
            var found = available(drive, out var version);
            if (found != FeatureCode.FirmwareUpdateAvailable)
            {
                core.Status.set(result, found);
                return;
            }
            var callbacks = new Callbacks(progress, IntPtr.Zero, context);
            for (var step = 0; step < 10; step++)
                callbacks.Report(step, 10);
            drive.Put("firmware", version);
            callbacks.Report(1, 1);
            core.Status.init(result);
        }

        public static void destroy(FirmwareUpdate* self)
        {
            Drive.Release(self->device);
            self->device = 0;
        }
    }
}
