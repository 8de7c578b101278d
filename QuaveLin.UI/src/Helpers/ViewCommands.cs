using System.Windows;
using System.Windows.Input;

namespace QuaveLin.UI.Helpers
{
    /// <summary>
    /// Attached commands that a view runs when it is loaded or unloaded (the views' Load/Unload
    /// commands).
    /// </summary>
    public static class ViewCommands
    {
        public static readonly DependencyProperty LoadedProperty
            = DependencyProperty.RegisterAttached("Loaded", typeof(ICommand), typeof(ViewCommands), new PropertyMetadata(null, OnLoadedChanged));

        public static ICommand GetLoaded(DependencyObject element) => (ICommand)element.GetValue(LoadedProperty);

        public static void SetLoaded(DependencyObject element, ICommand value) => element.SetValue(LoadedProperty, value);

        public static readonly DependencyProperty UnloadedProperty
            = DependencyProperty.RegisterAttached("Unloaded", typeof(ICommand), typeof(ViewCommands), new PropertyMetadata(null, OnUnloadedChanged));

        public static ICommand GetUnloaded(DependencyObject element) => (ICommand)element.GetValue(UnloadedProperty);

        public static void SetUnloaded(DependencyObject element, ICommand value) => element.SetValue(UnloadedProperty, value);

        /// <summary>
        /// Setting the property back to null leaves the handler attached; Execute then finds no
        /// command and does nothing.
        /// </summary>
        private static void OnLoadedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Hooked once per element; the command is read when the event fires.
            if (d is FrameworkElement element)
            {
                // Removing before adding keeps a single handler when the command is set again, so
                // it runs once per event.
                element.Loaded -= OnLoaded;
                element.Loaded += OnLoaded;
            }
        }

        /// <summary>
        /// Same hooking as for Loaded, so each Unloaded event runs the command at most once.
        /// </summary>
        private static void OnUnloadedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is FrameworkElement element)
            {
                element.Unloaded -= OnUnloaded;
                element.Unloaded += OnUnloaded;
            }
        }

        private static void OnLoaded(object sender, RoutedEventArgs e) => Execute(GetLoaded((DependencyObject)sender));

        private static void OnUnloaded(object sender, RoutedEventArgs e) => Execute(GetUnloaded((DependencyObject)sender));

        private static void Execute(ICommand command)
        {
            // A null command, or one whose CanExecute is false, is skipped; the parameter is
            // always null.
            if (command is not null && command.CanExecute(null)) command.Execute(null);
        }
    }
}
