using System;
using System.IO;
using System.Linq;
using Interfaces;
using ManagedTDK;
using Xunit;

namespace QuaveLin.Tests.TDK
{
    [Collection("Drives")]
    public class RuleTests
    {
        static bool Same(IStatus a, IStatus b) => a.Category == b.Category && a.Code == b.Code;

        static IStatus Code(string name) => (IStatus)(typeof(FeatureStatusCodes).GetField(name) ?? typeof(TDKStatusCodes).GetField(name)).GetValue(null);

        [Theory]
        [InlineData(true, "NoErrors")]
        [InlineData(false, "LBAReadFailed")]
        public void FastReadScanSamplesPastABadBlockThatAFullScanFinds(bool fast, string expected)
        {
            using var folder = new DriveFolder();
            folder.Add("d", 8192, "bad=600");
            var scan = folder.Own(new ReadScan(folder.Drive("d"), false) { FastScan = fast });

            scan.execute();

            Assert.True(Same(Code(expected), scan.Status));
            Assert.Equal(expected != "NoErrors", scan.Fail);
        }

        [Theory]
        [InlineData("partition=C;NTFS;1;1;0;1024;12345", "DataIntegrityMismatch")]
        [InlineData("partition=C;NTFS;1;1;0;1024\nbad=1000", "DataIntegrityMismatch")]
        [InlineData("partition=C;NTFS;1;1;0;1024\nbad=1024", "NoErrors")]
        [InlineData("partition=C;NTFS;1;1;1024;4096", "InvalidPartition")]
        public void DataIntegrityScanChecksSumReadabilityAndBounds(string partition, string expected)
        {
            using var folder = new DriveFolder();
            folder.Add("d", 2048, partition.Split('\n'));
            var scan = folder.Own(new DataIntegrityScan((Device)folder.Drive("d").Members.Single(), false));

            scan.execute();

            Assert.True(Same(Code(expected), scan.Status), scan.Status.Message);
        }

        [Fact]
        public void CancelledReadScanStopsTheDiagnosticScan()
        {
            using var folder = new DriveFolder();
            folder.Add("d", 8192, DriveFolder.Partition("C", 0, 1024));
            var scan = folder.Own(new DiagnosticScan(folder.Drive("d"), false));
            scan.PropertyChanged += (s, e) => { if (e.PropertyName == "ReadScanProgress" && scan.ReadScanProgress >= 50) scan.cancel(); };

            scan.execute();

            Assert.True(Same(FeatureStatusCodes.Canceled, scan.Status));
            Assert.True(scan.ReadScanIsCanceled && !scan.DataIntegrityScanIsComplete);
            Assert.Equal(scan.ReadScanProgress / 2, scan.Progress);
        }

        [Theory]
        [InlineData("frozen=true", "SecurityFrozen")]
        [InlineData("partition=C;NTFS;1;1;0;512", "HasPartition")]
        public void SecureEraseRefusesFrozenOrPartitionedDrives(string line, string expected)
        {
            using var folder = new DriveFolder();
            folder.Add("d", 1024, line);
            var before = File.ReadAllBytes(folder.PathOf("d.bin"));
            var erase = folder.Own(new SecureErase(folder.Drive("d"), false));

            erase.execute();

            Assert.True(Same(Code(expected), erase.Status));
            Assert.NotEqual(TDKStatusCodes.HasPartition.Category, erase.Status.Category);
            Assert.True(erase.Fail);
            Assert.Equal(before, File.ReadAllBytes(folder.PathOf("d.bin")));
        }

        [Theory]
        [InlineData("intel=true", null, "FirmwareNoUpdate")]
        [InlineData("intel=true", "version=F1", "FirmwareNoUpdate")]
        [InlineData("intel=true", "version=F2\nmodel=OTHER", "FirmwareUnsupported")]
        [InlineData("intel=true", "model=MODEL d", "ErrorReadingFile")]
        [InlineData("intel=false", "version=F2", "NotIntel")]
        public void FirmwareUpdateOnlyInstallsNewFirmwareForTheModel(string intel, string firmwareFile, string expected)
        {
            using var folder = new DriveFolder();
            folder.Add("d", 512, intel, "firmware.file=d.fw");
            if (firmwareFile != null)
                File.WriteAllLines(folder.PathOf("d.fw"), firmwareFile.Split('\n'));
            var device = folder.Drive("d");
            var update = folder.Own(new FirmwareUpdate(device, false));
            Assert.True(Same(Code(expected), update.Status));

            update.execute();

            Assert.True(update.Fail);
            Assert.True(Same(Code(expected), update.Status));
            Assert.Equal("F1", device.Firmware);
        }

        [Theory]
        [InlineData("smart.temperature=71", "Temperature")]
        [InlineData("smart.media_errors=1", "Media Errors")]
        [InlineData("smart.available_spare=5", "Available Spare")]
        [InlineData("smart.percent_used=100", "Percentage Used")]
        [InlineData("smart.critical_warning=4", "Critical Warning")]
        public void SmartFailsTheAttributeBeyondItsLimit(string counter, string failing)
        {
            using var folder = new DriveFolder();
            folder.Add("d", 512, "nvme=true", counter);
            var smart = folder.Own(new Smart(folder.Drive("d"), false));
            Assert.True(Same(TDKStatusCodes.NotRun, smart.Status));

            smart.execute();

            Assert.Equal(new[] { failing }, smart.SmartInformationItems.Where(i => i.Clean == "Fail").Select(i => i.Description));
            Assert.True(smart.Fail);
        }

        [Fact]
        public void CriticalWarningShowsInTheBreakdownAndZeroesHealth()
        {
            using var folder = new DriveFolder();
            folder.Add("d", 512, "nvme=true", "smart.critical_warning=4");
            var smart = folder.Own(new Smart(folder.Drive("d"), false));
            var health = folder.Own(new HealthScan((IDevice)folder.Drive("d"), false));

            smart.execute();
            health.execute();

            var warning = smart.SmartInformationItems.Single(i => i.Description == "Critical Warning");
            Assert.Equal(new[] { "Reliability degraded" }, warning.Breakdowns.Where(b => b.Raw == "Yes").Select(b => b.Description));
            Assert.Equal(0, health.Health);
        }

        [Fact]
        public void UnknownLedColourIsRefusedAndTheDriveKeepsItsColour()
        {
            using var folder = new DriveFolder();
            folder.Add("d", 512, "led=Blue");
            folder.Add("n", 512);
            var led = folder.Own(new LEDColor(folder.Drive("d")));

            led.SetColor("Purple");
            led.execute();

            Assert.True(Same(TDKStatusCodes.InvalidArgs, led.Status) && led.Fail);
            Assert.Equal("Blue", led.Color);
            Assert.Contains("led=Blue", folder.Read("d.drive"));
            var none = folder.Own(new LEDColor(folder.Drive("n")));
            Assert.False(none.CanEnable);
            Assert.Equal("", none.Color);
        }

        [Fact]
        public void RaidVolumeOffersOnlyScans()
        {
            using var folder = new DriveFolder();
            folder.Add("v", 1024, "raid=true", "telemetry=true");
            var volume = folder.Drive("v");

            var features = new IFeature[]
            {
                new Smart(volume, false), new HealthScan(volume, false), new Identify(volume, false), new SecureErase(volume, false),
                new FirmwareUpdate(volume, false), new PerformanceBooster(volume, false), new StandbyImmediate(volume), new LEDColor(volume)
            };

            Assert.All(features, f => Assert.False(folder.Own(f).CanEnable));
            Assert.True(folder.Own(new ReadScan(volume, false)).CanEnable);
            Assert.True(Same(FeatureStatusCodes.TelemetryFailed, folder.Own(new BackgroundProcessingStatus(volume, false)).Status));
        }

        [Fact]
        public void PerformanceBoosterNeedsAnSmiDrive()
        {
            using var folder = new DriveFolder();
            folder.Add("d", 512, "intel=true", "cache.dirty=4096");
            var booster = folder.Own(new PerformanceBooster(folder.Drive("d"), false));

            booster.execute();

            Assert.True(Same(FeatureStatusCodes.NotSupported, booster.Status) && booster.Fail);
            Assert.Contains("cache.dirty=4096", folder.Read("d.drive"));
        }

        [Fact]
        public void ScanWithoutDrivesOrVolumeListsWhatIsThere()
        {
            using var folder = new DriveFolder();
            Assert.Empty(folder.Scan());
            folder.Add("m", 512, "member.of=missing");
            Environment.SetEnvironmentVariable("TOOLKIT_DRIVES", Path.Combine(folder.Path, "none"));
            Assert.Empty(folder.Scan());
            Environment.SetEnvironmentVariable("TOOLKIT_DRIVES", folder.Path);

            var orphan = folder.Scan().Single();

            Assert.True(orphan.RAIDMember);
            Assert.Empty(orphan.Members);
        }
    }
}
