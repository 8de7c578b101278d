using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace ManagedTDK
{
    public partial class Status : Interfaces.IStatus, IDisposable
    {
        #region Dispose

        bool isDisposed;

        /// <summary>
        /// Runs only if Dispose was never called.
        /// </summary>
        ~Status() 
        {
            Dispose(false);
        }

        void StatusSanitizeInterface()
        {
            if (!isDisposed)
            {
                this.dispose_cxx_reference();
                isDisposed = true;
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
        {
            if (A_0)
            {
                this.StatusSanitizeInterface();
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

        unsafe Toolkit.core.Status* status;

        /// <summary>
        /// Allocates a 48-byte native buffer and initialises the toolkit status in it; the same
        /// size must be passed to operator_delete.
        /// </summary>
        public unsafe Status()
        {
            isDisposed = false;
            Toolkit.core.Status* new_ = (Toolkit.core.Status*)TDKInterop.operator_new(48uL);
            bool initialised = false;
            Toolkit.core.Status* ret;
            // If initialisation throws, initialised stays false and the finally block frees the
            // buffer, so a failed constructor leaks nothing.
            try
            {
                if (new_ != null)
                {
                    ret = TDKInterop.initialise_TDK_Status(new_);
                    initialised = true;
                }
                else
                {
                    // A failed allocation leaves status null, and Category and Code then pass null
                    // to the toolkit.
                    ret = null;
                    initialised = true;
                }
            }
            finally
            {
                if (!initialised)
                {
                    TDKInterop.operator_delete((void*)new_, 48uL);
                }
            }
            status = ret;

            GC.KeepAlive(this);
        }

        /// <summary>
        /// Stores only the newly initialised buffer, not the argument pointer.
        /// </summary>
        public unsafe Status(Toolkit.core.Status* status)
        {
            isDisposed = false;
            Toolkit.core.Status* new_ = (Toolkit.core.Status*)TDKInterop.operator_new(48uL);
            bool initialised = false;
            Toolkit.core.Status* ret;
            try
            {
                if (new_ != null)
                {
                    ret = TDKInterop.initialise_TDK_Status(new_, status);
                    initialised = true;
                }
                else
                {
                    ret = null;
                    initialised = true;
                }
            }
            finally
            {
                if (!initialised)
                {
                    TDKInterop.operator_delete((void*)new_, 48uL);
                }
            }
            this.status = ret;

            GC.KeepAlive(this);
        }

        public override unsafe int Category
        {
            get
            {
                int _ = Toolkit.core.Status.Category(status);
                // Keeps this object alive until the native read returns, so the finalizer cannot
                // release status during the call.
                GC.KeepAlive(this);
                return _;
            }
        }

        public override unsafe int Code
        {
            get
            {
                int _ = Toolkit.core.Status.Code(status);
                GC.KeepAlive(this);
                return _;
            }
        }
    }
}
