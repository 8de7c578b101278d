using System.Collections.Generic;
using QuaveLin.UI.Devices;
using QuaveLin.UI.Features;
using QuaveLin.UI.Helpers;
using MvvmHelpers.Commands;
using MvvmHelpers.Interfaces;
using Unity;
using Microsoft.Extensions.Logging;

namespace QuaveLin.UI.Identifies
{
    public class IdentifyViewModel : FeatureViewModel<IIdentify, IdentifyViewModel>
    {
        /// <summary>
        /// The prompt comes from the Unity registration named "Identify"; it tells that the data
        /// could not be read.
        /// </summary>
        public IdentifyViewModel(IDevice device, IIdentify feature, [Dependency(nameof(Identify))] IPrompt warningPrompt, ILogger<IdentifyViewModel> logger, IFeatureViewModelFactory<IIdentify, IdentifyViewModel> featureViewModelFactory) :
            base(device, feature, featureViewModelFactory)
        {
            RefreshCommand = new AsyncCommand(async () =>
            {
                logger.LogDebug($"Refreshing identify data for {device.ModelNumber}");
                // Feature.Fail is read after the run, so the warning prompt appears only once the
                // run has finished.
                await Feature.Run();
                if (Feature.Fail)
                {
                    await warningPrompt.Show();
                }
            });
        }

        /// <summary>
        /// Returns the feature's own collection; this getter makes no copy.
        /// </summary>
        public ICollection<IIdentifyItem> Items => Feature.Items;

        public IAsyncCommand RefreshCommand { get; }
    }
}
