/*
 * Wraps a 248-byte natively allocated telemetry object, initialised against the device's handle
 * and released through Dispose. ReleaseResources checks isDisposed, so repeated Dispose calls
 * release the telemetry only once.
 */
using System;

namespace ManagedTDK
{
	public partial class BackgroundProcessingStatus : IDisposable 
	{
		bool isDisposed = false;
		Device device;
		unsafe Toolkit.features.telemetry.Telemetry *telemetry;
		
		public unsafe BackgroundProcessingStatus(Device device, bool createBackgroundWorker)
		{
			this.device = device;
			// The block size 248 must match the size passed to NativeAllocator.Free below.
			telemetry = (Toolkit.features.telemetry.Telemetry*)(NativeAllocator.Allocate(248));
			bool initialised = false;
			try 
			{ 
				if (telemetry != null) 
				{
					telemetry = Toolkit.features.telemetry.Telemetry.init(telemetry, this.device.getDevice(), true, false, createBackgroundWorker==true?3u:0);
					initialised = true;
				}
				else
				{
					telemetry = null;
					initialised = true;
				}
			}
			finally
			{
				// Frees the block only when init threw, so a failed construction does not leak the
				// allocation.
				if (!initialised)
				{
					NativeAllocator.Free(telemetry, 248);
				}
			}

			GC.KeepAlive(this);
		}

		private void ReleaseResources()
		{
			if (isDisposed == false)
			{
				ReleaseTelemetry();
				isDisposed = true;
			}
		}

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose(bool disposing) 
		{
			if (disposing) 
			{
				ReleaseResources();
			}
			else 
			{
				ReleaseResources();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	} 
}
