using System;
using System.Collections.Generic;
using System.Linq;

namespace Intel.Deployment.Framework
{
    /// <summary>
    /// Equality depends on TrackingVersion: each version compares its own set of members, and
    /// comparing an Unknown entry throws.
    /// </summary>
    public class DriverTrackingEntry : IEquatable<DriverTrackingEntry>
    {
        /// <summary>
        /// A custom key for tracking this entry, some uid/guid unique to the setup.
        /// </summary>
        public TrackingEntryKey TrackingKey { get; set; }

        /// <summary>
        /// The component guid which registered this driver.
        /// </summary>
        public Guid ComponentGuid { get; set; }

        /// <summary>
        /// Most secure deployments don't publish their packages to the OEMx.inf driver store location.
        /// Instead, the driver is installed to a custom location.
        /// Since these locations could change on a vendor by vendor basis,
        /// it's important to track the custom locations vs always assuming c:\windows\system32
        /// or % SYSTEMROOT %.sdinstall
        /// </summary>
        public string DriverStoreLocation { get; set; }

        /// <summary>
        /// If set, this is where the driver was actually installed to. Most of the time this is the same the as the driver store location.
        /// </summary>
        public string PublishedLocation { get; set; }

        public TrackingVersion TrackingVersion { get; set; } = TrackingVersion.Unknown;

        /// <summary>
        /// Not part of equality or the hash code.
        /// </summary>
        public List<ProductTrackingEntry> TrackedProducts { get; set; } = new List<ProductTrackingEntry>();

        /// <summary>
        /// Provides a list of MSI (product codes) determined from the package tracking entries.
        /// </summary>
        public List<Guid> ProductCodes { get; set; } = new List<Guid>();

        /// <summary>
        /// Not part of equality or the hash code; only ProductCodes is compared.
        /// </summary>
        public List<string> ProductCodeStrings { get; set; } = new List<string>();

        public static bool operator ==(DriverTrackingEntry object1, DriverTrackingEntry object2) => Equals(object1, object2);

        public static bool operator !=(DriverTrackingEntry object1, DriverTrackingEntry object2) => !Equals(object1, object2);

        public override bool Equals(object other)
        {
            return (other is DriverTrackingEntry) && (Equals(this, other as DriverTrackingEntry));
        }

        public bool Equals(DriverTrackingEntry other)
        {
            return Equals(this, other);
        }

        public static bool Equals(DriverTrackingEntry object1, DriverTrackingEntry object2)
        {
            if (ReferenceEquals(object1, object2))
            {
                return true;
            }
            if ((null == object1) || (null == object2))
            {
                return false;
            }
            // Exact runtime types must match, so a derived entry never equals a base entry with
            // the same members.
            if (false == object1.GetType().Equals(object2.GetType()))
            {
                return false;
            }
            return MembersAreEquivalent(object1, object2);
        }

        private static bool MembersAreEquivalent(DriverTrackingEntry object1, DriverTrackingEntry object2)
        {
            if (object1.TrackingVersion != object2.TrackingVersion)
            {
                return false;
            }
            // Exactly one side null means unequal; both null counts as matching.
            if ((null == object1.ProductCodes) ^ (null == object2.ProductCodes))
            {
                return false;
            }
            if ((null != object1.ProductCodes) && (null != object2.ProductCodes))
            {
                if (object1.ProductCodes.Count != object2.ProductCodes.Count)
                {
                    return false;
                }
                // Order is ignored, but duplicates are only checked by count: [A, A, B] equals [A,
                // B, B]. Each side must hold every code of the other, so [A, A] never equals [A, B].
                foreach (var productCode1 in object1.ProductCodes)
                {
                    if (0 == object2.ProductCodes.Where((Guid productCode2) => (productCode1 == productCode2)).Count())
                    {
                        return false;
                    }
                }
                if (object2.ProductCodes.Except(object1.ProductCodes).Any())
                {
                    return false;
                }
            }

            switch (object1.TrackingVersion)
            {
                case TrackingVersion.SecureDeployment_v1_0:
                case TrackingVersion.SecureDeployment_v1_1:
                {
                    // SecureDeployment versions compare key and both locations and ignore
                    // ComponentGuid.
                    if ((object1.TrackingKey == object2.TrackingKey) && PathComparer.IsEquivalent(object1.DriverStoreLocation, object2.DriverStoreLocation))
                    {
                        return PathComparer.IsEquivalent(object1.PublishedLocation, object2.PublishedLocation);
                    }
                    // Falls to the final return false when key or driver store location differ.
                    break;
                }
                case TrackingVersion.IIF_v4_0:
                {
                    // IIF v4.0 compares the component guid but not the published location.
                    return (object1.TrackingKey == object2.TrackingKey) && (object1.ComponentGuid == object2.ComponentGuid) && PathComparer.IsEquivalent(object1.DriverStoreLocation, object2.DriverStoreLocation);
                }
                case TrackingVersion.Unknown:
                {
                    // Throws from Equals and the == operator too, so comparing an Unknown entry,
                    // including a default one, is an error rather than false.
                    throw new ArgumentException("Member comparison not supported for Tracking version: " + object1.TrackingVersion.ToString());
                }
                default:
                {
                    throw new NotImplementedException("Member comparison not yet implement for Tracking version: " + object1.TrackingVersion.ToString());
                }
            }
            return false;
        }

        public override int GetHashCode()
        {
            // XOR over distinct codes keeps the hash independent of list order and duplicates,
            // matching the comparison above.
            var hashCode = GetType().GetHashCode();
            if (null != ProductCodes)
            {
                foreach (var productCode in ProductCodes.Distinct())
                {
                    hashCode ^= productCode.GetHashCode();
                }
            }
            if (null != TrackingKey)
            {
                hashCode ^= TrackingKey.GetHashCode();
            }
            // IIF v4.0 entries do not compare the published location, so it is not hashed for them.
            if ((null != PublishedLocation) && (TrackingVersion != TrackingVersion.IIF_v4_0))
            {
                // Lower-cased so paths differing only in case hash alike, since PathComparer
                // treats them as equivalent.
                hashCode ^= PublishedLocation.ToLowerInvariant().GetHashCode();
            }
            if (null != DriverStoreLocation)
            {
                hashCode ^= DriverStoreLocation.ToLowerInvariant().GetHashCode();
            }
            hashCode ^= TrackingVersion.GetHashCode();
            // Only IIF v4.0 entries compare the component guid, so only theirs is hashed.
            if (TrackingVersion == TrackingVersion.IIF_v4_0)
            {
                hashCode ^= ComponentGuid.GetHashCode();
            }

            return hashCode;
        }
    }
}
