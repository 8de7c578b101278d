using System.Threading.Tasks;
using MaterialDesignThemes.Wpf;

namespace QuaveLin.UI.Helpers
{
    /// <summary>
    /// Shows dialogs in the dialog host of the main window.
    /// </summary>
    public class IMASDialogHost : IDialogHost
    {
        /// <summary>
        /// Must match the Identifier of the DialogHost in MainWindow.xaml.
        /// </summary>
        private const string RootDialog = "RootDialog";

        /// <summary>
        /// The dialog asked for last. The host shows one dialog at a time and prompts can come
        /// together (e.g. the identify prompts of several drives on load), so each one is shown
        /// once the one before it is closed.
        /// </summary>
        private static Task last = Task.CompletedTask;

        public Task<object> Show(object content)
        {
            var shown = last.ContinueWith(_ => DialogHost.Show(content, RootDialog), TaskScheduler.FromCurrentSynchronizationContext()).Unwrap();
            last = shown;
            return shown;
        }
    }
}
