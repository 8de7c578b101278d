using QuaveLin.UI.Features;

namespace QuaveLin.UI.DiagnosticScans
{
    /// <summary>
    /// One scan of a diagnostic scan; a fast scan reads only part of the drive.
    /// </summary>
    public interface IScan : IRunnableFeature
    {
        bool FastScan { get; set; }
    }
}
