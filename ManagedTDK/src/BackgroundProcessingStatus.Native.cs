/*
 * Reads the drive's background-processing state through a native telemetry object; once
 * ReleaseTelemetry frees that object, Status reports TelemetryFailed.
 */
namespace ManagedTDK
{
	public partial class BackgroundProcessingStatus
	{
		/// <summary>
		/// Asks the drive now: BackgroundProcessRunning, BackgroundProcessNotRunning or
		/// TelemetryFailed.
		/// </summary>
		public unsafe Interfaces.IStatus Status
		{
			get
			{
				if (telemetry == null)
					return FeatureStatusCodes.TelemetryFailed;
				Toolkit.core.Status result;
				Toolkit.features.telemetry.Telemetry.state(telemetry, Toolkit.core.Status.init(&result));
				// Keeps this object, and the telemetry it owns, reachable until the native call
				// has returned.
				System.GC.KeepAlive(this);
				return new Status(&result);
			}
		}

		public unsafe void ReleaseTelemetry()
		{
			if (telemetry != null)
			{
				Toolkit.features.telemetry.Telemetry.destroy(telemetry);
				NativeAllocator.Free(telemetry, 248);
				// Nulled so that a second release does nothing.
				telemetry = null;
			}
		}
	}
}
