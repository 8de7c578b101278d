using Toolkit.core;

namespace ManagedTDK
{
    /// <summary>
    /// The statuses of category OS, one for each toolkit code, built once and shared.
    /// </summary>
    public static class OSStatusCodes
    {
        public static readonly Interfaces.IStatus GeneralIoctlError = Status.FromCode(StatusCategory.OS, (int)OSCode.GeneralIoctlError);
    }
}
