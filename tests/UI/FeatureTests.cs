using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using QuaveLin.UI;
using QuaveLin.UI.Devices;
using QuaveLin.UI.DiagnosticScans;
using QuaveLin.UI.Features;
using QuaveLin.UI.FirmwareUpdates;
using QuaveLin.UI.Identifies;
using QuaveLin.UI.LEDColors;
using QuaveLin.UI.PerformanceBoosters;
using QuaveLin.UI.SecureErases;
using QuaveLin.UI.Smarts;
using QuaveLin.UI.Summaries;
using Microsoft.Extensions.Logging;
using Xunit;

namespace QuaveLin.Tests.UI
{
    /// <summary>
    /// The program's features, through its own classes as its container joins them, over drive files.
    /// </summary>
    [Collection(Harness.DrivesVariable)]
    public class FeatureTests
    {
        /// <summary>
        /// Default drive for With: the firmware.file entry names the nv.fw file that With writes,
        /// which offers version 001B while the drive reports 001A.
        /// </summary>
        static readonly string[] Nvme =
        {
            "model=INTEL SIM NVME 1TB", "serial=NV1", "firmware=001A", "intel=true", "nvme=true", "led=Blue",
            "smart.temperature=35", "smart.percent_used=3", "smart.available_spare=90", "firmware.file=nv.fw"
        };

        /// <summary>
        /// Returns an already scanned harness holding one 64 KiB drive named "nv", with 64 * 1024 =
        /// 65536 bytes of data; the caller disposes it.
        /// </summary>
        static async Task<Harness> With(params string[] lines)
        {
            var h = new Harness();
            // A call with no arguments passes an empty params array, which falls back to Nvme.
            h.Drive("nv", 64 * 1024, lines.Length > 0 ? lines : Nvme);
            // The firmware file is written even when the given lines do not refer to it.
            File.WriteAllText(Path.Combine(h.Folder, "nv.fw"), "version=001B\nmodel=INTEL SIM NVME 1TB\n");
            await h.Scan();
            return h;
        }

        /// <summary>
        /// The first drive's view model, as a feature page shows it once loaded.
        /// </summary>
        static async Task<VM> Page<C, F, VM>(Harness h) where C : FeatureViewModelContainer<F, VM> where F : IFeature where VM : IFeatureViewModel<F, VM>
        {
            var container = h.Resolve<C>();
            // Selected is only meaningful after LoadCommand has run.
            await container.LoadCommand.ExecuteAsync();
            return container.Selected;
        }

        /// <summary>
        /// Reads the drive description back so a test can see what a feature wrote into it, such as
        /// led= or cache.dirty=.
        /// </summary>
        static string DriveFile(Harness h) => File.ReadAllText(Path.Combine(h.Folder, "nv.drive"));

        [Fact]
        public async Task ScanListsDrivesWithFeaturesMembersAndPartitions()
        {
            using var h = new Harness();
            // A RAID volume; the assertions below expect its partition to have letter F and a used
            // space of 4096.
            h.Drive("a", 4096, "model=Volume_0", "serial=VOL", "raid=true", "intelraid=true", "partition=F;NTFS;8192;4096;0;4096");
            // Drives b and c declare membership of VOL, so they are expected under the volume
            // rather than at the top level.
            h.Drive("b", 4096, "model=OTHER", "serial=M1", "member.of=VOL");
            h.Drive("c", 4096, "model=INTEL", "serial=M2", "intel=true", "member.of=VOL");
            h.Drive("d", 4096, "model=OTHER SATA", "serial=SA1");
            var devices = await h.Scan();

            // Only the volume and the standalone SATA drive remain as top-level devices, in that
            // order.
            Assert.Equal(new[] { "VOL", "SA1" }, devices.Select(d => d.SerialNumber));
            Assert.Same(devices[0], devices.Selected);
            Assert.False(devices.IsScanning);
            var volume = (Device)devices[0];
            Assert.True(volume.Intel && volume.IsVolume && volume.HasSubDevices);
            // Intel members are listed first.
            Assert.Equal(new[] { "M2", "M1" }, volume.Members.Select(m => m.SerialNumber));
            Assert.True(volume.Members.All(m => m.IsRAIDMember));
            Assert.Equal("F:\\", volume.Partitions.Single().Letter);
            Assert.Equal(4096, ((Partition)volume.Partitions.Single()).UsedSpace);
            // Even a plain non-Intel drive carries all seven features; whether each one is usable
            // is decided by the menu state.
            Assert.Equal(new[] { typeof(Summary), typeof(FirmwareUpdate), typeof(DiagnosticScan), typeof(SecureErase), typeof(PerformanceBooster), typeof(Identify), typeof(Smart) },
                devices[1].Features.Select(f => f.GetType()));
        }

        /// <summary>
        /// Covers the empty case, a folder with no drive files.
        /// </summary>
        [Fact]
        public async Task ScanWithoutDrivesSelectsNothingAndEnds()
        {
            using var h = new Harness();
            var devices = await h.Scan();
            Assert.Empty(devices);
            Assert.Null(devices.Selected);
            Assert.False(devices.IsScanning);
        }

        /// <summary>
        /// The first row is a non-Intel drive, the second an Intel drive without smi, and the third
        /// an Intel drive with smi, which is the only one that shows the booster.
        /// </summary>
        [Theory]
        [InlineData("intel=false", "smi=false", "Disabled", "Hidden")]
        [InlineData("intel=true", "smi=false", "Enabled", "Hidden")]
        [InlineData("intel=true", "smi=true", "Enabled", "Enabled")]
        public async Task MenuStatesFollowTheDrives(string intel, string smi, string intelOnly, string booster)
        {
            using var h = await With("model=X", "serial=X1", intel, smi);
            // Builds one menu item for each feature supported by each category, then lets every
            // item compute its state from the scanned devices.
            var items = IMASFeatures.Categories.SelectMany(c => c.SupportedFeatures).Select(f => new FeatureMenuItem(f)).ToList();
            items.ForEach(i => i.UpdateFeatureState(h.Resolve<IDeviceList>()));
            // Single throws if a feature type appears in no category or in more than one.
            FeatureState State(Type t) => items.Single(i => i.FeatureType == t).State;
            Assert.Equal(FeatureState.Enabled, State(typeof(Summary)));
            Assert.Equal(intelOnly, State(typeof(FirmwareUpdate)).ToString());
            Assert.Equal(intelOnly, State(typeof(SecureErase)).ToString());
            Assert.Equal(booster, State(typeof(PerformanceBooster)).ToString());
        }

        [Fact]
        public async Task SummaryShowsHealthLifeTemperatureAndChangesTheLed()
        {
            using var h = await With();
            var vm = await Page<SummaryContainerViewModel, ISummary, SummaryViewModel>(h);
            // Health is -1 before the page has read the drive's SMART values.
            Assert.Equal(-1, vm.Feature.Health);

            await vm.LoadCommand.ExecuteAsync();
            // Polls every 20 ms for up to 20 seconds until loading has produced a temperature.
            await Harness.Until(() => vm.Temperature != null);
            vm.UnloadCommand.Execute(null);
            // The expected pair matches available_spare=90 and 100 minus percent_used=3.
            Assert.Equal((90, 97), (vm.Feature.Health, vm.Feature.Life));
            Assert.Equal("35", vm.Temperature);

            // The initial colour comes from led=Blue.
            Assert.Equal(SupportedColors.Blue, vm.SelectedColor);
            vm.SelectedColor = SupportedColors.Red;
            // Choosing another colour marks the page as changed until the change is applied.
            Assert.True(vm.IsColorChanged);
            await vm.ChangeColorCommand.ExecuteAsync();
            Assert.False(vm.IsColorChanged);
            Assert.Contains("led=Red", DriveFile(h));
        }

        [Fact]
        public async Task FirmwareUpdateRunsOnlyWhenThePromptIsAccepted()
        {
            using var h = await With();
            var vm = await Page<FirmwareUpdateContainerViewModel, IFirmwareUpdate, FirmwareUpdateViewModel>(h);
            Assert.False(vm.FirmwareNoUpdate);

            // Result is still null, so the prompt declines: it is shown once and the firmware
            // stays 001A.
            await vm.RunCommand.ExecuteAsync();
            Assert.Equal((1, false, "001A"), (h.Prompt.Shown, vm.Feature.HasRun, vm.Firmware));

            h.Prompt.Result = true;
            await vm.RunCommand.ExecuteAsync();
            Assert.True(vm.Feature.Pass);
            // The new version comes from nv.fw, after which no further update is offered.
            Assert.Equal("001B", vm.Firmware);
            Assert.True(vm.FirmwareNoUpdate);
        }

        [Fact]
        public async Task DiagnosticScanRunsAndCancelStopsTheRemainingScans()
        {
            using var h = await With();
            var vm = await Page<DiagnosticScanContainerViewModel, IDiagnosticScan, DiagnosticScanViewModel>(h);
            vm.IsFullScan = true;
            await vm.RunCommand.ExecuteAsync();
            Assert.True(vm.Feature.Pass && vm.Feature.HasRun);
            // A completed full scan ends at a progress of 100.
            Assert.Equal(100, vm.Feature.Progress);

            // A second scan after the first: cancelling the first must keep the second from running.
            var device = h.Resolve<IDeviceList>()[0];
            // Built by hand over the same device and event aggregator, so the second scan runs
            // under the same feature.
            var second = new ReadScan(device, device.LegacyDevice, h.Resolve<Prism.Events.IEventAggregator>(), new LoggerFactory().CreateLogger<ReadScan>());
            vm.Feature.Scans.Add(second);
            // Cancels as soon as the first scan reports any progress, so cancellation happens in
            // the middle of its run.
            vm.Feature.Scans[0].PropertyChanged += (s, e) => { if (e.PropertyName == "Progress" && vm.Feature.Scans[0].Progress > 0) vm.CancelCommand.Execute(null); };
            await vm.RunCommand.ExecuteAsync();
            Assert.True(vm.Feature.Scans[0].Status.Equals(FeatureStatusCodes.Canceled));
            Assert.False(second.HasRun);
            Assert.False(vm.Feature.IsRunning);
        }

        [Fact]
        public async Task SecureEraseAndPerformanceBoosterRunBehindTheirPrompts()
        {
            // smi=true makes the booster available, and cache.dirty gives it cached data to act
            // on.
            using var h = await With("model=INTEL SMI", "serial=SM1", "intel=true", "smi=true", "cache.dirty=4096");
            var erase = await Page<SecureEraseContainerViewModel, ISecureErase, SecureEraseViewModel>(h);
            var booster = await Page<PerformanceBoosterContainerViewModel, IPerformanceBooster, PerformanceBoosterViewModel>(h);

            await erase.RunCommand.ExecuteAsync();
            await booster.RunCommand.ExecuteAsync();
            // Both prompts are declined, one for each feature.
            Assert.Equal(2, h.Prompt.Shown);
            Assert.False(erase.Feature.HasRun || booster.Feature.HasRun);

            h.Prompt.Result = true;
            await erase.RunCommand.ExecuteAsync();
            await booster.RunCommand.ExecuteAsync();
            Assert.True(erase.Feature.Pass && booster.Feature.Pass);
            // Drive filled nv.bin with 0x5A, so all-zero bytes show that the erase wrote over
            // every byte.
            Assert.All(File.ReadAllBytes(Path.Combine(h.Folder, "nv.bin")), b => Assert.Equal(0, b));
            // The booster records an empty cache in the drive file.
            Assert.Contains("cache.dirty=0", DriveFile(h));
        }

        [Fact]
        public async Task IdentifyShowsTheDriveFields()
        {
            using var h = await With();
            var vm = await Page<IdentifyContainerViewModel, IIdentify, IdentifyViewModel>(h);
            await vm.RefreshCommand.ExecuteAsync();
            Assert.Equal(0, h.Prompt.Shown);
            // Values are trimmed before comparing, and a null value stays null through the ?.
            // operator.
            var values = vm.Items.Select(i => i.Value?.Trim()).ToList();
            Assert.Contains("NV1", values);
            Assert.Contains("INTEL SIM NVME 1TB", values);
        }

        [Fact]
        public async Task SmartListsAttributesAndExportsThroughTheTool()
        {
            using var h = await With();
            var vm = await Page<SmartContainerViewModel, ISmart, SmartViewModel>(h);
            await vm.RefreshCommand.ExecuteAsync();
            var temperature = vm.Feature.Attributes.Single(a => a.Description == "Temperature");
            // The raw text is built from smart.temperature=35.
            Assert.Equal("35 Degree C", temperature.Raw);
            Assert.True(temperature.IsPass);

            h.Dialog.Path = Path.Combine(h.Folder, "smart.csv");
            await vm.ExportCommand.ExecuteAsync(Format.csv);
            Assert.Equal(0, h.Prompt.Shown);
            // The CSV row holds the drive's serial followed by a comma.
            Assert.Contains("NV1,", File.ReadAllText(h.Dialog.Path));

            // The tool cannot write into a missing folder: the export fails and the prompt tells so.
            h.Dialog.Path = Path.Combine(h.Folder, "missing", "smart.json");
            await vm.ExportCommand.ExecuteAsync(Format.json);
            Assert.Equal(1, h.Prompt.Shown);
        }

        [Fact]
        public async Task OnlyOneRunPerDeviceAtATime()
        {
            using var h = await With();
            var device = h.Resolve<IDeviceList>()[0];
            var smart = device.Features.OfType<ISmart>().Single();
            var summary = device.Features.OfType<ISummary>().Single();
            var scan = device.Features.OfType<IDiagnosticScan>().Single();
            // Both features are usable while the drive is idle.
            Assert.True(smart.CanEnable && summary.CanEnable);
            bool? smartCouldRun = null, summaryCouldRun = null;
            // Records both states once, at the first progress report of the scan; the null check
            // stops later reports from overwriting them.
            scan.Scans[0].PropertyChanged += (s, e) => { if (e.PropertyName == "Progress" && smartCouldRun == null) (smartCouldRun, summaryCouldRun) = (smart.CanEnable, summary.CanEnable); };
            await scan.Run();
            Assert.False(smartCouldRun);
            Assert.False(summaryCouldRun);
            // Once the scan has finished, both features become usable again.
            Assert.True(smart.CanEnable && summary.CanEnable);
        }

        [Fact]
        public void CelsiusSettingIsSaved()
        {
            // An AppSettings built without its constructor, with only the logger and the setting
            // key filled in.
            var settings = Harness.NewAppSettings();
            // The generated Properties.Settings.Default, reached by reflection, is the persisted
            // store behind the settings object.
            var stored = typeof(SummaryViewModel).Assembly.GetType("QuaveLin.UI.Properties.Settings").GetProperty("Default").GetValue(null) as System.Configuration.ApplicationSettingsBase;
            var changed = 0;
            settings.PropertyChanged += (s, e) => changed++;
            try
            {
                settings.Celsius = false;
                // Reload rereads the persisted value, so the assertion below proves that the value
                // was saved and not only held in memory.
                stored.Reload();
                Assert.False((bool)stored["Celsius"]);
                // A single set raises exactly one PropertyChanged.
                Assert.Equal(1, changed);
            }
            finally
            {
                // Restores true so that the saved value does not carry over to later runs.
                settings.Celsius = true;
            }
        }
    }
}
