using Microsoft.Win32;

namespace QuaveLin.UI.Helpers
{
    /// <summary>
    /// Save dialog; the dialog is made when shown, on the calling (UI) thread.
    /// </summary>
    public class FileDialogService : IFileDialogService
    {
        public string Path { get; private set; }

        public bool ShowDialog(string filter, string fileName)
        {
            var dialog = new SaveFileDialog
            {
                Filter = filter,
                FileName = fileName
            };
            if (dialog.ShowDialog() != true)
                return false;
            Path = dialog.FileName;
            return true;
        }
    }
}
