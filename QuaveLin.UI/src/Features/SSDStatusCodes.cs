/*
 * Exposes the toolkit's NVMe error codes as shared IStatus instances, each wrapped once when the
 * class is first used.
 */
using ManagedTDK;

namespace QuaveLin.UI.Features
{
    public static class SSDStatusCodes
    {
        public static readonly IStatus GenericNVMeError = new Status(ManagedTDK.SSDStatusCodes.GenericNVMeError);
        public static readonly IStatus CommandSpecificNVMeError = new Status(ManagedTDK.SSDStatusCodes.CommandSpecificNVMeError);
    }
}
