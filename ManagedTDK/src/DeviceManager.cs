/*
 * Wraps a native device manager pointer and a managed device list, and can render that list as one
 * text report. GetDevices hands out the list itself, so callers see and can change the same
 * instance that toString walks. Explicit Dispose releases the native reference once, and the
 * finalizer releases it directly.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using Interfaces;

namespace ManagedTDK
{
    public partial class DeviceManager : IDeviceManager, IDisposable
    {
        #region Dispose

        bool isDisposed;

        ~DeviceManager()
        {
            Dispose(false);
        }

        void ReleaseResources()
        {
            if (!isDisposed)
            {
                this.dispose_cxx_reference();
                isDisposed = true;
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.ReleaseResources();
            }
            else
            {
                this.dispose_cxx_reference();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        unsafe Toolkit.core.DeviceManager* deviceManager;

        List<IDevice> devices;

        public virtual List<IDevice> GetDevices()
        {
            return devices;
        }

        /// <summary>
        /// Does not override Object.ToString. Starts with a newline and puts a dashed line and a
        /// blank line before each device. An empty list yields just "\n", and two devices yield
        /// "\n", separator, first device, separator, second device.
        /// </summary>
        public string toString()
        {
            var text = "\n";
            IDevice device;
            var enumerator = devices.GetEnumerator();
            if (enumerator.MoveNext())
            {
                do
                {
                    device = enumerator.Current;
                    text = text + "---------------------------------------------\n\n";

                    text = text + device.ToString();
                }
                while (enumerator.MoveNext());
            }
            GC.KeepAlive(this);
            return text;
        }
    }
}
