/*
 * Exposes the toolkit's driver error codes as shared IStatus instances, each wrapped once when the
 * class is first used, so UI code can compare feature results against them.
 */
using ManagedTDK;

namespace QuaveLin.UI.Features
{
    public static class DriverStatusCodes
    {
        public static readonly IStatus GeneralMSFTDriverError = new Status(ManagedTDK.DriverStatusCodes.GeneralMSFTDriverError);
        public static readonly IStatus GeneralNSGDriverError = new Status(ManagedTDK.DriverStatusCodes.GeneralNSGDriverError);
        public static readonly IStatus GeneralRSTDriverError = new Status(ManagedTDK.DriverStatusCodes.GeneralRSTDriverError);
    }
}
