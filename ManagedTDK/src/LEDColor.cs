/*
 * Wraps a native LED activity feature for one device. SetColor only stores the string in Color,
 * and cancel does nothing. Explicit Dispose releases the native reference once behind isDisposed,
 * and the finalizer calls dispose_cxx_reference directly.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace ManagedTDK
{
    public partial class LEDColor : Interfaces.ILEDColor, IDisposable
    {
        #region Dispose

        bool isDisposed;

        ~LEDColor()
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

        public sealed override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        Device device;

        unsafe Toolkit.features.nvme_features.LEDActivity* led;

        public override void cancel()
        {
        }

        /// <summary>
        /// Accepts any string, including null or an empty one, and stores it unchanged with no
        /// check against known colours.
        /// </summary>
        public override void SetColor(string color)
        {
            Color = color;
        }
    }
}
