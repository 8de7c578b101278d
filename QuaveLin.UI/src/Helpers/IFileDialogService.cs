namespace QuaveLin.UI.Helpers
{
    /// <summary>
    /// Asks the user for a file; Path holds the choice after ShowDialog returned true.
    /// </summary>
    public interface IFileDialogService
    {
        bool ShowDialog(string filter, string fileName);

        string Path { get; }
    }
}
