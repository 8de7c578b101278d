using QuaveLin.UI.Features;

namespace QuaveLin.UI.LEDColors
{
    /// <summary>
    /// The drive's LED colour; setting Color chooses it, Run sends it to the drive.
    /// </summary>
    public interface ILEDColor : IRunnableFeature
    {
        SupportedColors Color { get; set; }
    }
}
