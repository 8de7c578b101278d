using Toolkit.core;

namespace ManagedTDK
{
    /// <summary>
    /// The statuses of category SSD, one for each toolkit code, built once and shared.
    /// </summary>
    public static class SSDStatusCodes
    {
        public static readonly Interfaces.IStatus GenericNVMeError = Status.FromCode(StatusCategory.SSD, (int)SSDCode.GenericNVMeError);
        public static readonly Interfaces.IStatus CommandSpecificNVMeError = Status.FromCode(StatusCategory.SSD, (int)SSDCode.CommandSpecificNVMeError);
    }
}
