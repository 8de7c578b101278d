using Toolkit.core;

namespace ManagedTDK
{
    /// <summary>
    /// The statuses of category Driver, one for each toolkit code, built once and shared.
    /// </summary>
    public static class DriverStatusCodes
    {
        public static readonly Interfaces.IStatus GeneralMSFTDriverError = Status.FromCode(StatusCategory.Driver, (int)DriverCode.GeneralMSFTDriverError);
        public static readonly Interfaces.IStatus GeneralNSGDriverError = Status.FromCode(StatusCategory.Driver, (int)DriverCode.GeneralNSGDriverError);
        public static readonly Interfaces.IStatus GeneralRSTDriverError = Status.FromCode(StatusCategory.Driver, (int)DriverCode.GeneralRSTDriverError);
    }
}
