/*
 * Base for scan items: a background Feature over a toolkit scan object, adding a FastScan flag
 * that is read from and written to that toolkit scan.
 */
using QuaveLin.UI.Devices;
using QuaveLin.UI.Features;
using Microsoft.Extensions.Logging;
using Prism.Events;

namespace QuaveLin.UI.DiagnosticScans
{
    public class DiagnosticScanItem<T> : Feature<T> where T : Interfaces.IScan
    {
        /// <summary>
        /// Passes true for background, so this item's started and stopped events carry the
        /// background flag.
        /// </summary>
        public DiagnosticScanItem(IDevice device, T legacyScanFeature, IEventAggregator eventAggregator, ILogger<DiagnosticScanItem<T>> logger) : base(device, legacyScanFeature, eventAggregator, logger, true)
        {

        }

        public bool FastScan { get => LegacyFeature.FastScan; set => LegacyFeature.FastScan = value; }
    }
}
