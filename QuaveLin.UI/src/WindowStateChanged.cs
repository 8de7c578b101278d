/*
 * Prism event carrying the main window's new WindowState.
 */
using Prism.Events;
using System.Windows;

namespace QuaveLin.UI
{
    public class WindowStateChanged : PubSubEvent<WindowState>
    {
    }
}
