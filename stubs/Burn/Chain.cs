// Stands in for the setup engine (WiX Burn): detecting, planning and applying the package chain. It makes
// the callbacks the engine makes, in the engine's order, and reports the planned and executed states;
// nothing is installed, each package reports the outcome its description gives.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Burn
{
	internal sealed class Chain
	{
		private const int UserExit = unchecked((int)0x80070642);
		private const int FileNotFound = unchecked((int)0x80070002);

		private readonly Engine engine;
		private readonly Dictionary<string, ActionState> executes = new Dictionary<string, ActionState>();
		private readonly Dictionary<string, RequestState> relatedBundleStates = new Dictionary<string, RequestState>();
		private LaunchAction plannedAction;

		public Chain(Engine engine)
		{
			this.engine = engine;
		}

		private IBootstrapperApplication Application => this.engine.Application;

		private Description Description => this.engine.Description;

		public void Detect()
		{
			this.engine.Write("Engine", "Detect begin");
			this.Application.OnDetectBegin(this.Description.Installed, this.Description.Packages.Count);

			foreach (var bundle in this.Description.RelatedBundles)
			{
				this.Application.OnDetectRelatedBundle(bundle.Id, bundle.Relation, bundle.Tag, bundle.PerMachine, Variables.VersionToLong(bundle.Version), bundle.Operation);
			}

			foreach (var package in this.Description.Packages)
			{
				this.Application.OnDetectPackageBegin(package.Id);

				foreach (var related in package.Element.Elements("RelatedMsi"))
				{
					this.Application.OnDetectRelatedMsiPackage(package.Id, (string)related.Attribute("ProductCode"), true,
						Variables.VersionToLong(Description.ParseVersion((string)related.Attribute("Version"))),
						Description.Parse((string)related.Attribute("Operation"), RelatedOperation.None));
				}

				foreach (var feature in package.Element.Elements("Feature"))
				{
					this.Application.OnDetectMsiFeature(package.Id, (string)feature.Attribute("Id"), Description.Parse((string)feature.Attribute("State"), FeatureState.Absent));
				}

				this.Application.OnDetectPackageComplete(package.Id, 0, package.State);
			}

			this.engine.Write("Engine", "Detect complete");
			this.Application.OnDetectComplete(0);
		}

		public void Plan(LaunchAction action)
		{
			this.engine.Write("Engine", "Plan begin: " + action);
			this.plannedAction = action;
			this.executes.Clear();
			this.relatedBundleStates.Clear();
			this.Application.OnPlanBegin(this.Description.Packages.Count);

			foreach (var package in this.Description.Packages)
			{
				var requested = action == LaunchAction.Install ? RequestState.Present
					: action == LaunchAction.Modify ? RequestState.Present
					: action == LaunchAction.Repair ? RequestState.Repair
					: action == LaunchAction.Uninstall ? RequestState.Absent
					: action == LaunchAction.Layout || action == LaunchAction.Cache ? RequestState.Cache
					: RequestState.None;

				this.Application.OnPlanPackageBegin(package.Id, ref requested);

				var present = package.State == PackageState.Present;
				var execute = requested == RequestState.Present && !present ? ActionState.Install
					: requested == RequestState.Present && action == LaunchAction.Modify ? ActionState.Modify
					: requested == RequestState.Repair ? (present ? ActionState.Repair : ActionState.Install)
					: (requested == RequestState.Absent || requested == RequestState.ForceAbsent) && present ? ActionState.Uninstall
					: ActionState.None;
				var rollback = execute == ActionState.Install ? ActionState.Uninstall
					: execute == ActionState.Uninstall ? ActionState.Install
					: ActionState.None;

				this.executes[package.Id] = execute;
				this.Application.OnPlanPackageComplete(package.Id, 0, package.State, requested, execute, rollback);
				this.engine.Write("Engine", $"Planned package: {package.Id}, state: {package.State}, requested: {requested}, execute: {execute}, rollback: {rollback}");
			}

			foreach (var bundle in this.Description.RelatedBundles)
			{
				// An older bundle of the same upgrade family is removed by an install; others stay.
				var state = action == LaunchAction.Install && bundle.Relation == RelationType.Upgrade && bundle.Operation == RelatedOperation.MajorUpgrade
					? RequestState.Absent
					: RequestState.None;

				this.Application.OnPlanRelatedBundle(bundle.Id, ref state);
				this.relatedBundleStates[bundle.Id] = state;
				this.engine.Write("Engine", $"Planned related bundle: {bundle.Id}, relation: {bundle.Relation}, requested: {state}");
			}

			this.engine.Write("Engine", "Plan complete");
			this.Application.OnPlanComplete(0);
		}

		public void Apply()
		{
			this.engine.Write("Engine", "Apply begin");
			var restart = ApplyRestart.None;
			var hr = this.Application.OnApplyBegin() == Result.Cancel ? UserExit : 0;

			if (hr == 0)
			{
				this.Application.OnApplyPhaseCount(2);
				this.Application.OnElevate();
				this.Application.OnRegisterBegin();
				this.Application.OnRegisterComplete(0);

				hr = this.Cache();
			}

			if (hr == 0)
			{
				hr = this.Execute(ref restart);
			}

			this.Application.OnUnregisterBegin();
			this.Application.OnUnregisterComplete(0);
			this.engine.Write("Engine", $"Apply complete: 0x{hr:X8}, restart: {restart}");
			this.Application.OnApplyComplete(hr, restart);
		}

		private int Cache()
		{
			var hr = 0;
			this.Application.OnCacheBegin();

			// Packages that will be installed or repaired need their payloads in the cache first.
			foreach (var package in this.Description.Packages.Where(p => this.ExecuteOf(p.Id) is ActionState.Install or ActionState.Repair or ActionState.Modify))
			{
				this.Application.OnCachePackageBegin(package.Id, package.Payloads.Count, 0);

				foreach (var payload in package.Payloads)
				{
					// Any payload not marked cached goes straight to OnResolveSource in this stub,
					// whereas the engine first looks for the file beside the bundle and asks the
					// application only when it is not found there.
					if (!payload.Cached)
					{
						hr = this.Acquire(package, payload);
					}

					if (hr == 0)
					{
						this.Application.OnCacheVerifyBegin(package.Id, payload.Id);
						// Verification always succeeds here and no file is checked or copied,
						// unlike the engine, which checks each acquired payload against the hash
						// in its manifest before caching it.
						this.Application.OnCacheVerifyComplete(package.Id, payload.Id, 0, (int)Result.None);
					}
					else
					{
						break;
					}
				}

				this.Application.OnCachePackageComplete(package.Id, hr, (int)Result.None);

				if (hr != 0)
				{
					break;
				}
			}

			this.Application.OnCacheComplete(hr);
			return hr;
		}

		private int Acquire(PackageDescription package, PayloadDescription payload)
		{
			var local = this.Description.PayloadPath(payload);
			int hr;

			do
			{
				this.Application.OnCacheAcquireBegin(package.Id, payload.Id, CacheOperation.Copy, local);

				// The payload is not in the cache: the application says where to take it from.
				switch (this.Application.OnResolveSource(package.Id, payload.Id, local, payload.DownloadUrl))
				{
					case Result.Retry:
						// A local source set through SetLocalSource only has to exist; this stub
						// neither copies it into the cache nor checks its contents.
						hr = this.engine.LocalSources.TryGetValue(package.Id + "/" + payload.Id, out var source) && File.Exists(source) ? 0 : FileNotFound;
						this.engine.Write("Engine", $"Acquire {package.Id}/{payload.Id} from {source}: 0x{hr:X8}");
						break;
					case Result.Download:
						// Unlike the engine, which downloads the payload from its URL, this stub
						// counts a download as done only when the URL is a file URL naming an
						// existing file, and otherwise returns the description's DownloadHResult.
						hr = Uri.TryCreate(payload.DownloadUrl, UriKind.Absolute, out var url) && url.IsFile && File.Exists(url.LocalPath) ? 0 : payload.DownloadHResult;
						this.engine.Write("Engine", $"Download {package.Id}/{payload.Id} from {payload.DownloadUrl}: 0x{hr:X8}");
						break;
					default:
						hr = FileNotFound;
						this.engine.Write("Engine", $"No source for {package.Id}/{payload.Id}");
						break;
				}
			}
			while (this.Application.OnCacheAcquireComplete(package.Id, payload.Id, hr, (int)Result.None) == Result.Retry && hr != 0);

			return hr;
		}

		private int Execute(ref ApplyRestart restart)
		{
			var uninstall = this.plannedAction == LaunchAction.Uninstall;
			var packages = this.Description.Packages.Where(p => this.ExecuteOf(p.Id) != ActionState.None).ToList();
			var bundles = this.Description.RelatedBundles.Where(b => this.relatedBundleStates.TryGetValue(b.Id, out var s) && s == RequestState.Absent).Select(b => b.Id).ToList();

			if (uninstall)
			{
				packages.Reverse();
			}

			var hr = 0;
			var count = packages.Count + bundles.Count;
			var done = 0;
			this.Application.OnExecuteBegin(count);

			// Related bundles to remove go before the packages on uninstall and after them otherwise.
			var order = uninstall
				? bundles.Select(b => (b, (PackageDescription)null)).Concat(packages.Select(p => (p.Id, p)))
				: packages.Select(p => (p.Id, p)).Concat(bundles.Select(b => (b, (PackageDescription)null)));

			foreach (var (id, package) in order)
			{
				var overall = ++done * 100 / Math.Max(1, count);
				hr = package == null ? this.RemoveRelatedBundle(id, overall) : this.ExecutePackage(package, overall, ref restart);

				if (hr != 0)
				{
					// The first failure ends the chain here and the rollback actions worked out in
					// Plan are never run, whereas the engine rolls back the packages it has
					// already executed when a later one fails.
					break;
				}
			}

			this.Application.OnExecuteComplete(hr);
			return hr;
		}

		private int RemoveRelatedBundle(string id, int overall)
		{
			if (this.Application.OnExecutePackageBegin(id, true) == Result.Cancel)
			{
				this.Application.OnExecutePackageComplete(id, UserExit, ApplyRestart.None, (int)Result.None);
				return UserExit;
			}

			this.engine.Write("Engine", "Executed related bundle: " + id + ", Uninstall");
			this.Application.OnProgress(100, overall);
			this.Application.OnExecutePackageComplete(id, 0, ApplyRestart.None, (int)Result.None);
			return 0;
		}

		private int ExecutePackage(PackageDescription package, int overall, ref ApplyRestart restart)
		{
			while (true)
			{
				var canceled = this.Application.OnExecutePackageBegin(package.Id, true) == Result.Cancel
					|| this.Application.OnExecuteProgress(package.Id, 0, overall) == Result.Cancel
					|| this.Application.OnProgress(0, overall) == Result.Cancel;

				foreach (var message in package.Element.Elements("Message"))
				{
					if (canceled)
					{
						break;
					}

					var data = message.Elements("Data").Select(d => d.Value).ToArray();
					canceled = this.Application.OnExecuteMsiMessage(package.Id, Description.Parse((string)message.Attribute("Type"), InstallMessage.Info),
						(int?)message.Attribute("Hint") ?? 0, (string)message.Attribute("Text") ?? string.Join(" ", data), data.Length, data, (int)Result.None) == Result.Cancel;
				}

				canceled = canceled
					|| this.Application.OnExecuteProgress(package.Id, 100, overall) == Result.Cancel
					|| this.Application.OnProgress(100, overall) == Result.Cancel;

				var hr = canceled ? UserExit : package.HResult;

				if (hr != 0 && !canceled)
				{
					// The package failed: the application may ask to try it again.
					var code = hr & 0xFFFF;
					var answer = this.Application.OnError(ErrorType.WindowsInstaller, package.Id, code, $"Package {package.Id} failed: 0x{hr:X8}", 0, 0, new string[0], (int)Result.None);

					if (answer == Result.Retry)
					{
						this.engine.Write("Engine", "Retrying package: " + package.Id);
						continue;
					}
				}

				var packageRestart = hr == 0 ? package.Restart : ApplyRestart.None;
				this.engine.Write("Engine", $"Executed package: {package.Id}, {this.ExecuteOf(package.Id)}: 0x{hr:X8}, restart: {packageRestart}");
				this.Application.OnExecutePackageComplete(package.Id, hr, packageRestart, (int)Result.None);

				if (packageRestart > restart)
				{
					restart = packageRestart;
				}

				return hr;
			}
		}

		private ActionState ExecuteOf(string packageId)
		{
			return this.executes.TryGetValue(packageId, out var execute) ? execute : ActionState.None;
		}
	}
}
