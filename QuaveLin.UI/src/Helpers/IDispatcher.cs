using System;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace QuaveLin.UI.Helpers
{
    /// <summary>
    /// Runs work on the UI thread; the returned task completes when the callback's task does.
    /// </summary>
    public interface IDispatcher
    {
        Task Invoke(Func<Task> callback, DispatcherPriority priority);
    }
}
