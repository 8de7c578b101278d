/*
 * Tests ManagedTDK features on edge cases: a bad block that only a full read scan reaches,
 * cancelling a diagnostic scan part-way through its read half, an LED colour that is refused, and
 * scans of empty or missing drive folders. Each test writes its drive files into its own
 * DriveFolder.
 */
using System;
using System.IO;
using System.Linq;
using Interfaces;
using ManagedTDK;
using Xunit;

namespace QuaveLin.Tests.ManagedTDK
{
    [Collection("Drives")]
    public class EdgeCaseTests
    {
        static bool Same(IStatus a, IStatus b) => a.Category == b.Category && a.Code == b.Code;

        /// <summary>
        /// Looks a status up by field name, first on FeatureStatusCodes and then on TDKStatusCodes,
        /// so the inline data can name a code as a string.
        /// </summary>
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
            // Fail is expected to be true exactly when the status is not NoErrors.
            Assert.Equal(expected != "NoErrors", scan.Fail);
        }

        [Fact]
        public void CancelledReadScanStopsTheDiagnosticScan()
        {
            using var folder = new DriveFolder();
            folder.Add("d", 8192, DriveFolder.Partition("C", 0, 1024));
            var scan = folder.Own(new DiagnosticScan(folder.Drive("d"), false));
            // The handler cancels from inside execute once the read half reaches 50 percent.
            scan.PropertyChanged += (s, e) => { if (e.PropertyName == "ReadScanProgress" && scan.ReadScanProgress >= 50) scan.cancel(); };

            scan.execute();

            Assert.True(Same(FeatureStatusCodes.Canceled, scan.Status));
            Assert.True(scan.ReadScanIsCanceled && !scan.DataIntegrityScanIsComplete);
            // Overall progress counts the read scan as its first half: a read stopped at 50 leaves
            // Progress at 25.
            Assert.Equal(scan.ReadScanProgress / 2, scan.Progress);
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
            // Drive n has no led line, so the feature cannot be enabled and reports an empty
            // colour.
            Assert.False(none.CanEnable);
            Assert.Equal("", none.Color);
        }

        [Fact]
        public void ScanWithoutDrivesOrVolumeListsWhatIsThere()
        {
            using var folder = new DriveFolder();
            Assert.Empty(folder.Scan());
            folder.Add("m", 512, "member.of=missing");
            // A folder that does not exist also scans to no devices.
            Environment.SetEnvironmentVariable("TOOLKIT_DRIVES", Path.Combine(folder.Path, "none"));
            Assert.Empty(folder.Scan());
            Environment.SetEnvironmentVariable("TOOLKIT_DRIVES", folder.Path);

            // Drive m names a volume that is absent, yet it is listed as a device of its own,
            // marked as a RAID member with no members.
            var orphan = folder.Scan().Single();

            Assert.True(orphan.RAIDMember);
            Assert.Empty(orphan.Members);
        }
    }
}
