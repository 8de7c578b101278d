/*
 * A view model for one diagnostic scan feature on a device. It exposes run and cancel commands
 * that call into the feature, logging each request. It shows the feature's FastScan setting
 * reversed, as IsFullScan, and gives filtered views of the feature's scans by type.
 */
using QuaveLin.UI.Devices;
using MvvmHelpers.Commands;
using Prism.Commands;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using QuaveLin.UI.Features;
using QuaveLin.UI.Helpers;
using Microsoft.Extensions.Logging;
using MvvmHelpers.Interfaces;

namespace QuaveLin.UI.DiagnosticScans
{
    public class DiagnosticScanViewModel : FeatureViewModel<IDiagnosticScan, DiagnosticScanViewModel>
    {
        public DiagnosticScanViewModel(
            IDevice device, 
            IDiagnosticScan feature, 
            ILogger<DiagnosticScanViewModel> logger,
            IFeatureViewModelFactory<IDiagnosticScan, DiagnosticScanViewModel> featureViewModelFactory) : base(device, feature, featureViewModelFactory)
        {
            CancelCommand = new DelegateCommand(() =>
            {
                logger.LogDebug($"Cancel requested");
                Feature.Cancel();
            });
            // AsyncCommand awaits Feature.Run, so the command completes only when the run does.
            RunCommand = new AsyncCommand(async () =>
            {
                logger.LogDebug($"Running feature");
                await Feature.Run();
            });
        }

        public bool IsFullScan
        {
            get => !Feature.FastScan;
            // The setter writes to the feature and raises a change for IsFullScan itself, so a
            // binding sees the new value at once.
            set
            {
                Feature.FastScan = !value;
                RaisePropertyChanged();
            }
        }

        public IAsyncCommand RunCommand { get; }

        public ICommand CancelCommand { get; }

        /// <summary>
        /// Feature.Scans is filtered again on every read, so the bound list shows the scans as they
        /// are at that moment.
        /// </summary>
        public IEnumerable<DataIntegrityScan> DataIntegrityScans => Feature.Scans.OfType<DataIntegrityScan>();

        public IEnumerable<ReadScan> ReadScans => Feature.Scans.OfType<ReadScan>();
    }
}
