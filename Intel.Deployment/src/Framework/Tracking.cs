/*
 * Reads install-tracking records for products and their drivers from HKLM in three registry
 * layouts (IIF v4.0, SecureDeployment v1.0 and SecureDeployment v1.1), turns them into linked
 * ProductTrackingEntry and DriverTrackingEntry objects, and builds the key paths the v1.1 layout
 * uses. All public GetProductTrackingEntries overloads funnel into one method that picks the
 * per-layout readers from the TrackingVersion flags. Each reader walks every requested
 * RegistryView, or both the 32-bit and 64-bit views when none is given, skips records whose GUIDs
 * fail to parse, and links products and drivers in both directions. Driver lists are taken from
 * the products' TrackedDrivers, and Distinct with the entry types' own equality removes repeats.
 * The logging methods print the same results, and they log any exception instead of throwing it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

using Microsoft.Win32;

namespace Intel.Deployment.Framework
{
	/// <summary>
	/// A static-only helper with no instance state; its only shared state is the lazily built
	/// default view array.
	/// </summary>
	public class Tracking
	{
		/// <summary>
		/// A hive label that goes with the key paths below; the readers here open HKLM through
		/// RegistryKey.OpenBaseKey and do not read this string.
		/// </summary>
		public const string BaseKeyRoot = "HKLM";
		/// <summary>
		/// The root of the SecureDeployment v1.1 layout; each path constant below appends to it, so
		/// DriversKeyPath, for example, becomes Software\Intel\SecureDeployment\Drivers.
		/// </summary>
		public const string BaseKeyPath = @"Software\Intel\SecureDeployment";

		/// <summary>
		/// The parent of one subkey per upgrade code; the v1.1 reader opens it directly, and
		/// GetProductsKeyPath extends it.
		/// </summary>
		private const string ProductsKeyPath = BaseKeyPath + @"\Products";

		/// <summary>
		/// The parent of the v1.1 driver records; the readers only accept subkey names that match
		/// the {guid}_{32 letters or digits} pattern, and GetDriversKeyPath appends one name.
		/// </summary>
		public const string DriversKeyPath = BaseKeyPath + @"\Drivers";

		/// <summary>
		/// The subkey under a v1.1 upgrade-code key whose values map launch-application names to
		/// their targets.
		/// </summary>
		private const string LaunchApplicationsKeyName = @"LaunchApplications";

		/// <summary>
		/// The hive label for the per-user paths that follow.
		/// </summary>
		public const string UserSpaceKeyRoot = "HKCU";

		// HKCU (i.e. within the user/current-account registry context)

		private const string BaseKeyPath_CurrentUser = BaseKeyPath;

		/// <summary>
		/// Expands to Software\Intel\SecureDeployment\Shortcuts, which has the same base as the
		/// HKLM keys, so only the hive separates this per-user data from machine data.
		/// </summary>
		public const string ShortcutsKeyPath = BaseKeyPath + @"\Shortcuts";

		/// <summary>
		/// The private parent of the three per-user paths below; each one appends a segment, so the
		/// deepest, UserSpaceDirectoryPermissionsKeyPath, is
		/// Software\Intel\SecureDeployment\UserSpace\Directories\Permissions.
		/// </summary>
		private const string UserSpaceKeyPath = BaseKeyPath + @"\UserSpace";
		public const string UserSpaceFilesKeyPath = UserSpaceKeyPath + @"\Files";
		public const string UserSpaceDirectoriesKeyPath = UserSpaceKeyPath + @"\Directories";
		public const string UserSpaceDirectoryPermissionsKeyPath = UserSpaceDirectoriesKeyPath + @"\Permissions";


		/// <summary>
		/// The backing field stays null until AllRegistryViews is first read.
		/// </summary>
		private static RegistryView[] _AllRegistryViews;
		/// <summary>
		/// Each reader uses this default view set when the caller passes null or an empty array, so
		/// both the 32-bit and 64-bit registry are searched; the array is created on first access
		/// and the same instance is returned after that.
		/// </summary>
		private static RegistryView[] AllRegistryViews
		{
			get { return _AllRegistryViews ?? (_AllRegistryViews = new[]{ RegistryView.Registry32, RegistryView.Registry64 }); }
		}


		/// <summary>
		/// Accepts any string that Guid.TryParse accepts, with or without braces and hyphens, and
		/// passes it to the Guid overload, so both overloads give the same path for the same GUID;
		/// a null or unparsable string raises FormatException naming the input, with null shown as
		/// &lt;null&gt;.
		/// </summary>
		public static string GetProductsKeyPath(string upgradeCode)
		{
			Guid gUpgradeCode;

			if (Guid.TryParse(upgradeCode, out gUpgradeCode))
				return GetProductsKeyPath(gUpgradeCode);
			
			throw new System.FormatException("Invalid GUID value: " + (upgradeCode ?? "<null>"));
		}

		/// <summary>
		/// Throws ArgumentException for Guid.Empty; otherwise it appends the GUID, rendered by its
		/// Format extension, to ProductsKeyPath, giving
		/// Software\Intel\SecureDeployment\Products\&lt;formatted guid&gt;.
		/// </summary>
		public static string GetProductsKeyPath(Guid upgradeCode)
		{
			if (upgradeCode == Guid.Empty)
				throw new System.ArgumentException("Cannot use an empty GUID value.", "upgradeCode");

			return string.Format(@"{0}\{1}", ProductsKeyPath, upgradeCode.Format());
		}

		/// <summary>
		/// Builds on GetProductsKeyPath, so a bad or empty upgrade code fails there with the same
		/// exceptions before LaunchApplications is appended.
		/// </summary>
		public static string GetLaunchApplicationsKeyPath(string upgradeCode)
		{
			return string.Format(@"{0}\{1}", GetProductsKeyPath(upgradeCode), LaunchApplicationsKeyName);
		}

		/// <summary>
		/// Same result as the string overload for the same GUID; an empty GUID throws
		/// ArgumentException from GetProductsKeyPath.
		/// </summary>
		public static string GetLaunchApplicationsKeyPath(Guid upgradeCode)
		{
			return string.Format(@"{0}\{1}", GetProductsKeyPath(upgradeCode), LaunchApplicationsKeyName);
		}

		/// <summary>
		/// Validates in two steps: null throws NullReferenceException, then a blank name (per
		/// _String.IsBlank) throws ArgumentException. The name is appended unchanged and is not
		/// checked against the {guid}_{32 letters or digits} pattern the readers filter on.
		/// </summary>
		public static string GetDriversKeyPath(string keyName)
		{
			if (keyName == null)
				throw new System.NullReferenceException("Cannot use a null-value key name.");

			if (System._String.IsBlank(keyName))
				throw new System.ArgumentException("Cannot use a blank key name.", "keyName");

			return string.Format(@"{0}\{1}", DriversKeyPath, keyName);
		}


		/// <summary>
		/// Null views mean both registry views, and passing TrackingVersion.Unknown runs all three
		/// layout readers.
		/// </summary>
		public static List<DriverTrackingEntry> GetDriverTrackingEntries()
		{
			return Tracking.GetDriverTrackingEntries((RegistryView[])null);
		}

		/// <summary>
		/// Passes TrackingVersion.Unknown, which passes its own HasFlag test, so all three layouts
		/// are read; the readers treat an empty params array like null.
		/// </summary>
		public static List<DriverTrackingEntry> GetDriverTrackingEntries(params RegistryView[] registryViews)
		{
			return Tracking.GetDriverTrackingEntries(TrackingVersion.Unknown, registryViews);
		}

		/// <summary>
		/// Restricts the layouts by flag while searching both registry views.
		/// </summary>
		public static List<DriverTrackingEntry> GetDriverTrackingEntries(TrackingVersion trackingVersion)
		{
			return Tracking.GetDriverTrackingEntries(trackingVersion, (RegistryView[])null);
		}

		/// <summary>
		/// Drivers are found only by flattening each product's TrackedDrivers, so a driver record
		/// that matched no product code in its view is never returned. A driver linked to two
		/// products appears twice in the flattened sequence, and Distinct, using
		/// DriverTrackingEntry's equality, removes such repeats. Each call reruns the full product
		/// scan.
		/// </summary>
		public static List<DriverTrackingEntry> GetDriverTrackingEntries(TrackingVersion trackingVersion, params RegistryView[] registryViews)
		{
			var driverTrackingEntries = 
				(from productTrackingEntry in Tracking.GetProductTrackingEntries(trackingVersion, registryViews) 
				 from driverTrackingEntry in productTrackingEntry.TrackedDrivers 
				 select driverTrackingEntry).Distinct().ToList();

			return driverTrackingEntries;
		}

		/// <summary>
		/// Reads every layout in both registry views.
		/// </summary>
		public static List<ProductTrackingEntry> GetProductTrackingEntries()
		{
			return Tracking.GetProductTrackingEntries((RegistryView[])null);
		}

		/// <summary>
		/// Reads every layout, limited to the given views; null or empty means both.
		/// </summary>
		public static List<ProductTrackingEntry> GetProductTrackingEntries(params RegistryView[] registryViews)
		{
			return Tracking.GetProductTrackingEntries(TrackingVersion.Unknown, registryViews);
		}

		/// <summary>
		/// Reads the flagged layouts in both registry views.
		/// </summary>
		public static List<ProductTrackingEntry> GetProductTrackingEntries(TrackingVersion trackingVersion)
		{
			return Tracking.GetProductTrackingEntries(trackingVersion, (RegistryView[])null);
		}

		/// <summary>
		/// The core selector. When the HasFlag test for Unknown passes, all three readers run in
		/// IIF v4.0, v1.0, v1.1 order. Only when that test fails does each flag set in
		/// trackingVersion add its own reader, and if none of the three flags is set the result is
		/// empty.
		/// </summary>
		public static List<ProductTrackingEntry> GetProductTrackingEntries(TrackingVersion trackingVersion, params RegistryView[] registryViews)
		{
			var productTrackingEntries = new List<ProductTrackingEntry>();

			if (trackingVersion.HasFlag(TrackingVersion.Unknown))
			{
				productTrackingEntries.AddRange(Tracking.GetProductTrackingEntries_IIF_v4_0(registryViews));
				productTrackingEntries.AddRange(Tracking.GetProductTrackingEntries_SecureDeployment_v1_0(registryViews));
				productTrackingEntries.AddRange(Tracking.GetProductTrackingEntries_SecureDeployment_v1_1(registryViews));
			}
			else
			{
				if (trackingVersion.HasFlag(TrackingVersion.IIF_v4_0))
					productTrackingEntries.AddRange(Tracking.GetProductTrackingEntries_IIF_v4_0(registryViews));

				if (trackingVersion.HasFlag(TrackingVersion.SecureDeployment_v1_0))
					productTrackingEntries.AddRange(Tracking.GetProductTrackingEntries_SecureDeployment_v1_0(registryViews));

				if (trackingVersion.HasFlag(TrackingVersion.SecureDeployment_v1_1))
					productTrackingEntries.AddRange(Tracking.GetProductTrackingEntries_SecureDeployment_v1_1(registryViews));
			}

			// Each reader already removes its own repeats; this pass also merges repeats across
			// layouts, relying on ProductTrackingEntry's equality.
			productTrackingEntries = productTrackingEntries.Distinct().ToList();

			return productTrackingEntries;
		}


		/// <summary>
		/// Reads the IIF v4.0 layout under Software\Intel\IIF\Products, one subkey per upgrade
		/// code, and builds each product's drivers from its nested {ProductCode}\Drivers key
		/// instead of from a separate Drivers tree.
		/// </summary>
		private static List<ProductTrackingEntry> GetProductTrackingEntries_IIF_v4_0(params RegistryView[] registryViews)
		{
			var productTrackingEntries = new List<ProductTrackingEntry>();

			// Null or empty means both views; a list the caller supplies is used as given,
			// including any repeated view.
			if (registryViews == null || registryViews.Length == 0)
				registryViews = AllRegistryViews;

			foreach (var registryView in registryViews)
			{
				// Entries are collected per view so each view's results have their repeats removed
				// before they join the overall list.
				var productTrackingEntries_thisIteration = new List<ProductTrackingEntry>();

				// Now we need to query tracked installations for "Intel IIF v4.0" ... 

				using (var hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, registryView))
				using (var intelIifProductsKey = hklm.OpenSubKey(@"Software\Intel\IIF\Products"))
				{
					// If the Products key is missing in this view, the view simply adds nothing.
					if (intelIifProductsKey != null)
					{
						var upgradeCodeStrings = intelIifProductsKey.GetSubKeyNames();
						foreach (var upgradeCodeString in upgradeCodeStrings)
						{
							Guid upgradeCodeGuid;
							// Subkeys whose names are not GUIDs are skipped, as are records below
							// that lack a parsable ProductCode or PackageCode; missing string
							// values stay null and the record is still kept.
							if (!Guid.TryParse(upgradeCodeString, out upgradeCodeGuid))
								continue;

							using (var upgradeCodeSubKey = intelIifProductsKey.OpenSubKey(upgradeCodeString))
							{
								if (upgradeCodeSubKey == null)
									continue;

								var productCodeString = upgradeCodeSubKey.GetValue("ProductCode", null) as string;
								var packageCodeString = upgradeCodeSubKey.GetValue("PackageCode", null) as string;
								var productName = upgradeCodeSubKey.GetValue("ProductName", null) as string;
								var productVersion = upgradeCodeSubKey.GetValue("ProductVersion", null) as string;
								var setupFrameworkVersion = upgradeCodeSubKey.GetValue("InstallerVersion", null) as string;
								var installLocation = upgradeCodeSubKey.GetValue("InstallFolder", null) as string;

								var launchApplicationLink = upgradeCodeSubKey.GetValue("LaunchApplication", null) as string;	// IIF-only: This is the app the user can go run


								var bundleProviderKey = upgradeCodeSubKey.GetValue("BundleProviderKey", null) as string;
								var bundleArpPathRelative = upgradeCodeSubKey.GetValue("BundleArpPath", null) as string;
								var msiArpPathRelative = upgradeCodeSubKey.GetValue("MsiArpPath", null) as string;


								Guid productCodeGuid;
								if (!Guid.TryParse(productCodeString, out productCodeGuid))
									continue;

								Guid packageCodeGuid;
								if (!Guid.TryParse(packageCodeString, out packageCodeGuid))
									continue;

								// IIF records hold a single InstallerVersion value, so it fills
								// both SetupFrameworkVersion and CustomSetupVersion; the tracking
								// key points at the upgrade-code subkey itself, with no value
								// name.
								var productTrackingEntry = new ProductTrackingEntry()
								{
									TrackingVersion = TrackingVersion.IIF_v4_0,
									UpgradeCode = upgradeCodeGuid,
									ProductCode = productCodeGuid,
									PackageCode = packageCodeGuid,
									ProductName = productName,
									ProductVersion = productVersion,
									SetupFrameworkVersion = setupFrameworkVersion,    // 'InstallerVersion'
									CustomSetupVersion = setupFrameworkVersion,
									InstallFolder = installLocation,    // 'InstallFolder'
									BundleProviderKey = bundleProviderKey,
									BundleArpPath = bundleArpPathRelative,
									MsiArpPath = msiArpPathRelative,
									TrackingKey = new TrackingEntryKey()
									{
										TrackingVersion = TrackingVersion.IIF_v4_0,
										View = registryView,
										Root = Microsoft.Deployment.WindowsInstaller.RegistryRoot.LocalMachine,
										Key = Path.Combine(@"Software\Intel\IIF\Products", upgradeCodeString),
										Name = null,
										Value = null
									}
								};

								// Stored under the fixed name LaunchApplication even when the
								// registry value is absent, in which case the value is null.
								productTrackingEntry.LaunchApplications.Add("LaunchApplication", launchApplicationLink);

								productTrackingEntries_thisIteration.Add(productTrackingEntry);

								// Only a child whose name parses to this product's own ProductCode
								// is read; other GUID children and non-GUID names are skipped.
								foreach (var driversSubKeyString in upgradeCodeSubKey.GetSubKeyNames())
								{
									Guid productCodeFromDriversSubKeyGuid;
									if (!Guid.TryParse(driversSubKeyString, out productCodeFromDriversSubKeyGuid))
										continue;

									if (!productCodeFromDriversSubKeyGuid.Equals(productCodeGuid))
										continue;

									// Path.Combine joins with a backslash on Windows, so this
									// opens {ProductCode}\Drivers relative to the upgrade-code
									// key.
									using (var driversSubKey = upgradeCodeSubKey.OpenSubKey(Path.Combine(driversSubKeyString, "Drivers")))
									{
										if (driversSubKey == null)
											continue;

										// Blank value names are dropped. The query is lazy, so it
										// is enumerated by Count() and again by the loop below.
										var valueNames = driversSubKey.GetValueNames().Where(valueName => !_String.IsBlank(valueName));
										if (valueNames.Count() == 0)
											continue;

										// HKLM\Software\Intel\IIF\Products\{UpgradeCode GUID}\{ProductCode GUID}\Drivers
										var driversSubKeyPath = driversSubKey.Name;
										// RegistryKey.Name starts with the hive name, so cutting
										// at the first backslash keeps the rest with its leading
										// separator:
										// HKEY_LOCAL_MACHINE\Software\Intel\IIF\Products\{U}\{P}\Drivers
										// becomes \Software\Intel\IIF\Products\{U}\{P}\Drivers.
										driversSubKeyPath = driversSubKeyPath.Substring(driversSubKeyPath.IndexOfAny(new[] { Path.DirectorySeparatorChar, '\\' }));

										foreach (var valueName in valueNames)
										{
											Guid componentGuid;
											// Each value name must be a component GUID, and its
											// data is the driver store location; an IIF driver
											// belongs to this one product only, and its
											// PublishedLocation is never recorded.
											if (!Guid.TryParse(valueName, out componentGuid))
												continue;

											var driverStoreLocation = driversSubKey.GetValue(valueName, null) as string;

											var driverTrackingEntry = new DriverTrackingEntry()
											{
												TrackingVersion = TrackingVersion.IIF_v4_0,
												ComponentGuid = componentGuid,
												DriverStoreLocation = driverStoreLocation,
												PublishedLocation = null,
												ProductCodes = new List<Guid>() { productCodeGuid },    // reqd for list-to-list-coalesce match
												ProductCodeStrings = new List<string>() { driversSubKeyString },
												TrackingKey = new TrackingEntryKey()
												{
													TrackingVersion = TrackingVersion.IIF_v4_0,
													View = registryView,
													Root = Microsoft.Deployment.WindowsInstaller.RegistryRoot.LocalMachine,
													Key = driversSubKeyPath,
													Name = valueName,
													Value = driverStoreLocation
												}
											};

											// Linking both ways lets callers go from a product to
											// its drivers and back; GetDriverTrackingEntries
											// depends on the product-to-driver direction.
											productTrackingEntry.TrackedDrivers.Add(driverTrackingEntry);
											driverTrackingEntry.TrackedProducts.Add(productTrackingEntry);
										}
									}
								}
							}
						}
					}
				}

				// Removes repeats within this one view before the results are combined with the
				// other views.
				productTrackingEntries.AddRange(productTrackingEntries_thisIteration.Distinct());
			}

			// The final pass also merges entries across views, by ProductTrackingEntry's equality.
			return productTrackingEntries.Distinct().ToList();
		}

		/// <summary>
		/// Reads the SecureDeployment v1.0 layout under Software\Intel\SDF, where products and
		/// drivers live in sibling Products and Drivers trees that are joined afterward by product
		/// code within the same view.
		/// </summary>
		private static List<ProductTrackingEntry> GetProductTrackingEntries_SecureDeployment_v1_0(params RegistryView[] registryViews)
		{
			var productTrackingEntries = new List<ProductTrackingEntry>();

			if (registryViews == null || registryViews.Length == 0)
				registryViews = AllRegistryViews;

			foreach (var registryView in registryViews)
			{
				var productTrackingEntries_thisIteration = new List<ProductTrackingEntry>();
				var driverTrackingEntries_thisIteration = new List<DriverTrackingEntry>();

				// Now we need to query tracked installations for "Intel SDF v1...." variants ... 

				using (var hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, registryView))
				{
					using (var intelSdfProductsKey = hklm.OpenSubKey(@"Software\Intel\SDF\Products"))
					{
						if (intelSdfProductsKey != null)
						{
							var upgradeCodeStrings = intelSdfProductsKey.GetSubKeyNames();
							foreach (var upgradeCodeString in upgradeCodeStrings)
							{
								Guid upgradeCodeGuid;
								if (!Guid.TryParse(upgradeCodeString, out upgradeCodeGuid))
									continue;

								using (var upgradeCodeSubKey = intelSdfProductsKey.OpenSubKey(upgradeCodeString))
								{
									if (upgradeCodeSubKey == null)
										continue;

									var productCodeString = upgradeCodeSubKey.GetValue("ProductCode", null) as string;
									var packageCodeString = upgradeCodeSubKey.GetValue("PackageCode", null) as string;
									var productName = upgradeCodeSubKey.GetValue("ProductName", null) as string;
									var productVersion = upgradeCodeSubKey.GetValue("ProductVersion", null) as string;
									// This layout calls the setup version SetupVersion; as with
									// IIF, this one value fills both version fields of the entry.
									var setupFrameworkVersion = upgradeCodeSubKey.GetValue("SetupVersion", null) as string;
									var installLocation = upgradeCodeSubKey.GetValue("InstallFolder", null) as string;


									var bundleProviderKey = upgradeCodeSubKey.GetValue("BundleProviderKey", null) as string;
									var bundleArpPathRelative = upgradeCodeSubKey.GetValue("BundleArpPath", null) as string;
									var msiArpPathRelative = upgradeCodeSubKey.GetValue("MsiArpPath", null) as string;


									Guid productCodeGuid;
									if (!Guid.TryParse(productCodeString, out productCodeGuid))
										continue;

									Guid packageCodeGuid;
									if (!Guid.TryParse(packageCodeString, out packageCodeGuid))
										continue;

									var productTrackingEntry = new ProductTrackingEntry()
									{
										TrackingVersion = TrackingVersion.SecureDeployment_v1_0,
										UpgradeCode = upgradeCodeGuid,
										ProductCode = productCodeGuid,
										PackageCode = packageCodeGuid,
										ProductName = productName,
										ProductVersion = productVersion,
										SetupFrameworkVersion = setupFrameworkVersion,    // 'SetupVersion'
										CustomSetupVersion = setupFrameworkVersion,
										InstallFolder = installLocation,    // 'InstallFolder'
										BundleProviderKey = bundleProviderKey,
										BundleArpPath = bundleArpPathRelative,
										MsiArpPath = msiArpPathRelative,
										TrackingKey = new TrackingEntryKey()
										{
											TrackingVersion = TrackingVersion.SecureDeployment_v1_0,
											View = registryView,
											Root = Microsoft.Deployment.WindowsInstaller.RegistryRoot.LocalMachine,
											Key = Path.Combine(@"Software\Intel\SDF\Products", upgradeCodeString),
											Name = null,
											Value = null
										}
									};

									// Unlike the IIF reader, this reader reads no launch
									// applications for this layout.
									productTrackingEntries_thisIteration.Add(productTrackingEntry);
								}
							}
						}
					}

					// Drivers are gathered for the whole view first; a record is kept only if its
					// Products value lists at least one parsable GUID.
					using (var intelSdfDriversKey = hklm.OpenSubKey(@"Software\Intel\SDF\Drivers"))
					{
						if (intelSdfDriversKey != null)
						{
							var componentGuidStrings = intelSdfDriversKey.GetSubKeyNames();
							foreach (var componentGuidString in componentGuidStrings)
							{
								// Make sure to use a Regex to match tracking entries, instead of BIIF.IsGuid(...) of the full subkey, since
								//   our SecureDeployment v1.0 (Intel SDF, BIIF variant) produced {guid}_{hash} keys and not bare {guid}

								if (!Regex.IsMatch(componentGuidString, @".+_[a-zA-Z0-9]{32}"))
									continue;

								using (var driverTrackingEntryKey = intelSdfDriversKey.OpenSubKey(componentGuidString))
								{
									var driverStoreLocation = driverTrackingEntryKey.GetValue("DriverStoreLocation", null) as string;
									// Products must be stored as a multi-string; any other type
									// makes the cast return null, and the record is then skipped.
									var products = driverTrackingEntryKey.GetValue("Products", null) as string[];
									var publishedLocation = driverTrackingEntryKey.GetValue("PublishedLocation", null) as string;

									if (products == null || !products.Any())
										continue;

									// Unparsable entries are dropped from ProductCodes but kept in
									// ProductCodeStrings, so the two lists can differ in length.
									var productCodeGuids = new List<Guid>();
									foreach (var productCodeString in products)
									{
										Guid productCodeGuid;
										if (Guid.TryParse(productCodeString, out productCodeGuid))
											productCodeGuids.Add(productCodeGuid);
									}

									if (!productCodeGuids.Any())
										continue;

									// This layout stores no component GUID, so ComponentGuid stays
									// default(Guid); the tracking key names the driver subkey with
									// no value name.
									var driverTrackingEntry = new DriverTrackingEntry()
									{
										TrackingVersion = TrackingVersion.SecureDeployment_v1_0,
										DriverStoreLocation = driverStoreLocation,
										ProductCodes = productCodeGuids,
										ProductCodeStrings = products.ToList(),    // reqd for list-to-list-coalesce match
										PublishedLocation = publishedLocation,
										ComponentGuid = default(Guid),
										TrackingKey = new TrackingEntryKey()
										{
											TrackingVersion = TrackingVersion.SecureDeployment_v1_0,
											View = registryView,
											Root = Microsoft.Deployment.WindowsInstaller.RegistryRoot.LocalMachine,
											Key = Path.Combine(@"Software\Intel\SDF\Drivers", componentGuidString),
											Name = null,
											Value = null
										}
									};

									driverTrackingEntries_thisIteration.Add(driverTrackingEntry);
								}

							}
						}
					}
				}

				// The join step links a product to every driver that lists its ProductCode, and
				// links a driver that lists several products to each of them. Both lists come from
				// the same view, so a product seen in the 32-bit view never links to a driver seen
				// only in the 64-bit view.
				foreach (var productTrackingEntry in productTrackingEntries_thisIteration)
				{
					// Products whose code equals default(Guid) are left unlinked, and the same
					// test on each driver code below stops two default codes from pairing.
					if (productTrackingEntry.ProductCode == default(Guid))
						continue;

					foreach (var driverTrackingEntry in driverTrackingEntries_thisIteration)
					{
						if (driverTrackingEntry.ProductCodes == null || driverTrackingEntry.ProductCodes.Count == 0)
							continue;

						foreach (var driverProductCode in driverTrackingEntry.ProductCodes)
						{
							if (driverProductCode == default(Guid))
								continue;

							if (driverProductCode.Equals(productTrackingEntry.ProductCode))
							{
								productTrackingEntry.TrackedDrivers.Add(driverTrackingEntry);
								driverTrackingEntry.TrackedProducts.Add(productTrackingEntry);
							}
						}
					}
				}

				productTrackingEntries.AddRange(productTrackingEntries_thisIteration.Distinct());
			}

			return productTrackingEntries.Distinct().ToList();
		}

		/// <summary>
		/// Reads the SecureDeployment v1.1 layout through the path constants above. It follows the
		/// v1.0 flow, but it reads separate SetupFrameworkVersion and CustomSetupVersion values, a
		/// per-record TrackingVersion override, and the LaunchApplications subkey.
		/// </summary>
		private static List<ProductTrackingEntry> GetProductTrackingEntries_SecureDeployment_v1_1(params RegistryView[] registryViews)
		{
			var productTrackingEntries = new List<ProductTrackingEntry>();

			if (registryViews == null || registryViews.Length == 0)
				registryViews = AllRegistryViews;

			foreach (var registryView in registryViews)
			{
				var productTrackingEntries_thisIteration = new List<ProductTrackingEntry>();
				var driverTrackingEntries_thisIteration = new List<DriverTrackingEntry>();

				// Now we need to query tracked installations for "Intel SDF v1.#.." ... 

				using (var hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, registryView))
				{
					using (var intelSdfProductsKey = hklm.OpenSubKey(ProductsKeyPath))    // @"Software\Intel\SecureDeployment\Products"
					{
						if (intelSdfProductsKey != null)
						{
							var upgradeCodeStrings = intelSdfProductsKey.GetSubKeyNames();
							foreach (var upgradeCodeString in upgradeCodeStrings)
							{
								Guid upgradeCodeGuid;
								if (!Guid.TryParse(upgradeCodeString, out upgradeCodeGuid))
									continue;

								using (var upgradeCodeSubKey = intelSdfProductsKey.OpenSubKey(upgradeCodeString))
								{
									if (upgradeCodeSubKey == null)
										continue;

									var productCodeString = upgradeCodeSubKey.GetValue("ProductCode", null) as string;
									var packageCodeString = upgradeCodeSubKey.GetValue("PackageCode", null) as string;
									var productName = upgradeCodeSubKey.GetValue("ProductName", null) as string;
									var productVersion = upgradeCodeSubKey.GetValue("ProductVersion", null) as string;
									var trackingVersionString = upgradeCodeSubKey.GetValue("TrackingVersion", null) as string;
									var setupFrameworkVersion = upgradeCodeSubKey.GetValue("SetupFrameworkVersion", null) as string;
									var customSetupVersion = upgradeCodeSubKey.GetValue("CustomSetupVersion", null) as string;
									var installLocation = upgradeCodeSubKey.GetValue("InstallFolder", null) as string;

									var bundleProviderKey = upgradeCodeSubKey.GetValue("BundleProviderKey", null) as string;
									var bundleArpPathRelative = upgradeCodeSubKey.GetValue("BundleArpPath", null) as string;
									var msiArpPathRelative = upgradeCodeSubKey.GetValue("MsiArpPath", null) as string;


									Guid productCodeGuid;
									if (!Guid.TryParse(productCodeString, out productCodeGuid))
										continue;

									Guid packageCodeGuid;
									if (!Guid.TryParse(packageCodeString, out packageCodeGuid))
										continue;

									// A stored TrackingVersion replaces the default only if it is
									// a decimal integer string that names a defined enum member; a
									// missing value, text such as abc, or an undefined number
									// keeps SecureDeployment_v1_1. A DWORD value fails the cast to
									// string and also keeps the default.
									TrackingVersion trackingVersion = TrackingVersion.SecureDeployment_v1_1;

									int trackingVersionInt;
									if (trackingVersionString != null &&
										Int32.TryParse(trackingVersionString, out trackingVersionInt) &&
										Enum.IsDefined(typeof(TrackingVersion), trackingVersionInt))
									{
										trackingVersion = (TrackingVersion)trackingVersionInt;
									}

									// The version, overridden or not, is written to both the entry
									// and its tracking key so the two agree.
									var productTrackingEntry = new ProductTrackingEntry()
									{
										TrackingVersion = trackingVersion,
										UpgradeCode = upgradeCodeGuid,
										ProductCode = productCodeGuid,
										PackageCode = packageCodeGuid,
										ProductName = productName,
										ProductVersion = productVersion,
										SetupFrameworkVersion = setupFrameworkVersion,    // 'SetupFrameworkVersion'
										CustomSetupVersion = customSetupVersion,		  // 'CustomSetupVersion'
										InstallFolder = installLocation,    // 'InstallFolder'
										BundleProviderKey = bundleProviderKey,
										BundleArpPath = bundleArpPathRelative,
										MsiArpPath = msiArpPathRelative,
										TrackingKey = new TrackingEntryKey()
										{
											TrackingVersion = trackingVersion,
											View = registryView,
											Root = Microsoft.Deployment.WindowsInstaller.RegistryRoot.LocalMachine,
											Key = Path.Combine(ProductsKeyPath, upgradeCodeString),
											Name = null,
											Value = null
										}
									};

									// Each value under LaunchApplications becomes one name and
									// target pair; a value that is not a string is added with a
									// null target, and if the subkey is absent the product has no
									// launch applications.
									using (var launchApplicationsSubKey = upgradeCodeSubKey.OpenSubKey(LaunchApplicationsKeyName))
									{
										if (launchApplicationsSubKey != null)
										{
											var launchApps = launchApplicationsSubKey.GetValueNames();
											foreach (var nthLaunchAppName in launchApps)
											{
												string launchApp = launchApplicationsSubKey.GetValue(nthLaunchAppName, null) as string;
												productTrackingEntry.LaunchApplications.Add(nthLaunchAppName, launchApp);
											}
										}
									}

									productTrackingEntries_thisIteration.Add(productTrackingEntry);
								}
							}
						}
					}

					// Uses the same driver-record rules as v1.0, here under
					// Software\Intel\SecureDeployment\Drivers, and applies the TrackingVersion
					// override to both the entry and its key.
					using (var intelSdfDriversKey = hklm.OpenSubKey(DriversKeyPath))    // @"Software\Intel\SecureDeployment\Drivers"
					{
						if (intelSdfDriversKey != null)
						{
							var componentGuidStrings = intelSdfDriversKey.GetSubKeyNames();
							foreach (var componentGuidString in componentGuidStrings)
							{
								// Make sure to use a Regex to match tracking entries, instead of BIIF.IsGuid(...) of the full subkey, since
								//   our SecureDeployment v1.0 (Intel SDF, BIIF variant) produced {guid}_{hash} keys and not bare {guid}

								if (!Regex.IsMatch(componentGuidString, @".+_[a-zA-Z0-9]{32}"))
									continue;

								using (var driverTrackingEntryKey = intelSdfDriversKey.OpenSubKey(componentGuidString))
								{
									var trackingVersionString = driverTrackingEntryKey.GetValue("TrackingVersion", null) as string;
									var driverStoreLocation = driverTrackingEntryKey.GetValue("DriverStoreLocation", null) as string;
									var products = driverTrackingEntryKey.GetValue("Products", null) as string[];
									var publishedLocation = driverTrackingEntryKey.GetValue("PublishedLocation", null) as string;

									if (products == null || !products.Any())
										continue;

									var productCodeGuids = new List<Guid>();
									// As in v1.0, ProductCodes holds only the parsed GUIDs, while
									// ProductCodeStrings keeps every raw string.
									foreach (var productCodeString in products)
									{
										Guid productCodeGuid;
										if (Guid.TryParse(productCodeString, out productCodeGuid))
											productCodeGuids.Add(productCodeGuid);
									}

									if (!productCodeGuids.Any())
										continue;

									TrackingVersion trackingVersion = TrackingVersion.SecureDeployment_v1_1;

									int trackingVersionInt;
									if (trackingVersionString != null &&
										Int32.TryParse(trackingVersionString, out trackingVersionInt) &&
										Enum.IsDefined(typeof(TrackingVersion), trackingVersionInt))
									{
										trackingVersion = (TrackingVersion)trackingVersionInt;
									}

									var driverTrackingEntry = new DriverTrackingEntry()
									{
										TrackingVersion = trackingVersion,
										DriverStoreLocation = driverStoreLocation,
										ProductCodes = productCodeGuids,
										ProductCodeStrings = products.ToList(),    // reqd for list-to-list-coalesce match
										PublishedLocation = publishedLocation,
										ComponentGuid = default(Guid),
										TrackingKey = new TrackingEntryKey()
										{
											TrackingVersion = trackingVersion,
											View = registryView,
											Root = Microsoft.Deployment.WindowsInstaller.RegistryRoot.LocalMachine,
											Key = Path.Combine(DriversKeyPath, componentGuidString),
											Name = null,
											Value = null
										}
									};

									driverTrackingEntries_thisIteration.Add(driverTrackingEntry);
								}

							}
						}
					}
				}

				// The same per-view join as in the v1.0 reader, matching drivers to products by
				// ProductCode.
				foreach (var productTrackingEntry in productTrackingEntries_thisIteration)
				{
					if (productTrackingEntry.ProductCode == default(Guid))
						continue;

					foreach (var driverTrackingEntry in driverTrackingEntries_thisIteration)
					{
						if (driverTrackingEntry.ProductCodes == null || driverTrackingEntry.ProductCodes.Count == 0)
							continue;

						foreach (var driverProductCode in driverTrackingEntry.ProductCodes)
						{
							if (driverProductCode == default(Guid))
								continue;

							if (driverProductCode.Equals(productTrackingEntry.ProductCode))
							{
								productTrackingEntry.TrackedDrivers.Add(driverTrackingEntry);
								driverTrackingEntry.TrackedProducts.Add(productTrackingEntry);
							}
						}
					}
				}

				productTrackingEntries.AddRange(productTrackingEntries_thisIteration.Distinct());
			}

			return productTrackingEntries.Distinct().ToList();
		}


		/// <summary>
		/// Logs the query parameters, then every product followed by its own drivers, then the flat
		/// driver list, so a linked driver is printed once per product and again in the list; the
		/// registry is scanned once for each of the two queries.
		/// </summary>
		public static void OutputAllEntriesToLog(
			TrackingVersion trackingVersion = TrackingVersion.Unknown, 
			params RegistryView[] registryViews)
		{
			// Any exception from the queries or the logging is written through Log.WriteException
			// and not rethrown, so a failed dump leaves callers unaffected.
			try
			{
				Log.WriteLine("Outputting all tracking entries");
				Log.WriteLine("  Tracking version: " + trackingVersion.ToString());
				// Shows null and empty separately, even though the readers treat both as meaning
				// both views.
				Log.WriteLine("  Registry views: {0}", (registryViews == null ? "<null>" : (registryViews.Length == 0 ? "<empty>" : string.Join("|", registryViews))));
				Log.WriteLine("");

				var productTrackingEntries = Tracking.GetProductTrackingEntries(trackingVersion, registryViews);
				var driverTrackingEntries = Tracking.GetDriverTrackingEntries(trackingVersion, registryViews);

				Log.WriteLine("");
				Log.WriteLine("All Product Tracking Entries: " + productTrackingEntries.Count.ToString());
				Log.WriteLine("--------------------------------");

				foreach (var productTrackingEntry in productTrackingEntries)
				{
					Tracking.OutputProductEntryToLog(productTrackingEntry);
				}

				Log.WriteLine("");
				Log.WriteLine("All Driver Tracking Entries: " + driverTrackingEntries.Count.ToString());
				Log.WriteLine("--------------------------------");

				foreach (var driverTrackingEntry in driverTrackingEntries)
				{
					Tracking.OutputDriverEntryToLog(driverTrackingEntry);
				}
			}
			catch (Exception ex)
			{
				Log.WriteException(ex, "Exception occured within OutputAllEntriesToLog.");
			}
		}

		private static void OutputProductEntryToLog(ProductTrackingEntry entry)
		{
			try
			{
				// The hash code in hex tags the BEGIN and END lines, so driver blocks nested
				// inside can be matched to their product in the log.
				Log.WriteLine(string.Format("-- ProductTrackingEntry_{0:X} - BEGIN --", entry.GetHashCode()));
				Log.WriteLine("TrackingVersion:       {0}", entry.TrackingVersion.ToString());
				Log.WriteLine("UpgradeCode:           {0}", entry.UpgradeCode.ToString());
				Log.WriteLine("ProductCode:           {0}", entry.ProductCode.ToString());
				Log.WriteLine("PackageCode:           {0}", entry.PackageCode.ToString());
				Log.WriteLine("ProductName:           {0}", (entry.ProductName ?? "<null>"));
				Log.WriteLine("ProductVersion:        {0}", (entry.ProductVersion ?? "<null>"));
				Log.WriteLine("SetupFrameworkVersion: {0}", (entry.SetupFrameworkVersion ?? "<null>"));
				Log.WriteLine("CustomSetupVersion:    {0}", (entry.CustomSetupVersion ?? "<null>"));
				Log.WriteLine("InstallFolder:         {0}", (entry.InstallFolder ?? "<null>"));
				Log.WriteLine("BundleProviderKey:     {0}", (entry.BundleProviderKey ?? "<null>"));
				Log.WriteLine("BundleArpPath:         {0}", (entry.BundleArpPath ?? "<null>"));
				Log.WriteLine("MsiArpPath:            {0}", (entry.MsiArpPath ?? "<null>"));

				// Any null text field is logged as <null>, so an absent registry value can be told
				// apart from an empty one.
				if (entry.LaunchApplications != null)
				{
					Log.WriteLine("LaunchApplications.Count: {0}", entry.LaunchApplications.Count);

					foreach (var kvp in entry.LaunchApplications)
					{
						Log.WriteLine("LaunchApplication:     {0}: {1}", (kvp.Key ?? "<null>"), (kvp.Value ?? "<null>"));
					}
				}

				Log.WriteLine("");
				Log.WriteLine("TrackingKey.TrackingVersion: {0}", entry.TrackingKey.TrackingVersion.ToString());
				Log.WriteLine("TrackingKey.Key:             {0}", (entry.TrackingKey.FullKeyPath ?? "<null>"));
				Log.WriteLine("TrackingKey.Name:            {0}", (entry.TrackingKey.Name ?? "<null>"));
				Log.WriteLine("TrackingKey.Value:           {0}", (entry.TrackingKey.Value ?? "<null>"));

				// Each tracked driver is printed in full inside the product block through
				// OutputDriverEntryToLog.
				if (entry.TrackedDrivers != null)
				{
					Log.WriteLine("");
					Log.WriteLine("TrackedDrivers.Count: {0}", entry.TrackedDrivers.Count);

					foreach (var driverEntry in entry.TrackedDrivers)
					{
						Tracking.OutputDriverEntryToLog(driverEntry);
					}
				}

				Log.WriteLine(string.Format("-- ProductTrackingEntry_{0:X} - END --", entry.GetHashCode()));
			}
			catch (Exception ex)
			{
				Log.WriteException(ex, "Exception occured within OutputProductEntryToLog.");
			}
		}

		/// <summary>
		/// Prints one driver entry. It is called for the flat list and inside product blocks, and
		/// it catches its own exceptions, so one failing entry does not stop the loop that called
		/// it.
		/// </summary>
		private static void OutputDriverEntryToLog(DriverTrackingEntry entry)
		{
			try
			{
				Log.WriteLine(string.Format("-- DriverTrackingEntry_{0:X} - BEGIN --", entry.GetHashCode()));
				Log.WriteLine("TrackingVersion:       {0}", entry.TrackingVersion.ToString());
				Log.WriteLine("ComponentGuid:         {0}", entry.ComponentGuid.ToString());
				Log.WriteLine("DriverStoreLocation:   {0}", (entry.DriverStoreLocation ?? "<null>"));
				Log.WriteLine("PublishedLocation:     {0}", (entry.PublishedLocation ?? "<null>"));
				Log.WriteLine("TrackedProducts.Count: {0}", entry.TrackedProducts.Count);

				// Only the parsed GUIDs are printed; the raw ProductCodeStrings are not logged.
				if (entry.ProductCodes != null)
				{
					Log.WriteLine("");
					Log.WriteLine("ProductCodes.Count: {0}", entry.ProductCodes.Count);

					foreach (var productCode in entry.ProductCodes)
					{
						Log.WriteLine("ProductCodes:       {0}", productCode.ToString());
					}
				}

				Log.WriteLine("");
				Log.WriteLine("TrackingKey.TrackingVersion: {0}", entry.TrackingKey.TrackingVersion.ToString());
				Log.WriteLine("TrackingKey.View:            {0}", entry.TrackingKey.View.ToString());
				Log.WriteLine("TrackingKey.Key:             {0}", (entry.TrackingKey.FullKeyPath ?? "<null>"));
				Log.WriteLine("TrackingKey.Name:            {0}", (entry.TrackingKey.Name ?? "<null>"));
				Log.WriteLine("TrackingKey.Value:           {0}", (entry.TrackingKey.Value ?? "<null>"));

				Log.WriteLine(string.Format("-- DriverTrackingEntry_{0:X} - END --", entry.GetHashCode()));
			}
			catch (Exception ex)
			{
				Log.WriteException(ex, "Exception occured within OutputDriverEntryToLog.");
			}
		}
	}
}
