namespace QuaveLin.UI.Settings
{
    /// <summary>
    /// One value per theme folder under Resources; the first is used when nothing is stored.
    /// </summary>
    public enum MASTheme
    {
        Light,
        Dark
    }
}
