// Stands in for the setup engine (WiX Burn): the bundle description file it runs from. It holds what
// the engine would find in its own manifest and on the machine: variables, the package chain with
// the detected states and what executing each package reports, related bundles and related MSI
// packages, approved executables, registry values seen by the setup application, and injected failures.
//   <Bundle Name Version Installed="yes|no" OriginalSource="setup file beside this one">
//     <Variable Name Value [Type="numeric|string|version"] />
//     <Package Id State="Absent|Present|..." [ProductCode UpgradeCode Version DisplayName]
//              [Hr="0x80070643"] [Restart="RestartRequired|RestartInitiated"]>
//       <Payload Id Name="relative\path" [Cached="yes"] [DownloadUrl] [DownloadHr="0x80072EE7"] />
//       <RelatedMsi ProductCode Version Operation /> <Feature Id State />
//       <Message Type="ActionStart|Info|..." [Text] [Hint]><Data>...</Data></Message>
//     </Package>
//     <RelatedBundle Id [Relation="Upgrade"] [Tag] Version [Operation] [PerMachine] />
//     <ApprovedExe Id="Package.Application" Key="HKLM key" Value="value holding the path" />
//     <Registry [Root="HKLM|HKCU"] Key [Name Value Kind="String|DWord"] />
//     <HeldMutex Name /> (held by "another setup" for the whole run)
//   </Bundle>
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Burn
{
	internal sealed class Description
	{
		public string Path;
		public string Name;
		public Version Version;
		public bool Installed;
		public string OriginalSource;
		public List<XElement> Variables = new List<XElement>();
		public List<PackageDescription> Packages = new List<PackageDescription>();
		public List<RelatedBundleDescription> RelatedBundles = new List<RelatedBundleDescription>();
		public Dictionary<string, XElement> ApprovedExes = new Dictionary<string, XElement>();
		public List<XElement> Registry = new List<XElement>();
		public List<string> HeldMutexes = new List<string>();

		public static Description Load(string path)
		{
			var root = XDocument.Load(path).Root;
			var description = new Description
			{
				Path = System.IO.Path.GetFullPath(path),
				Name = (string)root.Attribute("Name") ?? "Setup",
				Version = ParseVersion((string)root.Attribute("Version") ?? "1.0.0.0"),
				Installed = IsYes(root.Attribute("Installed")),
			};

			// The setup file the engine ran from; its folder holds the payloads beside the setup.
			var originalSource = (string)root.Attribute("OriginalSource");
			description.OriginalSource = originalSource == null
				? description.Path
				: System.IO.Path.Combine(System.IO.Path.GetDirectoryName(description.Path), originalSource);

			description.Variables.AddRange(root.Elements("Variable"));
			description.Registry.AddRange(root.Elements("Registry"));
			description.HeldMutexes.AddRange(root.Elements("HeldMutex").Select(e => (string)e.Attribute("Name")));

			foreach (var exe in root.Elements("ApprovedExe"))
			{
				description.ApprovedExes[(string)exe.Attribute("Id")] = exe;
			}

			foreach (var element in root.Elements("Package"))
			{
				description.Packages.Add(new PackageDescription(element));
			}

			foreach (var element in root.Elements("RelatedBundle"))
			{
				var version = ParseVersion((string)element.Attribute("Version"));
				var relation = Parse((string)element.Attribute("Relation"), RelationType.Upgrade);

				// Without an explicit operation the engine compares versions, as it does for an upgrade relation.
				var defaultOperation = relation != RelationType.Upgrade ? RelatedOperation.None
					: version < description.Version ? RelatedOperation.MajorUpgrade
					: version > description.Version ? RelatedOperation.Downgrade
					: RelatedOperation.None;

				description.RelatedBundles.Add(new RelatedBundleDescription
				{
					Id = (string)element.Attribute("Id"),
					Relation = relation,
					Tag = (string)element.Attribute("Tag") ?? string.Empty,
					PerMachine = element.Attribute("PerMachine") == null || IsYes(element.Attribute("PerMachine")),
					Version = version,
					Operation = Parse((string)element.Attribute("Operation"), defaultOperation),
				});
			}

			return description;
		}

		public string PayloadFolder => System.IO.Path.GetDirectoryName(this.OriginalSource);

		// Payload names are relative paths written with '\', as in the engine's manifest.
		public string PayloadPath(PayloadDescription payload) => System.IO.Path.Combine(this.PayloadFolder, payload.Name.Replace('\\', System.IO.Path.DirectorySeparatorChar));

		public static bool IsYes(XAttribute attribute)
		{
			var value = (string)attribute;
			return value == "1" || string.Equals(value, "yes", StringComparison.OrdinalIgnoreCase)
				|| string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
		}

		public static T Parse<T>(string value, T defaultValue) where T : struct
		{
			return value == null ? defaultValue : (T)Enum.Parse(typeof(T), value, true);
		}

		public static int ParseHResult(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return 0;
			}

			return value.StartsWith("0x", StringComparison.OrdinalIgnoreCase)
				? unchecked((int)uint.Parse(value.Substring(2), NumberStyles.HexNumber))
				: int.Parse(value, CultureInfo.InvariantCulture);
		}

		public static Version ParseVersion(string value)
		{
			var version = Version.Parse(value.TrimStart('v', 'V'));
			return new Version(version.Major, version.Minor, Math.Max(0, version.Build), Math.Max(0, version.Revision));
		}
	}

	internal sealed class PackageDescription
	{
		public readonly XElement Element;
		public readonly string Id;
		public PackageState State;
		public readonly int HResult;
		public readonly ApplyRestart Restart;
		public readonly List<PayloadDescription> Payloads;

		public PackageDescription(XElement element)
		{
			this.Element = element;
			this.Id = (string)element.Attribute("Id");
			this.State = Description.Parse((string)element.Attribute("State"), PackageState.Absent);
			this.HResult = Description.ParseHResult((string)element.Attribute("Hr"));
			this.Restart = Description.Parse((string)element.Attribute("Restart"), ApplyRestart.None);
			this.Payloads = element.Elements("Payload").Select(e => new PayloadDescription
			{
				Id = (string)e.Attribute("Id"),
				Name = (string)e.Attribute("Name"),
				Cached = Description.IsYes(e.Attribute("Cached")),
				DownloadUrl = (string)e.Attribute("DownloadUrl"),
				// There is no network here: a download from anywhere but a local file fails with this code.
				DownloadHResult = e.Attribute("DownloadHr") == null ? unchecked((int)0x80072EE7) : Description.ParseHResult((string)e.Attribute("DownloadHr")),
			}).ToList();
		}

		public string Attribute(string name) => (string)this.Element.Attribute(name);
	}

	internal sealed class PayloadDescription
	{
		public string Id;
		public string Name;
		public bool Cached;
		public string DownloadUrl;
		public int DownloadHResult;
	}

	internal sealed class RelatedBundleDescription
	{
		public string Id;
		public RelationType Relation;
		public string Tag;
		public bool PerMachine;
		public Version Version;
		public RelatedOperation Operation;
	}
}
