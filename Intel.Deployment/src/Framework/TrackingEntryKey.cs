/*
 * Identifies a registry tracking entry by scheme, root, key, name and value so that entries can be
 * compared, hashed and shown. The operators, the instance Equals overloads and IEquatable all
 * route into the static Equals, which holds the one comparison rule. GetHashCode hashes the same
 * fields with the same case-insensitive comparer, so equal keys fall in the same hash bucket.
 * FullKeyPath only builds a printable path and plays no part in equality.
 */
using System;
using Microsoft.Deployment.WindowsInstaller;
using Microsoft.Win32;

namespace Intel.Deployment.Framework
{
    /// <summary>
    /// Where a tracking entry was read. Equality compares the tracking version, root, key, name and
    /// value, ignoring case, and leaves the view out, so one entry read from both views is one entry.
    /// </summary>
    public class TrackingEntryKey : IEquatable<TrackingEntryKey>
    {
        /// <summary>
        /// Starts as Unknown, so an entry whose scheme was never set equals only other entries that
        /// are also Unknown.
        /// </summary>
        public TrackingVersion TrackingVersion { get; set; } = TrackingVersion.Unknown;

        public RegistryView View { get; set; }

        public RegistryRoot Root { get; set; }

        public string Key { get; set; }

        public string Name { get; set; }

        public string Value { get; set; }

        /// <summary>
        /// The key behind its abbreviated root, e.g. HKLM\Software\Intel; a key that already starts
        /// with a separator keeps only that one.
        /// </summary>
        public string FullKeyPath
        {
            get
            {
                // A null key gives a null path rather than the bare root.
                if (null == Key)
                {
                    return null;
                }
                // Only the four common roots get short names; any other RegistryRoot value falls
                // back to its enum name.
                var root = Root switch
                {
                    RegistryRoot.LocalMachine => "HKLM",
                    RegistryRoot.CurrentUser => "HKCU",
                    RegistryRoot.ClassesRoot => "HKCR",
                    RegistryRoot.Users => "HKU",
                    _ => Root.ToString()
                };
                // For example, LocalMachine with "Software\Intel" and with "\Software\Intel" both
                // give HKLM\Software\Intel.
                return Key.StartsWith(@"\") ? root + Key : root + @"\" + Key;
            }
        }

        public static bool operator ==(TrackingEntryKey object1, TrackingEntryKey object2) => Equals(object1, object2);

        public static bool operator !=(TrackingEntryKey object1, TrackingEntryKey object2) => !Equals(object1, object2);

        public override bool Equals(object other)
        {
            // Any object that is not a TrackingEntryKey, null included, is unequal.
            return (other is TrackingEntryKey) && (Equals(this, other as TrackingEntryKey));
        }

        public bool Equals(TrackingEntryKey other)
        {
            return Equals(this, other);
        }

        public static bool Equals(TrackingEntryKey object1, TrackingEntryKey object2)
        {
            // Covers two nulls and an object compared with itself.
            if (ReferenceEquals(object1, object2))
            {
                return true;
            }
            // After the reference check, exactly one null argument means unequal.
            if ((null == object1) || (null == object2))
            {
                return false;
            }
            // string.Equals counts two null strings as equal, which GetHashCode matches by
            // skipping nulls.
            return (object1.TrackingVersion == object2.TrackingVersion) &&
                   (object1.Root == object2.Root) &&
                   string.Equals(object1.Key, object2.Key, StringComparison.OrdinalIgnoreCase) &&
                   string.Equals(object1.Name, object2.Name, StringComparison.OrdinalIgnoreCase) &&
                   string.Equals(object1.Value, object2.Value, StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode()
        {
            // XOR of the field hashes, with null strings contributing nothing. The strings use the
            // same OrdinalIgnoreCase comparer as Equals, so Key "SOFTWARE" and Key "software" hash
            // alike.
            var hashCode = TrackingVersion.GetHashCode() ^ Root.GetHashCode();
            foreach (var text in new[] { Key, Name, Value })
            {
                if (null != text)
                {
                    hashCode ^= StringComparer.OrdinalIgnoreCase.GetHashCode(text);
                }
            }
            return hashCode;
        }
    }
}
