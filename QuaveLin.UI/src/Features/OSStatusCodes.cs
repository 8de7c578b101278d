/*
 * Exposes the toolkit's OS ioctl error code as a shared IStatus, wrapped once on first use.
 */
using ManagedTDK;

namespace QuaveLin.UI.Features
{
    public static class OSStatusCodes
    {
        public static readonly IStatus GeneralIoctlError = new Status(ManagedTDK.OSStatusCodes.GeneralIoctlError);
    }
}
