using System.Threading.Tasks;
using QuaveLin.UI.Smarts;

namespace QuaveLin.UI.Helpers
{
    /// <summary>
    /// Exports drive data in a format to a file; false when the export failed.
    /// </summary>
    public interface IExportService
    {
        Task<bool> Export(string command, Format format, string path);
    }
}
