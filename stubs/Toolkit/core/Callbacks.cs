// Stands in for the native drive toolkit: how its long operations call back into the caller
// (progress in percent, and a cancel poll), through function pointers and an opaque context, and
// how they walk a drive's data file block by block.
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace Toolkit.core
{
    internal unsafe delegate void ProgressFunction(void* context, byte progress);

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe delegate bool CanceledFunction(void* context);

    internal unsafe class Callbacks
    {
        readonly ProgressFunction progress;
        readonly CanceledFunction canceled;
        readonly void* context;
        int last = -1;

        /// <summary>
        /// Either function pointer may be zero.
        /// </summary>
        public Callbacks(IntPtr progressFunction, IntPtr canceledFunction, void* context)
        {
            if (progressFunction != IntPtr.Zero)
                progress = function<ProgressFunction>(progressFunction);
            if (canceledFunction != IntPtr.Zero)
                canceled = function<CanceledFunction>(canceledFunction);
            this.context = context;
        }

        /// <summary>
        /// A pointer made from a managed delegate can come back as that delegate, of the caller's
        /// own type (Mono does this); it is then bound again as the toolkit's type.
        /// </summary>
        static T function<T>(IntPtr pointer) where T : class
        {
            var function = Marshal.GetDelegateForFunctionPointer(pointer, typeof(T));
            return function as T ?? (T)(object)Delegate.CreateDelegate(typeof(T), function.Target, function.Method);
        }

        /// <summary>
        /// Reports done/total as a percent, once per change.
        /// </summary>
        public void Report(long done, long total)
        {
            var percent = total <= 0 ? 100 : (int)(done * 100 / total);
            if (percent != last && progress != null)
                progress(context, (byte)percent);
            last = percent;
        }

        public bool Canceled => canceled != null && canceled(context);

        /// <summary>
        /// Reads (or, with zero, overwrites with zeros) every step-th block of [offset,
        /// offset+length) of the drive's data file, reporting progress and polling cancel before
        /// each block. A bad offset inside a read block gives failure; the byte sum of what was
        /// read is returned in sum.
        /// </summary>
        public FeatureCode? Sweep(Drive drive, long offset, long length, int step, bool zero, FeatureCode failure, out long sum)
        {
            sum = 0;
            var path = drive.DataPath;
            if (path == null || !File.Exists(path))
                return FeatureCode.ErrorOpeningFile;
            if (offset < 0 || length < 0 || offset + length > drive.DataSize)
                return FeatureCode.InvalidPartition;
            var bad = drive.BadOffsets;
            System.Threading.Interlocked.Increment(ref drive.Busy);
            try
            {
                using (var file = new FileStream(path, FileMode.Open, zero ? FileAccess.ReadWrite : FileAccess.Read, FileShare.ReadWrite))
                {
                    var block = new byte[Drive.BlockSize];
                    var blocks = (length + Drive.BlockSize - 1) / Drive.BlockSize;
                    for (long i = 0; i < blocks; i += step)
                    {
                        Report(i, blocks);
                        if (Canceled)
                            return FeatureCode.Canceled;
                        var start = offset + i * Drive.BlockSize;
                        var count = (int)Math.Min(Drive.BlockSize, offset + length - start);
                        file.Position = start;
                        if (zero)
                        {
                            file.Write(new byte[count], 0, count);
                            continue;
                        }
                        if (bad.Any(b => b >= start && b < start + count) || file.Read(block, 0, count) != count)
                            return failure;
                        for (var b = 0; b < count; b++)
                            sum += block[b];
                    }
                }
            }
            finally
            {
                System.Threading.Interlocked.Decrement(ref drive.Busy);
            }
            Report(1, 1);
            return null;
        }
    }
}
