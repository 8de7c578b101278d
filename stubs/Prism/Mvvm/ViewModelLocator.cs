// Stands in for Prism's Prism.Mvvm.ViewModelLocator (Prism is not served by the registry).
using System.Windows;
using Prism.Ioc;

namespace Prism.Mvvm
{
    /// <summary>
    /// AutoWireViewModel="True" on a view X.Y.FooView (or X.Y.Foo) sets its DataContext to
    /// X.Y.FooViewModel, resolved through <see cref="ContainerLocator.Container"/>.
    /// </summary>
    public static class ViewModelLocator
    {
        public static readonly DependencyProperty AutoWireViewModelProperty =
            DependencyProperty.RegisterAttached("AutoWireViewModel", typeof(bool), typeof(ViewModelLocator), new PropertyMetadata(false, AutoWireViewModelChanged));

        public static bool GetAutoWireViewModel(DependencyObject obj)
        {
            return (bool)obj.GetValue(AutoWireViewModelProperty);
        }

        public static void SetAutoWireViewModel(DependencyObject obj, bool value)
        {
            obj.SetValue(AutoWireViewModelProperty, value);
        }

        private static void AutoWireViewModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(bool)e.NewValue || !(d is FrameworkElement view))
                return;
            var viewType = view.GetType();
            var viewName = viewType.FullName;
            var viewModelType = viewType.Assembly.GetType(viewName + (viewName.EndsWith("View") ? "Model" : "ViewModel"));
            // A view without a view model keeps its DataContext.
            if (viewModelType == null)
                return;
            view.DataContext = ContainerLocator.Container.Resolve(viewModelType);
        }
    }
}
