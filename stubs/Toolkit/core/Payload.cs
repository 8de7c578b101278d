// Stands in for the native drive toolkit: a block of raw bytes a command returns, held in
// unmanaged memory.
using System;
using System.Runtime.InteropServices;

namespace Toolkit.core
{
    public unsafe struct Payload
    {
        public byte* data;
        public uint size;

        public static Payload* init(Payload* self)
        {
            self->data = null;
            self->size = 0;
            return self;
        }

        internal static void assign(Payload* self, byte[] bytes)
        {
            destroy(self);
            self->data = (byte*)Marshal.AllocHGlobal(Math.Max(bytes.Length, 1));
            Marshal.Copy(bytes, 0, (IntPtr)self->data, bytes.Length);
            self->size = (uint)bytes.Length;
        }

        internal static byte[] bytes(Payload* self)
        {
            var result = new byte[length(self)];
            if (result.Length > 0)
                Marshal.Copy((IntPtr)self->data, result, 0, result.Length);
            return result;
        }

        public static byte* data_raw(Payload* self)
        {
            return self == null ? null : self->data;
        }

        public static uint length(Payload* self)
        {
            return self == null ? 0 : self->size;
        }

        public static void destroy(Payload* self)
        {
            if (self->data != null)
                Marshal.FreeHGlobal((IntPtr)self->data);
            self->data = null;
            self->size = 0;
        }
    }
}
