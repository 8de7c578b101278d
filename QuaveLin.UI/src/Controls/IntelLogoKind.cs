namespace QuaveLin.UI.Controls
{
    /// <summary>
    /// The logo variant a DeviceHeader draws.
    /// </summary>
    public enum IntelLogoKind
    {
        ClassicBlueFullColor
    }
}
