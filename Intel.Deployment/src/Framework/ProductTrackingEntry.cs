using System;
using System.Collections.Generic;
using System.Linq;

namespace Intel.Deployment.Framework
{
    /// <summary>
    /// Two entries are equal only when their scalar members, their tracked drivers (ignoring order)
    /// and their launch applications all match.
    /// </summary>
    public class ProductTrackingEntry : IEquatable<ProductTrackingEntry>
    {
        /// <summary>
        /// A custom key for tracking this entry, some uid/guid unique to the setup.
        /// </summary>
        public TrackingEntryKey TrackingKey { get; set; }

        /// <summary>
        /// Provides a mapping to an MSI
        /// </summary>
        public Guid UpgradeCode { get; set; }

        /// <summary>
        /// Provides a mapping to an MSI
        /// </summary>
        public Guid ProductCode { get; set; }

        /// <summary>
        /// Provides a mapping to an MSI
        /// </summary>
        public Guid PackageCode { get; set; }

        /// <summary>
        /// The ARP DisplayName for the shared MSI Uninstall Key
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// The product version. This is typically discovered from the MSI install (if used).
        /// </summary>
        public string ProductVersion { get; set; }

        /// <summary>
        /// For custom EXE/MSI frameworks, you can have setup framework versions and custom setup versions.
        /// The reason for this is so that Bundles do not automatically downgrade a system
        /// from version 2.0 to 1.0 if he newer version is uninstalled.
        /// This setup framework version is the version of your custom framework.
        /// </summary>
        public string SetupFrameworkVersion { get; set; }

        /// <summary>
        /// The version of the package you are uninstalling.
        /// </summary>
        public string CustomSetupVersion { get; set; }

        /// <summary>
        /// If relevant, the location where the files were installed.
        /// </summary>
        public string InstallFolder { get; set; }

        /// <summary>
        /// The bundle's provider key
        /// </summary>
        public string BundleProviderKey { get; set; }

        /// <summary>
        /// The bundle's ARP entry full path.
        /// </summary>
        public string BundleArpPath { get; set; }

        /// <summary>
        /// The msi's ARP entry full path. Typically this is something along the lines of
        /// HKLM\Software\Microsoft\Windows\CurrentVersion\Uninstall\{D4A62EA1-917D-4EC6-A723-1133D7DB38C0}
        /// </summary>
        public string MsiArpPath { get; set; }

        public TrackingVersion TrackingVersion { get; set; } = TrackingVersion.Unknown;

        /// <summary>
        /// Each driver is compared with DriverTrackingEntry equality, which throws for an Unknown
        /// tracking version.
        /// </summary>
        public List<DriverTrackingEntry> TrackedDrivers { get; set; } = new List<DriverTrackingEntry>();

        /// <summary>
        /// Keys compare with the dictionary's comparer; values compare ignoring case.
        /// </summary>
        public Dictionary<string, string> LaunchApplications { get; set; } = new Dictionary<string, string>();

        #region equality checkers
        public static bool operator ==(ProductTrackingEntry object1, ProductTrackingEntry object2) => Equals(object1, object2);

        public static bool operator !=(ProductTrackingEntry object1, ProductTrackingEntry object2) => !Equals(object1, object2);

        public override bool Equals(object other)
        {
            return (other is ProductTrackingEntry) && (Equals(this, other as ProductTrackingEntry));
        }

        public bool Equals(ProductTrackingEntry other)
        {
            return Equals(this, other);
        }

        public static bool Equals(ProductTrackingEntry object1, ProductTrackingEntry object2)
        {
            if (ReferenceEquals(object1, object2))
            {
                return true;
            }
            if ((null == object1) || (null == object2))
            {
                return false;
            }
            // Exact runtime types must match, so a derived entry never equals a base entry.
            if (false == object1.GetType().Equals(object2.GetType()))
            {
                return false;
            }
            return MembersAreEquivalent(object1, object2);
        }

        private static bool MembersAreEquivalent(ProductTrackingEntry object1, ProductTrackingEntry object2)
        {
            // Exactly one list null means unequal; both null counts as matching for that member.
            if ((null == object1.TrackedDrivers) ^ (null == object2.TrackedDrivers))
            {
                return false;
            }
            if ((null == object1.LaunchApplications) ^ (null == object2.LaunchApplications))
            {
                return false;
            }
            if ((null != object1.TrackedDrivers) && (null != object2.TrackedDrivers))
            {
                if (object1.TrackedDrivers.Count != object2.TrackedDrivers.Count)
                {
                    return false;
                }
                // Order is ignored; duplicates are checked only by count, so [A, A, B] equals [A,
                // B, B]. Each side must hold every driver of the other, so [A, A] never equals [A, B].
                foreach (var trackedDriver1 in object1.TrackedDrivers)
                {
                    // Uses the DriverTrackingEntry == operator, which handles null drivers without
                    // throwing.
                    if (0 == object2.TrackedDrivers.Where((DriverTrackingEntry trackedDriver2) => (trackedDriver1 == trackedDriver2)).Count())
                    {
                        return false;
                    }
                }
                if (object2.TrackedDrivers.Except(object1.TrackedDrivers).Any())
                {
                    return false;
                }
            }
            if ((null != object1.LaunchApplications) && (null != object2.LaunchApplications))
            {
                if (object1.LaunchApplications.Count != object2.LaunchApplications.Count)
                {
                    return false;
                }
                foreach (var application in object1.LaunchApplications)
                {
                    if (false == object2.LaunchApplications.ContainsKey(application.Key))
                    {
                        return false;
                    }
                    // Values differing only in case count as equal, e.g. "C:\App.exe" and
                    // "c:\app.exe".
                    if (false == String.Equals(object1.LaunchApplications[application.Key], object2.LaunchApplications[application.Key], StringComparison.OrdinalIgnoreCase))
                    {
                        return false;
                    }
                }
            }
            // String members here compare ordinally and case-sensitively, unlike the launch
            // application values.
            return (object1.TrackingVersion == object2.TrackingVersion) &&
                   (object1.TrackingKey == object2.TrackingKey) &&
                   (object1.UpgradeCode == object2.UpgradeCode) &&
                   (object1.ProductCode == object2.ProductCode) &&
                   (object1.PackageCode == object2.PackageCode) &&
                   (object1.ProductName == object2.ProductName) &&
                    (object1.ProductVersion == object2.ProductVersion) &&
                    (object1.SetupFrameworkVersion == object2.SetupFrameworkVersion) &&
                    (object1.CustomSetupVersion == object2.CustomSetupVersion) &&
                    (object1.InstallFolder == object2.InstallFolder) &&
                    (object1.BundleProviderKey == object2.BundleProviderKey) &&
                    (object1.BundleArpPath == object2.BundleArpPath) &&
                    (object1.MsiArpPath == object2.MsiArpPath);
        }

        public override int GetHashCode()
        {
            var hashCode = GetType().GetHashCode();
            if (null != TrackedDrivers)
            {
                // Distinct uses DriverTrackingEntry equality, so equal drivers are hashed once and
                // list order does not change the result.
                foreach (var trackedDriver in TrackedDrivers.Distinct())
                {
                    if (null != trackedDriver)
                    {
                        hashCode ^= trackedDriver.GetHashCode();
                    }
                }
            }
            if (null != LaunchApplications)
            {
                // XOR across entries keeps the hash independent of dictionary enumeration order.
                foreach (var application in LaunchApplications)
                {
                    if (null != application.Key)
                    {
                        hashCode ^= application.Key.GetHashCode();
                    }
                    if (null != application.Value)
                    {
                        // Case-insensitive hash to match the case-insensitive value comparison
                        // above.
                        hashCode ^= StringComparer.OrdinalIgnoreCase.GetHashCode(application.Value);
                    }
                }
            }
            if (null != TrackingKey)
            {
                hashCode ^= TrackingKey.GetHashCode();
            }
            if (null != ProductName)
            {
                hashCode ^= ProductName.GetHashCode();
            }
            if (null != ProductVersion)
            {
                hashCode ^= ProductVersion.GetHashCode();
            }
            if (null != SetupFrameworkVersion)
            {
                hashCode ^= SetupFrameworkVersion.GetHashCode();
            }
            if (null != CustomSetupVersion)
            {
                hashCode ^= CustomSetupVersion.GetHashCode();
            }
            if (null != InstallFolder)
            {
                hashCode ^= InstallFolder.GetHashCode();
            }
            if (null != BundleProviderKey)
            {
                hashCode ^= BundleProviderKey.GetHashCode();
            }
            if (null != BundleArpPath)
            {
                hashCode ^= BundleArpPath.GetHashCode();
            }
            if (null != MsiArpPath)
            {
                hashCode ^= MsiArpPath.GetHashCode();
            }
            // Value-type members are always hashed, since they cannot be null.
            hashCode ^= TrackingVersion.GetHashCode();
            hashCode ^= UpgradeCode.GetHashCode();
            hashCode ^= ProductCode.GetHashCode();
            hashCode ^= PackageCode.GetHashCode();

            return hashCode;
        }
        #endregion equality checkers
    }
}
