using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace ManagedTDK
{
    /// <summary>
    /// Called by the toolkit while a long operation runs, with the context pointer it was given;
    /// progress is in percent.
    /// </summary>
    internal unsafe delegate void ProgressDelegate(void* callingClass, byte progress);

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal unsafe delegate bool IsCanceledDelegate(void* callingClass);

    /// <summary>
    /// One toolkit call that writes its result into the given status.
    /// </summary>
    internal unsafe delegate void ToolkitCall(Toolkit.core.Status* result);

    /// <summary>
    /// The context given to the toolkit with the callbacks: a handle to the wrapper that runs,
    /// written by new_target.
    /// </summary>
#pragma warning disable CS0649
    internal struct ProgressCallbackTarget { public IntPtr handle; }
    internal struct ReadScanCallbackTarget { public IntPtr handle; }
    internal struct SecureEraseCallbackTarget { public IntPtr handle; }
    internal struct FirmwareCallbackTarget { public IntPtr handle; }
    internal struct DiagnosticCallbackTarget { public IntPtr handle; }
#pragma warning restore CS0649

    internal static unsafe class TDKInterop
    {
        public static Toolkit.core.Status* initialise_TDK_Status(Toolkit.core.Status* self)
        {
            return Toolkit.core.Status.init(self);
        }

        public static Toolkit.core.Status* initialise_TDK_Status(Toolkit.core.Status* self, Toolkit.core.Status* source)
        {
            return Toolkit.core.Status.copy(self, source);
        }

        /// <summary>
        /// Native memory for one T; release it with free.
        /// </summary>
        public static T* alloc<T>() where T : unmanaged
        {
            return (T*)NativeAllocator.Allocate((ulong)sizeof(T));
        }

        public static void free<T>(T* p) where T : unmanaged
        {
            NativeAllocator.Free(p, (ulong)sizeof(T));
        }

        /// <summary>
        /// A natively allocated callback target holding a handle to owner; free it with
        /// free_target once the toolkit call has returned.
        /// </summary>
        public static T* new_target<T>(object owner) where T : unmanaged
        {
            T* target = alloc<T>();
            *(IntPtr*)target = GCHandle.ToIntPtr(GCHandle.Alloc(owner));
            return target;
        }

        public static void free_target<T>(T* target) where T : unmanaged
        {
            GCHandle.FromIntPtr(*(IntPtr*)target).Free();
            free(target);
        }

        static object resolve(IntPtr handle)
        {
            return GCHandle.FromIntPtr(handle).Target;
        }

        public static DataIntegrityScan resolve_progress_target(ProgressCallbackTarget* target)
        {
            return (DataIntegrityScan)resolve(target->handle);
        }

        public static ReadScan resolve_read_scan_target(ReadScanCallbackTarget* target)
        {
            return (ReadScan)resolve(target->handle);
        }

        public static SecureErase resolve_secure_erase_target(SecureEraseCallbackTarget* target)
        {
            return (SecureErase)resolve(target->handle);
        }

        public static FirmwareUpdate resolve_firmware_target(FirmwareCallbackTarget* target)
        {
            return (FirmwareUpdate)resolve(target->handle);
        }

        public static DiagnosticScan resolve_diagnostic_target(DiagnosticCallbackTarget* target)
        {
            return (DiagnosticScan)resolve(target->handle);
        }

        /// <summary>
        /// Runs one toolkit call while holding the device's semaphore, so one device runs one
        /// command at a time, and returns its result.
        /// </summary>
        public static Status run(Device device, ToolkitCall call)
        {
            Semaphore block = device.getSemaphore();
            block.WaitOne();
            try
            {
                Toolkit.core.Status result;
                Toolkit.core.Status.init(&result);
                call(&result);
                return new Status(&result);
            }
            finally
            {
                block.Release();
            }
        }

        /// <summary>
        /// Statuses are the same when category and code are.
        /// </summary>
        public static bool same(Interfaces.IStatus a, Interfaces.IStatus b)
        {
            return a.Category == b.Category && a.Code == b.Code;
        }
    }

    internal static unsafe class NativeAllocator
    {
        public static void* Allocate(ulong size)
        {
            return (void*)Marshal.AllocHGlobal((IntPtr)(long)size);
        }

        public static void Free(void* p, ulong size)
        {
            if (p != null)
                Marshal.FreeHGlobal((IntPtr)p);
        }
    }
}
