/*
 * Runs each ManagedTDK feature against drives simulated by files in a DriveFolder and checks its
 * outcome, status and progress, and also the changed drive or data file where the feature writes
 * one. Scanning builds Device objects from the .drive files. Each feature wraps one device, and
 * execute runs it to the end before returning. PropertyChanged events let a handler record
 * progress or cancel the run part-way. Every feature is passed to folder.Own, so the folder
 * disposes it together with the scanned devices before deleting its files.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Interfaces;
using ManagedTDK;
using Xunit;

namespace QuaveLin.Tests.ManagedTDK
{
    [Collection("Drives")]
    public class FeatureTests
    {
        /// <summary>
        /// Statuses are compared by category and code only, so any status object matches a code
        /// constant whatever its instance or message.
        /// </summary>
        static bool Same(IStatus a, IStatus b) => a.Category == b.Category && a.Code == b.Code;

        [Fact]
        public void ScanListsDrivesWithRaidMembersAndPartitions()
        {
            using var folder = new DriveFolder();
            // disk has two partitions covering its 2048 bytes of data, and vol is a RAID volume.
            // m1 and m2 name vol as their volume, and only m1 has a partition of its own.
            folder.Add("disk", 2048, "intel=true", "nvme=true", DriveFolder.Partition("C", 0, 1024), DriveFolder.Partition("D", 1024, 1024));
            folder.Add("vol", 1024, "raid=true", "intelraid=true");
            folder.Add("m1", 1024, "intel=true", "member.of=vol", DriveFolder.Partition("G", 0, 512));
            folder.Add("m2", 1024, "member.of=vol");

            var devices = folder.Scan();

            // RAID members appear under their volume, not at the top level, so only disk and vol
            // are listed.
            Assert.Equal(new[] { "disk", "vol" }, devices.Select(d => d.SerialNumber));
            var disk = devices[0];
            Assert.True(disk.Intel && disk.IsNVMe && ((Device)disk).HasChildPartitions);
            // A whole drive reports a single space as its letter; the letters belong to its
            // partitions.
            Assert.Equal(" ", disk.PartitionLetter);
            Assert.Equal(new[] { "C", "D" }, disk.Members.Select(p => p.PartitionLetter));
            Assert.All(disk.Members, p => Assert.False(p.RAIDMember));
            Assert.Equal(1073741824L, disk.Members[0].PartitionSize);
            // 1073741824 is 2^30, so the expected 1.0 means GB here counts units of 1024^3 bytes.
            Assert.Equal(1.0, disk.Members[0].PartitionSizeGB);
            var volume = devices[1];
            Assert.True(volume.RAID && volume.IntelRAIDArray);
            Assert.Equal(new[] { "m1", "m2" }, volume.Members.Select(m => m.SerialNumber));
            Assert.All(volume.Members, m => Assert.True(m.RAIDMember && m is Device));
            // m1's partition G sits under m1 and is not itself a RAID member.
            var g = volume.Members[0].Members.Single();
            Assert.True(g.PartitionLetter == "G" && !g.RAIDMember);
            Assert.Equal(2, volume.SubDeviceCount);
            Assert.True(((Device)volume).isConnected());

            // A rescan builds new objects.
            Assert.NotSame(disk, folder.Scan()[0]);
        }

        [Fact]
        public void ReadScanPassesAndReportsProgress()
        {
            using var folder = new DriveFolder();
            folder.Add("d", 8192);
            var scan = folder.Own(new ReadScan(folder.Drive("d"), false));
            var progress = new List<int>();
            scan.PropertyChanged += (s, e) => { if (e.PropertyName == "Progress") progress.Add(scan.Progress); };

            // FastScan starts out true. It is switched off here for a full scan, which reports
            // more than ten progress updates on this drive.
            Assert.True(scan.FastScan);
            scan.FastScan = false;
            scan.execute();

            Assert.True(scan.Pass && scan.IsComplete && !scan.IsRunning);
            Assert.True(Same(TDKStatusCodes.NoErrors, scan.Status));
            Assert.Equal(100, progress.Last());
            Assert.True(progress.Count > 10);
            // Comparing the list with a sorted copy of itself checks that progress never went
            // down.
            Assert.Equal(progress.OrderBy(p => p), progress);
        }

        [Fact]
        public void CancelledReadScanEndsCanceled()
        {
            using var folder = new DriveFolder();
            folder.Add("d", 8192);
            var scan = folder.Own(new ReadScan(folder.Drive("d"), false));
            scan.FastScan = false;
            // Cancel is called from within execute once progress reaches 20.
            scan.PropertyChanged += (s, e) => { if (e.PropertyName == "Progress" && scan.Progress >= 20) scan.cancel(); };

            scan.execute();

            Assert.True(Same(FeatureStatusCodes.Canceled, scan.Status));
            Assert.Equal(FeatureStatusCodes.Canceled.Message, scan.Status.Message);
            Assert.True(scan.IsCanceled && !scan.Fail && !scan.Pass);
            // Progress stays where the cancel landed: at least 20 and short of 100.
            Assert.InRange(scan.Progress, 20, 99);
        }

        [Fact]
        public void DataIntegrityScanChecksThePartition()
        {
            using var folder = new DriveFolder();
            // The partition spans bytes 1024 to 3071 of the data file, and its line carries their
            // true sum, so the integrity check on the partition device should pass.
            folder.Add("d", 4096, DriveFolder.Partition("C", 1024, 2048));
            var partition = (Device)folder.Drive("d").Members.Single();
            var scan = folder.Own(new DataIntegrityScan(partition, false));

            scan.execute();

            Assert.True(scan.CanEnable && scan.Pass);
            Assert.Equal(100, scan.Progress);
        }

        [Fact]
        public void DiagnosticScanRunsBothScans()
        {
            using var folder = new DriveFolder();
            folder.Add("d", 4096, DriveFolder.Partition("C", 0, 2048));
            var scan = folder.Own(new DiagnosticScan(folder.Drive("d"), false));

            scan.execute();

            Assert.True(scan.ReadScanIsComplete && scan.DataIntegrityScanIsComplete && scan.Pass);
            Assert.Equal(100, scan.ReadScanProgress);
            Assert.Equal(100, scan.DataIntegrityScanProgress);
            Assert.Equal(100, scan.Progress);
        }

        [Fact]
        public void HealthScanReportsHealthAndLife()
        {
            using var folder = new DriveFolder();
            folder.Add("d", 512, "smart.available_spare=90", "smart.media_errors=2", "smart.percent_used=30");
            var scan = folder.Own(new HealthScan((IDevice)folder.Drive("d"), false));
            var changed = new List<string>();
            scan.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            scan.execute();

            // With 90 available spare and 30 percent used, both Health and Life are expected to be
            // 70, and each change is announced by name.
            Assert.Equal(70, scan.Health);
            Assert.Equal(70, scan.Life);
            Assert.Contains("Health", changed);
            Assert.Contains("Life", changed);
        }

        [Fact]
        public void SmartReadsTheCountersWithTheTemperature()
        {
            using var folder = new DriveFolder();
            folder.Add("n", 512, "nvme=true", "smart.temperature=35", "smart.data_written=2300000000000");
            folder.Add("s", 512, "smart.temperature=41");
            var nvme = folder.Own(new Smart(folder.Drive("n"), false));
            var ata = folder.Own(new Smart(folder.Drive("s"), false));

            nvme.execute();
            ata.execute();

            var temperature = nvme.SmartInformationItems.Single(i => i.Description.ToLower() == "temperature");
            Assert.Equal("35 Degree C", temperature.Breakdowns.First(b => b.Description.ToLower().Contains("current")).Raw);
            // A data_written of 2300000000000 is expected to show as 2300 Byte_Giga, that is,
            // divided by 10^9.
            Assert.Equal("2300 Byte_Giga", nvme.SmartInformationItems.Single(i => i.Description == "Data Written").Raw);
            Assert.True(nvme.Pass);
            // The NVMe drive yields plain items; the ATA drive's temperature item is an
            // ATASmartInformationItem, with an attribute, a raw value and a threshold.
            Assert.All(nvme.SmartInformationItems, i => Assert.IsNotType<ATASmartInformationItem>(i));
            var ataTemperature = (ATASmartInformationItem)ata.SmartInformationItems.Single(i => i.Description == "Temperature");
            Assert.Equal(("C2", "41 Degree C", "0"), (ataTemperature.Attribute, ataTemperature.Raw, ataTemperature.Threshold));
        }

        [Fact]
        public void IdentifyReadsAndDecodesThePages()
        {
            using var folder = new DriveFolder();
            folder.Add("n", 4096, "nvme=true");
            folder.Add("s", 1024);
            var nvme = folder.Own(new Identify(folder.Drive("n"), false));
            var ata = folder.Own(new Identify(folder.Drive("s"), false));
            // No data is held until execute reads it.
            Assert.Null(nvme.getData());

            nvme.execute();
            ata.execute();

            Assert.Equal(4096, nvme.getData().Length);
            // Identify data is 4096 bytes for the NVMe drive and 512 for the ATA one.
            Assert.Equal(512, ata.getData().Length);
            foreach (var identify in new[] { nvme, ata })
            {
                var items = identify.IdentifyItems.ToDictionary(i => i.Name, i => i.Value);
                Assert.Equal(identify == nvme ? "n" : "s", items["Serial Number"]);
                Assert.Equal("F1", items["Firmware Revision"]);
            }
            Assert.Equal("8", nvme.NamespaceIdItems.Single(i => i.Name == "Namespace Size").Value);
            // Namespace items exist only for NVMe; the ATA drive has none.
            Assert.Empty(ata.NamespaceIdItems);
        }

        [Fact]
        public void FirmwareUpdateChangesTheFirmware()
        {
            using var folder = new DriveFolder();
            folder.Add("d", 512, "intel=true", "firmware.file=d.fw");
            // The firmware file offers version F2 for the drive's model, which differs from the F1
            // the drive reports.
            File.WriteAllLines(folder.PathOf("d.fw"), new[] { "version=F2", "model=MODEL d" });
            var device = folder.Drive("d");
            var update = folder.Own(new FirmwareUpdate(device, false));
            // The status already says an update is available before execute runs, so it is set
            // when the feature is built.
            Assert.True(Same(FeatureStatusCodes.FirmwareUpdateAvailable, update.Status));
            var progress = new List<int>();
            update.PropertyChanged += (s, e) => { if (e.PropertyName == "Progress") progress.Add(update.Progress); };

            update.execute();

            Assert.True(update.Pass);
            // The same device object now holds the new firmware, and the status turns to no
            // update.
            Assert.Equal("F2", device.Firmware);
            Assert.Equal(100, progress.Last());
            Assert.True(Same(FeatureStatusCodes.FirmwareNoUpdate, update.Status));
            // The new firmware is the drive's: a rescan finds it, with no update waiting.
            var again = folder.Drive("d");
            Assert.Equal("F2", again.Firmware);
            Assert.True(Same(FeatureStatusCodes.FirmwareNoUpdate, folder.Own(new FirmwareUpdate(again, false)).Status));
        }

        [Fact]
        public void SecureEraseZeroesTheData()
        {
            using var folder = new DriveFolder();
            folder.Add("d", 4096);
            var erase = folder.Own(new SecureErase(folder.Drive("d"), false));

            erase.execute();

            // DriveFolder fills the data file with bytes from 1 to 251, none of them zero, so all
            // zeros after the erase shows that every byte was rewritten.
            Assert.True(erase.Pass);
            Assert.Equal("d", erase.Device.SerialNumber);
            var data = File.ReadAllBytes(folder.PathOf("d.bin"));
            Assert.Equal(4096, data.Length);
            Assert.All(data, b => Assert.Equal(0, b));
        }

        [Fact]
        public void LedColourIsSetAndReadBack()
        {
            using var folder = new DriveFolder();
            folder.Add("d", 512, "led=Blue");
            var led = folder.Own(new LEDColor(folder.Drive("d")));
            Assert.Equal("Blue", led.Color);

            led.SetColor("Green");
            led.execute();

            Assert.True(led.Pass);
            // A fresh scan and a new feature read the colour back, so the change reached the drive
            // file.
            Assert.Equal("Green", folder.Own(new LEDColor(folder.Drive("d"))).Color);
        }

        [Fact]
        public void PerformanceBoosterFlushesTheCache()
        {
            using var folder = new DriveFolder();
            folder.Add("d", 512, "intel=true", "smi=true", "cache.dirty=4096");
            var booster = folder.Own(new PerformanceBooster(folder.Drive("d"), false));

            booster.execute();

            Assert.True(booster.CanEnable && booster.Pass);
            // Flushing writes a dirty count of zero to the drive file.
            Assert.Contains("cache.dirty=0", folder.Read("d.drive"));
        }

        [Fact]
        public void StandbyImmediateUntilTheNextAccess()
        {
            using var folder = new DriveFolder();
            folder.Add("d", 512);
            var device = folder.Drive("d");
            var standby = folder.Own(new StandbyImmediate(device));

            standby.execute();

            Assert.True(standby.Pass);
            Assert.Contains("power=standby", folder.Read("d.drive"));
            // A later access, here a read scan on the same device, sets the drive back to active.
            folder.Own(new ReadScan(device, false)).execute();
            Assert.Contains("power=active", folder.Read("d.drive"));
        }

        [Fact]
        public void BackgroundProcessingFollowsTheDrive()
        {
            using var folder = new DriveFolder();
            folder.Add("d", 8192);
            var device = folder.Drive("d");
            var background = folder.Own(new BackgroundProcessingStatus(device, false));
            var scan = folder.Own(new ReadScan(device, false));
            IStatus during = null;
            // The ??= operator keeps only the first sample, taken once the scan has made some
            // progress.
            scan.PropertyChanged += (s, e) => { if (e.PropertyName == "Progress" && scan.Progress > 0) during ??= background.Status; };

            scan.execute();

            Assert.True(Same(FeatureStatusCodes.BackgroundProcessRunning, during));
            // Background processing is seen running during the scan and not running once it ends.
            Assert.True(Same(FeatureStatusCodes.BackgroundProcessNotRunning, background.Status));
        }

        [Fact]
        public void StatusCodesHaveCategoryCodeAndMessage()
        {
            var canceled = FeatureStatusCodes.Canceled;

            Assert.Equal("Feature: Canceled", canceled.Message);
            // Codes with the same name in different classes carry different categories.
            Assert.NotEqual(FeatureStatusCodes.HasPartition.Category, TDKStatusCodes.HasPartition.Category);
            using var fresh = new global::ManagedTDK.Status();
            // A new Status starts as NoErrors; it is disposable, hence the using.
            Assert.True(Same(TDKStatusCodes.NoErrors, fresh));
            var all = new[] { typeof(FeatureStatusCodes), typeof(TDKStatusCodes), typeof(DriverStatusCodes), typeof(SSDStatusCodes), typeof(OSStatusCodes) }
                .SelectMany(t => t.GetFields()).Select(f => (IStatus)f.GetValue(null)).ToList();
            // Every public field of the five classes is read. Their (Category, Code) pairs must
            // give 362 distinct values, spread over five distinct categories.
            Assert.Equal(362, all.Select(s => (s.Category, s.Code)).Distinct().Count());
            Assert.Equal(5, all.Select(s => s.Category).Distinct().Count());
        }
    }
}
