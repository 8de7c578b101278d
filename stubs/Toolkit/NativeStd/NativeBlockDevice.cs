// Stands in for the native drive toolkit: its shared handle to one drive. The handle names an
// entry of the toolkit's drive table; each copy holds one reference to it.
namespace NativeStd
{
    public unsafe struct NativeBlockDevice
    {
        public long handle;

        public static NativeBlockDevice* copy(NativeBlockDevice* self, NativeBlockDevice* source)
        {
            self->handle = source->handle;
            Toolkit.core.Drive.AddReference(self->handle);
            return self;
        }

        public static void release(NativeBlockDevice* self)
        {
            Toolkit.core.Drive.Release(self->handle);
            self->handle = 0;
        }
    }
}
