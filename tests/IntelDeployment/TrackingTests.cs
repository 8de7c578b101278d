/*
 * Checks that tracking entries read from the registry link each product to its drivers, honour a
 * version filter, are all written to the log, and that key paths are built from upgrade codes.
 * Each registry test first calls Seed, which writes one product and one driver per scheme under
 * fresh GUIDs. It then passes what it reads through Mine, so only that call's entries are checked,
 * in TrackingVersion order. The static constructor runs before any test and fixes which registry
 * store the process uses.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Intel.Deployment.Framework;
using Microsoft.Win32;
using Xunit;

namespace QuaveLin.Tests.IntelDeployment
{
    /// <summary>
    /// xUnit runs the tests of one collection one at a time, so these never overlap other tests in
    /// the TestLog collection.
    /// </summary>
    [Collection(TestLog.Name)]
    public class TrackingTests
    {
        static TrackingTests()
        {
            // Mono reads MONO_REGISTRY_PATH once, at the process's first registry access. It is set
            // for that access only, so child processes started by other tests keep their own. The
            // entries are seeded under fresh GUIDs, so the tests hold in whatever store is open.
            var previous = Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH");
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "intel-registry-" + Guid.NewGuid().ToString("N")));
            // Opening and closing a key is the process's first registry access, so the store is
            // chosen here while the variable names the temp folder; the null check covers a store
            // with no Software key yet.
            Registry.LocalMachine.OpenSubKey("Software")?.Close();
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", previous);
        }

        [Fact]
        public void ProductEntriesOfAllSchemesAreLinkedToTheirDriversAndMergedAcrossViews()
        {
            var upgradeCodes = Seed();

            var entries = Mine(Tracking.GetProductTrackingEntries(), upgradeCodes);

            // Mine sorts by TrackingVersion, so indexes 0, 1 and 2 hold the IIF, SDF and
            // SecureDeployment v1.1 entries, in the same order as Seed's upgrade codes.
            Assert.Equal(new List<TrackingVersion> { TrackingVersion.IIF_v4_0, TrackingVersion.SecureDeployment_v1_0, TrackingVersion.SecureDeployment_v1_1 }, entries.Select(entry => entry.TrackingVersion).ToList());
            // Each entry must have exactly one driver whose only product is that same entry
            // object, so the link runs both ways.
            Assert.All(entries, entry => Assert.Same(entry, Assert.Single(Assert.Single(entry.TrackedDrivers).TrackedProducts)));
            Assert.Equal(@"C:\SD\app.exe", entries[2].LaunchApplications["App"]);
            // The IIF driver's key is the Drivers subkey under the product code key, with both
            // GUIDs in braced form; case is ignored.
            Assert.Equal($@"HKLM\Software\Intel\IIF\Products\{entries[0].UpgradeCode:B}\{entries[0].ProductCode:B}\Drivers", entries[0].TrackedDrivers[0].TrackingKey.FullKeyPath, ignoreCase: true);
            var productCodes = entries.Select(entry => entry.ProductCode).ToList();
            // Exactly three driver entries name a seeded product code, one per scheme, so no
            // driver is listed twice.
            Assert.Equal(3, Tracking.GetDriverTrackingEntries().Count(driver => driver.ProductCodes.Intersect(productCodes).Any()));
        }

        [Fact]
        public void Version2ReadsOnlyTheSchemeWithLaunchApplications()
        {
            var upgradeCodes = Seed();

            // Version2 is expected to read only the SecureDeployment v1.1 scheme, the one Seed
            // gives a LaunchApplications key, so the single entry left has the third upgrade code.
            var entry = Assert.Single(Mine(Tracking.GetProductTrackingEntries(TrackingVersion.Version2), upgradeCodes));

            Assert.Equal(upgradeCodes[2], entry.UpgradeCode);
        }

        [Fact]
        public async Task OutputAllEntriesToLogWritesEveryEntry()
        {
            var upgradeCodes = Seed();

            var log = await TestLog.Capture(() => { Tracking.OutputAllEntriesToLog(); return Task.CompletedTask; });

            // The captured log is a collection of lines, so each upgrade code must appear as a
            // whole line: the padded label followed by the GUID in its default hyphenated form.
            Assert.All(upgradeCodes, upgradeCode => Assert.Contains("UpgradeCode:           " + upgradeCode, log));
            Assert.DoesNotContain(log, line => line.StartsWith("Error:"));
        }

        [Fact]
        public void KeyPathsNameTheUpgradeCodeInRegistryForm()
        {
            Assert.Equal(@"Software\Intel\SecureDeployment\Products\{D4A62EA1-917D-4EC6-A723-1133D7DB38C0}\LaunchApplications", Tracking.GetLaunchApplicationsKeyPath("d4a62ea1-917d-4ec6-a723-1133d7db38c0"));
        }

        [Theory]
        [InlineData("products", "not a guid", typeof(FormatException))]
        [InlineData("products", "00000000-0000-0000-0000-000000000000", typeof(ArgumentException))]
        [InlineData("drivers", " ", typeof(ArgumentException))]
        public void KeyPathsRejectBadNames(string kind, string name, Type exceptionType)
        {
            Func<string, string> keyPath = kind == "products" ? Tracking.GetProductsKeyPath : Tracking.GetDriversKeyPath;

            Assert.Throws(exceptionType, () => keyPath(name));
        }

        /// <summary>
        /// Seeds one product with one driver in each scheme: IIF v4.0, SDF v1.0, SecureDeployment
        /// v1.1, and returns their upgrade codes in that order.
        /// </summary>
        private static Guid[] Seed()
        {
            var upgradeCodes = new[] { Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid() };
            var productCodes = new[] { Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid() };

            // The IIF scheme keeps its launch path as a value on the product key and its drivers
            // as values under the product code's Drivers subkey.
            using (var product = Product($@"Software\Intel\IIF\Products\{upgradeCodes[0]:B}", productCodes[0]))
            using (var drivers = product.CreateSubKey($@"{productCodes[0]:B}\Drivers"))
            {
                product.SetValue("LaunchApplication", @"C:\IIF\app.exe");
                drivers.SetValue(Guid.NewGuid().ToString("B"), @"C:\Drivers\iif.inf");
            }

            // The SDF product key is closed at once; its driver lives in a separate Drivers key
            // that names the product code.
            Product($@"Software\Intel\SDF\Products\{upgradeCodes[1]:B}", productCodes[1]).Close();
            Driver(@"Software\Intel\SDF\Drivers", productCodes[1]);

            using (var product = Product($@"Software\Intel\SecureDeployment\Products\{upgradeCodes[2]:B}", productCodes[2]))
            using (var launchApplications = product.CreateSubKey("LaunchApplications"))
            {
                launchApplications.SetValue("App", @"C:\SD\app.exe");
            }
            Driver(@"Software\Intel\SecureDeployment\Drivers", productCodes[2]);

            return upgradeCodes;
        }

        /// <summary>
        /// Returns the key still open, so the caller must close or dispose it.
        /// </summary>
        private static RegistryKey Product(string keyPath, Guid productCode)
        {
            var key = Registry.LocalMachine.CreateSubKey(keyPath);
            key.SetValue("ProductCode", productCode.ToString("B"));
            key.SetValue("PackageCode", Guid.NewGuid().ToString("B"));
            key.SetValue("InstallFolder", @"C:\Program Files\Product");
            return key;
        }

        private static void Driver(string driversKeyPath, Guid productCode)
        {
            // The driver key name joins a braced GUID and an unbraced one with an underscore;
            // Products is a string array holding the braced product code.
            using (var key = Registry.LocalMachine.CreateSubKey($@"{driversKeyPath}\{Guid.NewGuid():B}_{Guid.NewGuid():N}"))
            {
                key.SetValue("DriverStoreLocation", @"C:\Drivers\sd.inf");
                key.SetValue("Products", new[] { productCode.ToString("B") });
            }
        }

        /// <summary>
        /// Other tests may leave entries in the same store, so only this Seed's upgrade codes are
        /// kept, sorted by TrackingVersion so tests can index them.
        /// </summary>
        private static List<ProductTrackingEntry> Mine(IEnumerable<ProductTrackingEntry> entries, Guid[] upgradeCodes)
        {
            return entries.Where(entry => upgradeCodes.Contains(entry.UpgradeCode)).OrderBy(entry => entry.TrackingVersion).ToList();
        }
    }
}
