using System.Threading.Tasks;
using QuaveLin.UI.Helpers;

namespace QuaveLin.UI.FirmwareUpdates
{
    /// <summary>
    /// Shows the firmware update warning for a feature; a non-null result means accepted.
    /// </summary>
    public class WarningPromptProvider : IPrompt<IFirmwareUpdate>
    {
        private readonly IDialogHost dialogHost;
        private readonly IFactory<WarningPrompt> viewFactory;

        public WarningPromptProvider(IDialogHost dialogHost, IFactory<WarningPrompt> viewFactory)
        {
            this.dialogHost = dialogHost;
            this.viewFactory = viewFactory;
        }

        public Task<object> Show(IFirmwareUpdate item)
        {
            // The view is made when shown, on the calling (UI) thread, and shows the feature.
            var view = viewFactory.Create();
            view.DataContext = item;
            return dialogHost.Show(view);
        }
    }
}
