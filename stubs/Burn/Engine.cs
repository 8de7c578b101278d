// Stands in for the setup engine (WiX Burn): the engine interface the setup application calls. Variable
// access follows the engine's calling conventions; Detect, Plan, Apply, Quit and LaunchApprovedExe are
// queued and carried out one after the other on the engine thread, which makes every callback.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Microsoft.Win32;

namespace Burn
{
	internal sealed class Engine : IBootstrapperEngine
	{
		private const int NotFound = unchecked((int)0x80070490);
		private const int MoreData = unchecked((int)0x800700EA);
		private const int TypeMismatch = unchecked((int)0x80020005);

		private readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
		private readonly object logLock = new object();
		private readonly string logFile;

		public Engine(Description description, string logFile)
		{
			this.Description = description;
			this.logFile = logFile;
			this.Chain = new Chain(this);
		}

		public Description Description { get; }

		public Variables Variables { get; } = new Variables();

		public Chain Chain { get; }

		public IBootstrapperApplication Application { get; set; }

		public ConcurrentDictionary<string, string> LocalSources { get; } = new ConcurrentDictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		// Carries out the queued requests until Quit; the exit code is what the application passed to Quit.
		public void Run()
		{
			foreach (var request in this.queue.GetConsumingEnumerable())
			{
				try
				{
					request();
				}
				catch (Exception e)
				{
					this.Write("Engine", "The setup application failed in a callback: " + e);
					this.Exit(1603);
				}
			}
		}

		public void Write(string source, string message)
		{
			var line = $"[{DateTime.Now:HH:mm:ss}] {source}: {message}";

			lock (this.logLock)
			{
				Console.WriteLine(line);
				File.AppendAllText(this.logFile, line + Environment.NewLine);
			}
		}

		private void Exit(int code)
		{
			this.Write("Engine", "Exit code: " + code);
			Console.Out.Flush();
			Environment.Exit(code);
		}

		public int GetVariableNumeric(string wzVariable, out long pllValue)
		{
			var value = this.Variables[wzVariable];
			pllValue = 0;

			return value == null ? NotFound : Variables.TryGetNumber(value, out pllValue) ? 0 : TypeMismatch;
		}

		// The value goes into the caller's buffer as UTF-16 with a terminating NUL; when it does not fit,
		// the needed length comes back and the caller asks again with a larger buffer.
		public int GetVariableString(string wzVariable, IntPtr wzValue, ref int pcchValue)
		{
			var value = this.Variables[wzVariable];

			if (value == null)
			{
				return NotFound;
			}

			var text = Variables.AsString(value);

			if (wzValue == IntPtr.Zero || pcchValue < text.Length + 1)
			{
				pcchValue = text.Length + 1;
				return MoreData;
			}

			var chars = (text + "\0").ToCharArray();
			Marshal.Copy(chars, 0, wzValue, chars.Length);
			pcchValue = text.Length;

			return 0;
		}

		public int GetVariableVersion(string wzVariable, out long pqwValue)
		{
			var value = this.Variables[wzVariable];
			pqwValue = 0;

			if (value == null)
			{
				return NotFound;
			}

			if (!Variables.TryGetVersion(value, out var version))
			{
				return TypeMismatch;
			}

			pqwValue = Variables.VersionToLong(version);
			return 0;
		}

		public int FormatString(string wzIn, StringBuilder wzOut, ref int pcchOut)
		{
			return CopyOut(this.Variables.Format(wzIn), wzOut, ref pcchOut);
		}

		private static int CopyOut(string text, StringBuilder output, ref int length)
		{
			if (length < text.Length + 1)
			{
				length = text.Length + 1;
				return MoreData;
			}

			output.Clear().Append(text);
			length = text.Length;

			return 0;
		}

		public void EvaluateCondition(string wzCondition, out bool pf)
		{
			pf = this.Variables.Evaluate(wzCondition);
		}

		public void Log(LogLevel level, string wzMessage)
		{
			this.Write(level.ToString(), wzMessage);
		}

		public void SetLocalSource(string wzPackageOrContainerId, string wzPayloadId, string wzPath)
		{
			this.LocalSources[wzPackageOrContainerId + "/" + wzPayloadId] = wzPath;
			this.Write("Engine", $"Local source of {wzPackageOrContainerId}/{wzPayloadId}: {wzPath}");
		}

		public void SetVariableNumeric(string wzVariable, long llValue)
		{
			this.Variables[wzVariable] = llValue;
		}

		public void SetVariableString(string wzVariable, IntPtr wzValue)
		{
			this.Variables[wzVariable] = wzValue == IntPtr.Zero ? null : Marshal.PtrToStringUni(wzValue);
		}

		public void SetVariableVersion(string wzVariable, long qwValue)
		{
			this.Variables[wzVariable] = Variables.LongToVersion(qwValue);
		}

		public void Detect(IntPtr hwndParent)
		{
			this.queue.Add(this.Chain.Detect);
		}

		public void Plan(LaunchAction action)
		{
			this.queue.Add(() => this.Chain.Plan(action));
		}

		public void Apply(IntPtr hwndParent)
		{
			this.queue.Add(this.Chain.Apply);
		}

		public void Quit(int dwExitCode)
		{
			this.queue.Add(() =>
			{
				var result = this.Application.OnShutdown();
				this.Write("Engine", "Shutdown: " + result + (result == Result.Restart ? " (a restart is asked for; none is done here)" : string.Empty));
				this.Exit(dwExitCode);
			});
		}

		// Approved executables name a registry value holding the program's path; the launch is recorded, not run.
		public void LaunchApprovedExe(IntPtr hwndParent, string wzApprovedExeForElevationId, string wzArguments, int dwWaitForInputIdleTimeout)
		{
			// dwWaitForInputIdleTimeout is ignored and no process is started, so the completion
			// always reports process id 0, where the engine reports the id of the process it
			// started.
			this.queue.Add(() =>
			{
				this.Application.OnLaunchApprovedExeBegin();

				var hr = NotFound;

				if (this.Description.ApprovedExes.TryGetValue(wzApprovedExeForElevationId, out var exe))
				{
					using (var key = Registry.LocalMachine.OpenSubKey((string)exe.Attribute("Key")))
					{
						var path = key?.GetValue((string)exe.Attribute("Value")) as string;
						hr = File.Exists(path) ? 0 : unchecked((int)0x80070002);
						this.Write("Engine", $"LaunchApprovedExe {wzApprovedExeForElevationId}: {path} {wzArguments}");
					}
				}

				this.Application.OnLaunchApprovedExeComplete(hr, 0);
			});
		}

		// The members below are never called by the setup application.
		public void GetPackageCount(out int pcPackages) { throw new NotSupportedException(); }

		public int EscapeString(string wzIn, StringBuilder wzOut, ref int pcchOut) { throw new NotSupportedException(); }

		public void SendEmbeddedError(int dwErrorCode, string wzMessage, int dwUIHint, out int pnResult) { throw new NotSupportedException(); }

		public void SendEmbeddedProgress(int dwProgressPercentage, int dwOverallProgressPercentage, out int pnResult) { throw new NotSupportedException(); }

		public void SetUpdate(string wzLocalSource, string wzDownloadSource, long qwValue, UpdateHashType hashType, byte[] rgbHash, int cbHash) { throw new NotSupportedException(); }

		public void SetDownloadSource(string wzPackageOrContainerId, string wzPayloadId, string wzUrl, string wzUser, string wzPassword) { throw new NotSupportedException(); }

		public void CloseSplashScreen() { throw new NotSupportedException(); }

		public int Elevate(IntPtr hwndParent) { throw new NotSupportedException(); }
	}
}
