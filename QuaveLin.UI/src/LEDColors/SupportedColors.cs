namespace QuaveLin.UI.LEDColors
{
    /// <summary>
    /// The LED colours a drive offers; each name is the string the toolkit takes and reports. The
    /// first is shown when the drive reports none.
    /// </summary>
    public enum SupportedColors
    {
        Blue,
        Green,
        Red,
        White,
        Off
    }
}
