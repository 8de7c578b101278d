using Toolkit.core;

namespace ManagedTDK
{
    public partial class Status
    {
        /// <summary>
        /// Depends only on category and code.
        /// </summary>
        public override unsafe string Message
        {
            get
            {
                string result = Toolkit.core.Status.message(status);
                System.GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// A status of the given toolkit category and code, for the code classes.
        /// </summary>
        internal static unsafe Status FromCode(StatusCategory category, int code)
        {
            Toolkit.core.Status source;
            Toolkit.core.Status.init(&source, category, code);
            return new Status(&source);
        }

        unsafe void dispose_cxx_reference()
        {
            Toolkit.core.Status* released = status;
            status = null;
            if (released != null)
            {
                Toolkit.core.Status.destroy(released);
                NativeAllocator.Free(released, 48uL);
            }
        }
    }
}
