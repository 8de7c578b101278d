using System.Collections.Generic;
using QuaveLin.UI.Features;

namespace QuaveLin.UI.DiagnosticScans
{
    /// <summary>
    /// Runs the scans of a device in turn.
    /// </summary>
    public interface IDiagnosticScan : IRunnableFeature
    {
        List<IScan> Scans { get; }

        bool FastScan { get; set; }
    }
}
