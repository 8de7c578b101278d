/*
 * Covers ordering and error paths in the UI layer. It checks which drives the feature pages list
 * and how they follow rescans, scans that overlap or fail, and features on drives that vanish or
 * cannot be read. It also checks Smart, summary and identify results for edge inputs. Each test
 * builds a Harness, writes .drive files with h.Drive, scans through the device list, and resolves
 * view models or features. Tests that load page view models run inside Harness.OnUIThread.
 */
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using QuaveLin.UI.Devices;
using QuaveLin.UI.DiagnosticScans;
using QuaveLin.UI.Identifies;
using QuaveLin.UI.PerformanceBoosters;
using QuaveLin.UI.SecureErases;
using QuaveLin.UI.Smarts;
using QuaveLin.UI.Summaries;
using Xunit;

namespace QuaveLin.Tests.UI
{
    /// <summary>
    /// Edge cases and error paths the features rest on. (Converters and status texts derive from
    /// WPF types, which Mono lacks, so they are not run here.)
    /// </summary>
    [Collection(Harness.DrivesVariable)]
    public class EdgeCaseTests
    {
        [Fact]
        public void FeaturePagesListIntelDrivesFirstSkipOthersWhereIntelOnlyAndFollowRescansWhileLoaded() => Harness.OnUIThread(async () =>
        {
            using var h = new Harness();
            h.Drive("a", 4096, "model=OTHER", "serial=O1");
            h.Drive("b", 4096, "model=INTEL", "serial=I1", "intel=true");
            var devices = await h.Scan();
            // The scan puts O1 first, so the Intel-first order checked below comes from the pages
            // themselves.
            Assert.Equal(new[] { "O1", "I1" }, devices.Select(d => d.SerialNumber));

            var smart = h.Resolve<SmartContainerViewModel>();
            var erase = h.Resolve<SecureEraseContainerViewModel>();
            await smart.LoadCommand.ExecuteAsync();
            await erase.LoadCommand.ExecuteAsync();
            Assert.Equal(new[] { "I1", "O1" }, smart.ViewModels.Select(v => v.Device.SerialNumber));
            // Smart lists every drive, Intel ones first; Secure Erase lists only Intel drives.
            Assert.Equal(new[] { "I1" }, erase.ViewModels.Select(v => v.Device.SerialNumber));

            // A rescan rebuilds a loaded page over the new devices; an unloaded page stays empty.
            erase.UnloadCommand.Execute(null);
            h.Drive("c", 4096, "model=INTEL 2", "serial=I2", "intel=true");
            await devices.Scan();
            // The rebuild follows the scan asynchronously, so the test polls until the third drive
            // shows.
            await Harness.Until(() => smart.ViewModels.Count == 3);
            // Every view model wraps a device from the new list, not one from before the rescan.
            Assert.All(smart.ViewModels, v => Assert.Contains(v.Device, devices));
            Assert.Empty(erase.ViewModels);
        });

        [Fact]
        public void ARescanWhileAPageIsLoadingLetsTheLoadEnd() => Harness.OnUIThread(async () =>
        {
            using var h = new Harness();
            h.Drive("a", 4096, "model=INTEL", "serial=I1", "intel=true");
            h.Drive("b", 4096, "model=OTHER", "serial=O1");
            var devices = await h.Scan();

            var smart = h.Resolve<SmartContainerViewModel>();
            // The load is started but not awaited, so the rescan runs while it is still in
            // progress; awaiting it afterwards checks that it ends.
            var load = smart.LoadCommand.ExecuteAsync();
            await devices.Scan();
            await load;
        });

        [Fact]
        public async Task AScanAskedForWhileScanningIsNotStartedAgain()
        {
            using var h = new Harness();
            h.Drive("a", 4096, "model=OTHER", "serial=O1");
            var devices = h.Resolve<IDeviceList>();
            // Two overlapping calls leave one device, so the second call does not scan again on
            // top of the first.
            await Task.WhenAll(devices.Scan(), devices.Scan());
            Assert.Single(devices);
        }

        [DllImport("libc")]
        static extern int symlink(string target, string link);

        [Fact]
        public async Task AScanWhoseDetectionFailsEndsAndCanScanAgain()
        {
            using var h = new Harness();
            h.Drive("a", 4096, "model=OTHER", "serial=O1");
            var gone = Path.Combine(h.Folder, "gone.drive");
            // gone.drive links to a file that does not exist, so reading it during detection
            // throws FileNotFoundException.
            Assert.Equal(0, symlink(Path.Combine(h.Folder, "missing"), gone));
            var devices = h.Resolve<IDeviceList>();
            await Assert.ThrowsAsync<FileNotFoundException>(devices.Scan);
            // The failed scan still clears IsScanning, so a later Scan can start.
            Assert.False(devices.IsScanning);

            File.Delete(gone);
            await devices.Scan();
            Assert.Single(devices);
        }

        [Fact]
        public async Task AFeatureThatFailsOnADriveThatIsGoneEndsItsRun()
        {
            using var h = new Harness();
            // h.Drive returns the file's path. The file is deleted after the scan, so both
            // features then run against a drive that is gone.
            var file = h.Drive("a", 4096, "model=INTEL SMI", "serial=S1", "intel=true", "smi=true", "power=standby");
            var device = (await h.Scan())[0];
            var scan = device.Features.OfType<IDiagnosticScan>().Single();
            var booster = device.Features.OfType<IPerformanceBooster>().Single();
            File.Delete(file);

            await Assert.ThrowsAsync<FileNotFoundException>(scan.Run);
            Assert.False(scan.IsRunning);
            await Assert.ThrowsAsync<FileNotFoundException>(booster.Run);
            // The failed run leaves the booster still able to be enabled.
            Assert.True(booster.CanEnable);
        }

        [Fact]
        public async Task DiagnosticScanOfADriveItCannotReadDoesNotRunAndCountsAsPassed()
        {
            using var h = new Harness();
            // This file is written directly with no data line, so the drive has no data to read.
            System.IO.File.WriteAllLines(System.IO.Path.Combine(h.Folder, "x.drive"), new[] { "model=NO DATA", "serial=X1", "intel=true" });
            var scan = (await h.Scan())[0].Features.OfType<IDiagnosticScan>().Single();
            Assert.False(scan.IsSupported);
            await scan.Run();
            Assert.False(scan.HasRun);
            // An unsupported scan does not run, yet it still counts as passed.
            Assert.True(scan.Pass);
        }

        [Theory]
        [InlineData("nvme=true", "40", true, true)]
        [InlineData("nvme=false", "40", false, true)]
        [InlineData("nvme=false", "90", false, false)]
        public async Task SmartAttributeHasAThresholdOnlyOnAtaAndFailsOnlyWhenMarked(string nvme, string temperature, bool noThreshold, bool pass)
        {
            using var h = new Harness();
            h.Drive("a", 4096, "model=M", "serial=S1", nvme, "smart.temperature=" + temperature);
            var smart = (await h.Scan())[0].Features.OfType<ISmart>().Single();
            await smart.Run();
            var attribute = smart.Attributes.Single(a => a.Description == "Temperature");
            // The threshold is null exactly for NVMe; on ATA, 90 degrees fails the attribute and
            // 40 passes it.
            Assert.Equal(noThreshold, attribute.Threshold == null);
            Assert.Equal(pass, attribute.IsPass);
        }

        [Theory]
        [InlineData("driver.provider=Intel", "Intel")]
        [InlineData("driver.provider= ", "Maker")]
        public async Task SummaryNamesTheDriverMakerWhenNoProviderIsGiven(string provider, string shown)
        {
            using var h = new Harness();
            h.Drive("a", 4096, "model=M", "serial=S1", "driver.manufacturer=Maker", provider);
            await h.Scan();
            var summaries = h.Resolve<SummaryContainerViewModel>();
            await summaries.LoadCommand.ExecuteAsync();
            // A provider given as a single space falls back to the manufacturer.
            Assert.Equal(shown, summaries.Selected.DriverProvider);
        }

        [Fact]
        public async Task SummaryReadsNoTemperatureFromADriveOfAnotherMaker()
        {
            using var h = new Harness();
            h.Drive("a", 4096, "model=M", "serial=S1", "smart.temperature=40", "smart.percent_used=40");
            await h.Scan();
            var summaries = h.Resolve<SummaryContainerViewModel>();
            await summaries.LoadCommand.ExecuteAsync();
            await summaries.Selected.LoadCommand.ExecuteAsync();
            // Gives the selected summary's asynchronous loading time to finish before its values
            // are read.
            await Task.Delay(300);
            Assert.Null(summaries.Selected.Temperature);
            // With no intel line the temperature stays null, yet Life is still read: 60, that is
            // 100 minus the 40 percent used.
            Assert.Equal(60, summaries.Selected.Feature.Life);
        }

        [Fact]
        public async Task IdentifyThatFailsShowsThePrompt()
        {
            using var h = new Harness();
            h.Drive("a", 4096, "model=Volume_0", "serial=V1", "raid=true", "intelraid=true");
            await h.Scan();
            var identify = h.Resolve<IdentifyContainerViewModel>();
            await identify.LoadCommand.ExecuteAsync();
            await identify.Selected.RefreshCommand.ExecuteAsync();
            Assert.True(identify.Selected.Feature.Fail);
            Assert.Empty(identify.Selected.Items);
            // Identify fails on the RAID volume, shows no items and shows the prompt once.
            Assert.Equal(1, h.Prompt.Shown);
        }
    }
}
