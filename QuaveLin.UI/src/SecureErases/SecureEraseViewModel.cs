/*
 * View model for one device's secure erase with two commands: cancel goes straight to the feature,
 * while run first awaits a warning prompt and starts the feature only after the prompt gives a
 * result.
 */
using QuaveLin.UI.Devices;
using QuaveLin.UI.Features;
using QuaveLin.UI.Helpers;
using MvvmHelpers.Commands;
using MvvmHelpers.Interfaces;
using Prism.Commands;
using System.Windows.Input;
using Unity;
using UnitySecureEraseFeatureViewModelFactory = QuaveLin.UI.Helpers.IFeatureViewModelFactory<QuaveLin.UI.SecureErases.ISecureErase, QuaveLin.UI.SecureErases.SecureEraseViewModel>;
using Microsoft.Extensions.Logging;
using NotifyObject = QuaveLin.UI.Helpers.NotifyBase;

namespace QuaveLin.UI.SecureErases
{
    public class SecureEraseViewModel : FeatureViewModel<ISecureErase, SecureEraseViewModel>
    {
        /// <summary>
        /// The Dependency attribute asks Unity for the IPrompt registered under the name
        /// "SecureErase", which is what nameof(SecureErase) yields.
        /// </summary>
        public SecureEraseViewModel(IDevice device, ISecureErase feature, [Dependency(nameof(SecureErase))] IPrompt warningPrompt, ILogger<SecureEraseViewModel> logger, UnitySecureEraseFeatureViewModelFactory featureViewModelFactory) :
            base(device, feature, featureViewModelFactory)
        {
            CancelCommand = new DelegateCommand(() =>
            {
                logger.LogDebug("Cancel requested");
                Feature.Cancel();
            });

            RunCommand = new AsyncCommand(async () =>
            {
                logger.LogDebug("Displaying warning prompt");
                var result = await warningPrompt.Show();
                // A null prompt result returns early, so Feature.Run is never reached and nothing
                // is erased.
                if (result is null) return;
                logger.LogDebug("Running feature");
                await Feature.Run();
            });
        }

        public ICommand CancelCommand { get; }

        public IAsyncCommand RunCommand { get; }
    }
}
