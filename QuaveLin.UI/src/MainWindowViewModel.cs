/*
 * Holds the window state bound from the view and publishes WindowStateChanged, which
 * MainPanelViewModel subscribes to so it can follow the window.
 */
using QuaveLin.UI.Helpers;
using Prism.Events;
using System.Windows;

namespace QuaveLin.UI
{
    public class MainWindowViewModel : NotifyBase
    {
        private readonly IEventAggregator eventAggregator;
        private WindowState windowState;

        public MainWindowViewModel(IEventAggregator eventAggregator)
        {
            this.eventAggregator = eventAggregator;
        }

        public WindowState WindowState
        {
            get => windowState;
            set
            {
                // Publishes only when SetProperty reports a change, so reassigning the same state
                // sends nothing.
                if (!SetProperty(ref windowState, value))
                    return;
                eventAggregator.GetEvent<WindowStateChanged>().Publish(value);
            }
        }
    }
}
