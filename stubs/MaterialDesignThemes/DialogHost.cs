// Stands in for MaterialDesignThemes' MaterialDesignThemes.Wpf.DialogHost (the package is not served by the registry).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace MaterialDesignThemes.Wpf
{
    /// <summary>
    /// Shows its content; while a dialog is open, an overlay over the content holds the dialog and
    /// takes every click, so only the dialog can be used.
    /// </summary>
    public class DialogHost : ContentControl
    {
        /// <summary>
        /// Closes the dialog of the host it is executed in; its parameter is the dialog's result.
        /// </summary>
        public static readonly RoutedCommand CloseDialogCommand = new RoutedCommand();

        public static readonly DependencyProperty IdentifierProperty =
            DependencyProperty.Register(nameof(Identifier), typeof(object), typeof(DialogHost));

        public static readonly DependencyProperty IsOpenProperty =
            DependencyProperty.Register(nameof(IsOpen), typeof(bool), typeof(DialogHost));

        public static readonly DependencyProperty DialogContentProperty =
            DependencyProperty.Register(nameof(DialogContent), typeof(object), typeof(DialogHost));

        private static readonly HashSet<DialogHost> LoadedInstances = new HashSet<DialogHost>();

        private TaskCompletionSource<object> dialogResult;

        static DialogHost()
        {
            // Template: the content (disabled while open, so the keyboard cannot reach it either),
            // and above it the overlay with the dialog centered on a card.
            var root = new FrameworkElementFactory(typeof(Grid));
            root.AppendChild(new FrameworkElementFactory(typeof(ContentPresenter), "PART_Content"));
            var overlay = new FrameworkElementFactory(typeof(Border));
            overlay.SetValue(Border.BackgroundProperty, new SolidColorBrush(Color.FromArgb(0x80, 0, 0, 0)));
            overlay.SetBinding(VisibilityProperty, new Binding(nameof(IsOpen)) { RelativeSource = RelativeSource.TemplatedParent, Converter = new BooleanToVisibilityConverter() });
            var card = new FrameworkElementFactory(typeof(Border));
            card.SetValue(Border.BackgroundProperty, SystemColors.WindowBrush);
            card.SetValue(Border.PaddingProperty, new Thickness(16));
            card.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Center);
            card.SetValue(VerticalAlignmentProperty, VerticalAlignment.Center);
            var dialog = new FrameworkElementFactory(typeof(ContentPresenter));
            dialog.SetBinding(ContentPresenter.ContentProperty, new Binding(nameof(DialogContent)) { RelativeSource = RelativeSource.TemplatedParent });
            card.AppendChild(dialog);
            overlay.AppendChild(card);
            root.AppendChild(overlay);
            var template = new ControlTemplate(typeof(DialogHost)) { VisualTree = root };
            template.Triggers.Add(new Trigger { Property = IsOpenProperty, Value = true, Setters = { new Setter(IsEnabledProperty, false, "PART_Content") } });
            TemplateProperty.OverrideMetadata(typeof(DialogHost), new FrameworkPropertyMetadata(template));
        }

        public DialogHost()
        {
            Loaded += (sender, e) => LoadedInstances.Add(this);
            Unloaded += (sender, e) => LoadedInstances.Remove(this);
            CommandBindings.Add(new CommandBinding(CloseDialogCommand, (sender, e) => Close(e.Parameter), (sender, e) => e.CanExecute = IsOpen));
        }

        public object Identifier
        {
            get => GetValue(IdentifierProperty);
            set => SetValue(IdentifierProperty, value);
        }

        public bool IsOpen
        {
            get => (bool)GetValue(IsOpenProperty);
            set => SetValue(IsOpenProperty, value);
        }

        public object DialogContent
        {
            get => GetValue(DialogContentProperty);
            set => SetValue(DialogContentProperty, value);
        }

        /// <summary>
        /// Shows <paramref name="content"/> in the loaded host whose Identifier equals
        /// <paramref name="dialogIdentifier"/>; completes with the parameter of
        /// <see cref="CloseDialogCommand"/> when the dialog is closed (null without one).
        /// </summary>
        public static Task<object> Show(object content, object dialogIdentifier)
        {
            var host = LoadedInstances.FirstOrDefault(h => Equals(h.Identifier, dialogIdentifier));
            if (host == null)
                throw new InvalidOperationException($"No loaded DialogHost has the Identifier '{dialogIdentifier}'.");
            if (host.IsOpen)
                throw new InvalidOperationException("The DialogHost is already open.");
            host.dialogResult = new TaskCompletionSource<object>();
            host.DialogContent = content;
            host.IsOpen = true;
            // The dialog's buttons asked CanExecute of the close command before they were inside
            // the host; without a new query they stay disabled until the next input.
            CommandManager.InvalidateRequerySuggested();
            return host.dialogResult.Task;
        }

        private void Close(object parameter)
        {
            IsOpen = false;
            DialogContent = null;
            dialogResult.TrySetResult(parameter);
        }
    }
}
