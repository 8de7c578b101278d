/*
 * Checks equality and hashing of driver and product tracking entries. The tests cover which fields
 * take part and which differences are ignored, such as registry view and letter case. They check
 * that equal entries hash alike and that comparing entries with no version set throws. Driver
 * builds a SecureDeployment_v1_0 entry with one fixed product code from a view, key and location,
 * so each case changes only what it tests.
 */
using System;
using System.Collections.Generic;
using Intel.Deployment.Framework;
using Microsoft.Deployment.WindowsInstaller;
using Microsoft.Win32;
using Xunit;

namespace QuaveLin.Tests.IntelDeployment
{
    public class TrackingEntryTests
    {
        [Theory]
        [InlineData(RegistryView.Registry64, @"Software\Intel\SDF\Drivers\A", @"C:\Drivers\a.inf", true)]
        [InlineData(RegistryView.Registry32, @"software\intel\sdf\drivers\a", @"c:\drivers\A.INF", true)]
        [InlineData(RegistryView.Registry32, @"Software\Intel\SDF\Drivers\A", @"C:\Drivers\b.inf", false)]
        [InlineData(RegistryView.Registry32, @"Software\Intel\SDF\Drivers\B", @"C:\Drivers\a.inf", false)]
        public void DriverEntriesCompareKeyAndLocationIgnoringViewAndCase(RegistryView view, string key, string location, bool equal)
        {
            // The base entry for every row. Rows one and two differ only in view or letter case
            // and must be equal, while rows three and four change the location or the key and must
            // not.
            var first = Driver(RegistryView.Registry32, @"Software\Intel\SDF\Drivers\A", @"C:\Drivers\a.inf");
            var second = Driver(view, key, location);

            Assert.Equal(equal, first == second);
            // For unequal rows the hashes are expected to differ as well.
            Assert.Equal(equal, first.GetHashCode() == second.GetHashCode());
        }

        [Fact]
        public void EqualDriverEntriesHashAlikeAndUnequalOnesAreUnequalBothWays()
        {
            Guid a = Guid.NewGuid(), b = Guid.NewGuid();
            var secure = Driver(RegistryView.Registry32, @"Software\Intel\SDF\Drivers\A", @"C:\Drivers\a.inf");
            var otherComponent = Driver(RegistryView.Registry32, @"Software\Intel\SDF\Drivers\A", @"C:\Drivers\a.inf");
            // A different ComponentGuid alone must not make the entries unequal, and the IIF pair
            // below differs only in PublishedLocation, which must be ignored too.
            otherComponent.ComponentGuid = Guid.NewGuid();
            var iif = Driver(RegistryView.Registry32, @"\Software\Intel\IIF\Drivers\A", @"C:\Drivers\a.inf");
            // Both the entry and its key are set to IIF_v4_0.
            iif.TrackingVersion = iif.TrackingKey.TrackingVersion = TrackingVersion.IIF_v4_0;
            var otherPublished = Driver(RegistryView.Registry32, @"\Software\Intel\IIF\Drivers\A", @"C:\Drivers\a.inf");
            otherPublished.TrackingVersion = otherPublished.TrackingKey.TrackingVersion = TrackingVersion.IIF_v4_0;
            otherPublished.PublishedLocation = @"C:\Windows\a.inf";
            // Each pair must compare equal and share a hash, and the tuple checks both in one
            // assertion.
            Assert.All(new[] { (secure, otherComponent), (iif, otherPublished) }, pair => Assert.Equal((true, pair.Item1.GetHashCode()), (pair.Item1 == pair.Item2, pair.Item2.GetHashCode())));

            // The lists {a, a} and {a, b} share a but still differ, and both directions must say
            // unequal, which a check for membership from one side only would miss.
            secure.ProductCodes = new List<Guid> { a, a };
            otherComponent.ProductCodes = new List<Guid> { a, b };
            Assert.Equal((false, false), (secure == otherComponent, otherComponent == secure));
            // The driver lists {secure, secure} and {secure, otherComponent} repeat that case one
            // level up, now that otherComponent differs through its product codes.
            var product = new ProductTrackingEntry { TrackingVersion = TrackingVersion.SecureDeployment_v1_0, TrackedDrivers = { secure, secure } };
            var otherProduct = new ProductTrackingEntry { TrackingVersion = TrackingVersion.SecureDeployment_v1_0, TrackedDrivers = { secure, otherComponent } };
            Assert.Equal((false, false), (product == otherProduct, otherProduct == product));
        }

        [Fact]
        public void ComparingEntriesOfUnknownVersionThrows()
        {
            // Entries whose TrackingVersion is left unset must make == throw rather than return a
            // result.
            Assert.Throws<ArgumentException>(() => new DriverTrackingEntry() == new DriverTrackingEntry());
        }

        [Fact]
        public void ProductEntriesCompareLaunchApplicationsIgnoringCase()
        {
            // Launch application paths that differ only in letter case must compare equal and hash
            // alike under SecureDeployment_v1_1.
            var first = new ProductTrackingEntry { TrackingVersion = TrackingVersion.SecureDeployment_v1_1, LaunchApplications = { ["App"] = @"C:\App.exe" } };
            var second = new ProductTrackingEntry { TrackingVersion = TrackingVersion.SecureDeployment_v1_1, LaunchApplications = { ["App"] = @"c:\app.exe" } };

            Assert.True(first == second);
            Assert.Equal(first.GetHashCode(), second.GetHashCode());
        }

        private static DriverTrackingEntry Driver(RegistryView view, string key, string location)
        {
            return new DriverTrackingEntry
            {
                TrackingVersion = TrackingVersion.SecureDeployment_v1_0,
                DriverStoreLocation = location,
                ProductCodes = new List<Guid> { new Guid("D4A62EA1-917D-4EC6-A723-1133D7DB38C0") },
                TrackingKey = new TrackingEntryKey { TrackingVersion = TrackingVersion.SecureDeployment_v1_0, View = view, Root = RegistryRoot.LocalMachine, Key = key },
            };
        }
    }
}
