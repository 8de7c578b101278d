using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace QuaveLin.UI.Helpers
{
    /// <summary>
    /// Dispatches to the application's dispatcher, looked up on each call because view models are
    /// built on worker threads.
    /// </summary>
    public class AppDispatcher : IDispatcher
    {
        public Task Invoke(Func<Task> callback, DispatcherPriority priority)
        {
            var application = Application.Current;
            // Without an application there is no UI thread to go to, so the callback runs here.
            if (application == null)
                return callback();
            return application.Dispatcher.InvokeAsync(callback, priority).Task.Unwrap();
        }
    }
}
