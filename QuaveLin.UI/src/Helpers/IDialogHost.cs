using System.Threading.Tasks;

namespace QuaveLin.UI.Helpers
{
    /// <summary>
    /// Shows content in a modal dialog; the result is the close parameter, null when dismissed.
    /// </summary>
    public interface IDialogHost
    {
        Task<object> Show(object content);
    }
}
