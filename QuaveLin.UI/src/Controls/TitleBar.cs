using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace QuaveLin.UI.Controls
{
    /// <summary>
    /// Title bar of the borderless main window: title, minimize, maximize/restore and close, acting
    /// on the window that holds the control.
    /// </summary>
    public class TitleBar : Control
    {
        public static readonly DependencyProperty WindowStateProperty
            = DependencyProperty.Register(nameof(WindowState), typeof(WindowState), typeof(TitleBar), new PropertyMetadata(WindowState.Normal));

        /// <summary>
        /// The window's state, so the template can show maximize or restore.
        /// </summary>
        public WindowState WindowState
        {
            get => (WindowState)GetValue(WindowStateProperty);
            set => SetValue(WindowStateProperty, value);
        }

        static TitleBar()
        {
            // Makes the control use its default style keyed by its own type.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TitleBar), new FrameworkPropertyMetadata(typeof(TitleBar)));
        }

        public TitleBar()
        {
            CommandBindings.Add(new CommandBinding(SystemCommands.MinimizeWindowCommand, (sender, e) => SystemCommands.MinimizeWindow(Window.GetWindow(this))));
            CommandBindings.Add(new CommandBinding(SystemCommands.MaximizeWindowCommand, (sender, e) => SystemCommands.MaximizeWindow(Window.GetWindow(this))));
            CommandBindings.Add(new CommandBinding(SystemCommands.RestoreWindowCommand, (sender, e) => SystemCommands.RestoreWindow(Window.GetWindow(this))));
            CommandBindings.Add(new CommandBinding(SystemCommands.CloseWindowCommand, (sender, e) => SystemCommands.CloseWindow(Window.GetWindow(this))));
        }
    }
}
