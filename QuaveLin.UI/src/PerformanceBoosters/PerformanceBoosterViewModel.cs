/*
 * Exposes two commands for one drive's performance booster. RunCommand shows the injected warning
 * prompt, waits for its answer, and only then runs the feature. CancelCommand passes straight
 * through to the feature's Cancel. Both commands are built once in the constructor, and the prompt
 * is held only by the run command's closure.
 */
using QuaveLin.UI.Devices;
using QuaveLin.UI.Features;
using QuaveLin.UI.Helpers;
using MvvmHelpers.Commands;
using MvvmHelpers.Interfaces;
using Prism.Commands;
using System.Windows.Input;
using Unity;
using Microsoft.Extensions.Logging;

namespace QuaveLin.UI.PerformanceBoosters
{
    public class PerformanceBoosterViewModel : FeatureViewModel<IPerformanceBooster, PerformanceBoosterViewModel>
    {
        /// <summary>
        /// The prompt comes from the Unity registration named "PerformanceBooster", which must exist.
        /// </summary>
        public PerformanceBoosterViewModel(IDevice device, IPerformanceBooster feature, [Dependency(nameof(PerformanceBooster))] IPrompt warningPrompt, ILogger<PerformanceBoosterViewModel> logger, IFeatureViewModelFactory<IPerformanceBooster, PerformanceBoosterViewModel> featureViewModelFactory) :
            base(device, feature, featureViewModelFactory)
        {
            CancelCommand = new DelegateCommand(() =>
            {
                logger.LogDebug("Cancel requested");
                Feature.Cancel();
            });

            // Feature.Run is awaited inside the lambda, so the command's task completes when the
            // booster run ends, not when the prompt closes.
            RunCommand = new AsyncCommand(async () =>
            {
                logger.LogDebug("Displaying warning prompt");
                var result = await warningPrompt.Show();
                // A null result means the warning was dismissed; the booster runs only after a
                // non-null answer.
                if (result is null) return;
                logger.LogDebug("Running feature");
                await Feature.Run();
            });
        }

        public ICommand CancelCommand { get; }

        public IAsyncCommand RunCommand { get; }
    }
}
