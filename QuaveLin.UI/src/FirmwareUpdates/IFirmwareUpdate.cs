using QuaveLin.UI.Features;

namespace QuaveLin.UI.FirmwareUpdates
{
    /// <summary>
    /// Adds no members; the type alone marks a feature as a firmware update.
    /// </summary>
    public interface IFirmwareUpdate : IRunnableFeature
    {
    }
}
