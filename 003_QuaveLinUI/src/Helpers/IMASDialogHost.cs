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

        public Task<object> Show(object content)
        {
            return DialogHost.Show(content, RootDialog);
        }
    }
}
