// Stands in for the setup engine (WiX Burn): the host program. It reads a bundle description file
// (see example/), takes the engine's command-line switches, sets up the variables, writes the
// application data file, loads the setup application through WiX's BootstrapperApplicationFactory the
// way the engine does, and carries out what the application asks for. Its exit code is the one the
// application passes to Quit.
//   mono Burn.exe <bundle description> [/quiet] [/passive] [/norestart] [/uninstall] ... [Name=Value] [other arguments]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;

using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Microsoft.Win32;

namespace Burn
{
	internal static class Program
	{
		private static readonly XNamespace DataNamespace = "http://schemas.microsoft.com/wix/2010/BootstrapperApplicationData";

		private static int Main(string[] args)
		{
			if (args.Length == 0 || !File.Exists(args[0]))
			{
				Console.Error.WriteLine("Usage: Burn.exe <bundle description> [setup switches]");
				return 87;
			}

			var description = Description.Load(args[0]);
			var action = LaunchAction.Install;
			var display = Display.Full;
			var restart = Restart.Unknown;
			var relation = RelationType.None;
			string layoutDirectory = null;
			string log = null;
			var rest = new List<string>();
			var assignments = new List<string>();

			for (var i = 1; i < args.Length; i++)
			{
				var arg = args[i];
				var isSwitch = arg.StartsWith("/") || arg.StartsWith("-");
				var name = isSwitch ? arg.Substring(1).ToLowerInvariant() : null;

				switch (name)
				{
					case "q": case "quiet": case "s": case "silent":
						display = Display.None;
						break;
					case "passive":
						display = Display.Passive;
						break;
					case "norestart":
						restart = Restart.Never;
						break;
					case "forcerestart":
						restart = Restart.Always;
						break;
					case "promptrestart":
						restart = Restart.Prompt;
						break;
					case "uninstall":
						action = LaunchAction.Uninstall;
						break;
					case "repair":
						action = LaunchAction.Repair;
						break;
					case "modify":
						action = LaunchAction.Modify;
						break;
					case "help": case "?": case "h":
						action = LaunchAction.Help;
						break;
					case "layout":
						action = LaunchAction.Layout;

						// The folder is optional; "/word" is the next switch, "/dir/..." an absolute folder.
						if (i + 1 < args.Length && !args[i + 1].StartsWith("-") && !(args[i + 1].StartsWith("/") && args[i + 1].IndexOf('/', 1) < 0))
						{
							layoutDirectory = args[++i];
						}

						break;
					case "l": case "log":
						log = Path.GetFullPath(args[++i]);
						break;
					case "burn.related.upgrade":
						relation = RelationType.Upgrade;
						break;
					case "burn.related.detect":
						relation = RelationType.Detect;
						break;
					case "burn.related.addon":
						relation = RelationType.Addon;
						break;
					case "burn.related.patch":
						relation = RelationType.Patch;
						break;
					case "burn.related.update":
						relation = RelationType.Update;
						break;
					default:
						// Everything else is the application's; Name=Value also sets a variable.
						if (!isSwitch && arg.IndexOf('=') > 0)
						{
							assignments.Add(arg);
						}

						rest.Add(arg.Contains(" ") ? "\"" + arg + "\"" : arg);
						break;
				}
			}

			// The engine's default is to prompt; without a display nobody can be asked about a restart.
			if (restart == Restart.Unknown)
			{
				restart = display < Display.Full ? Restart.Automatic : Restart.Prompt;
			}

			log = log ?? Path.Combine(Path.GetTempPath(), $"{description.Name.Replace(" ", "_")}_{DateTime.Now:yyyyMMddHHmmss}.log");
			var engine = new Engine(description, log);
			SetVariables(engine, description, action, log, assignments);
			SeedRegistry(engine, description);
			HoldMutexes(engine, description);

			var command = (object)default(Command);
			SetField(command, "action", action);
			SetField(command, "display", display);
			SetField(command, "restart", restart);
			SetField(command, "wzCommandLine", string.Join(" ", rest));
			SetField(command, "relation", relation);
			SetField(command, "wzLayoutDirectory", layoutDirectory);
			var unboxed = (Command)command;

			engine.Write("Engine", $"Bundle: {description.Name} {description.Version}, action: {action}, display: {display}, restart: {restart}, relation: {relation}, command line: {string.Join(" ", rest)}");

			IBootstrapperApplication application = new BootstrapperApplicationFactory().Create(engine, ref unboxed);
			engine.Application = application;
			WriteApplicationData(description, Path.Combine(Path.GetDirectoryName(application.GetType().Assembly.Location), "BootstrapperApplicationData.xml"));

			// The engine thread makes every callback; the application runs on a thread of its own.
			var engineThread = new Thread(engine.Run) { Name = "Engine" };
			engineThread.Start();
			application.OnStartup();
			engineThread.Join();

			return 0;
		}

		private static void SetField(object command, string name, object value)
		{
			typeof(Command).GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(command, value);
		}

		private static void SetVariables(Engine engine, Description description, LaunchAction action, string log, List<string> assignments)
		{
			var programFiles = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
			programFiles = string.IsNullOrEmpty(programFiles) ? "/opt/" : programFiles.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;

			engine.Variables["WixBundleName"] = description.Name;
			engine.Variables["WixBundleVersion"] = description.Version;
			engine.Variables["WixBundleInstalled"] = description.Installed ? 1L : 0L;
			engine.Variables["WixBundleElevated"] = 1L;
			engine.Variables["WixBundleAction"] = (long)action;
			engine.Variables["WixBundleLog"] = log;
			engine.Variables["WixBundleOriginalSource"] = description.OriginalSource;
			engine.Variables["WixBundleOriginalSourceFolder"] = description.PayloadFolder + Path.DirectorySeparatorChar;
			engine.Variables["ProgramFilesFolder"] = programFiles;
			engine.Variables["ProgramFiles64Folder"] = programFiles;

			foreach (var variable in description.Variables)
			{
				engine.Variables[(string)variable.Attribute("Name")] = Variables.FromDescription((string)variable.Attribute("Value"), (string)variable.Attribute("Type"));
			}

			foreach (var assignment in assignments)
			{
				var index = assignment.IndexOf('=');
				engine.Variables[assignment.Substring(0, index)] = assignment.Substring(index + 1);
			}
		}

		// What the machine holds in the registry for the application to find (under Mono, the store named
		// by MONO_REGISTRY_PATH): a key alone, or a value in it.
		private static void SeedRegistry(Engine engine, Description description)
		{
			foreach (var entry in description.Registry)
			{
				var root = (string)entry.Attribute("Root") == "HKCU" ? Registry.CurrentUser : Registry.LocalMachine;

				using (var key = root.CreateSubKey((string)entry.Attribute("Key")))
				{
					var name = (string)entry.Attribute("Name");

					if (name != null)
					{
						var kind = Description.Parse((string)entry.Attribute("Kind"), RegistryValueKind.String);
						var value = (string)entry.Attribute("Value");
						key.SetValue(name, kind == RegistryValueKind.DWord ? (object)int.Parse(value) : value, kind);
					}
				}

				engine.Write("Engine", $"Registry: {root.Name}\\{entry.Attribute("Key").Value} {entry.Attribute("Name")?.Value}");
			}
		}

		// Another setup holding a mutex: a thread of this process takes it and keeps it until the end.
		private static void HoldMutexes(Engine engine, Description description)
		{
			foreach (var name in description.HeldMutexes)
			{
				using (var held = new ManualResetEvent(false))
				{
					new Thread(() =>
					{
						var mutex = new Mutex(true, name);
						held.Set();
						Thread.Sleep(Timeout.Infinite);
						GC.KeepAlive(mutex);
					}) { IsBackground = true }.Start();

					held.WaitOne();
				}

				engine.Write("Engine", "Held by another setup: mutex " + name);
			}
		}

		private static void WriteApplicationData(Description description, string path)
		{
			var data = new XElement(DataNamespace + "BootstrapperApplicationData");

			foreach (var package in description.Packages)
			{
				data.Add(new XElement(DataNamespace + "WixPackageProperties",
					new XAttribute("Package", package.Id),
					Optional("DisplayName", package.Attribute("DisplayName")),
					Optional("ProductCode", package.Attribute("ProductCode")),
					Optional("UpgradeCode", package.Attribute("UpgradeCode")),
					Optional("Version", package.Attribute("Version"))));

				foreach (var feature in package.Element.Elements("Feature"))
				{
					data.Add(new XElement(DataNamespace + "WixPackageFeatureInfo",
						new XAttribute("Package", package.Id),
						new XAttribute("Feature", (string)feature.Attribute("Id"))));
				}

				foreach (var payload in package.Payloads)
				{
					data.Add(new XElement(DataNamespace + "WixPayloadProperties",
						new XAttribute("Payload", payload.Id),
						new XAttribute("Package", package.Id),
						new XAttribute("Name", payload.Name),
						Optional("DownloadUrl", payload.DownloadUrl)));
				}
			}

			new XDocument(data).Save(path);
		}

		private static XAttribute Optional(string name, string value)
		{
			return value == null ? null : new XAttribute(name, value);
		}
	}
}
