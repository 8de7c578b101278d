/*
 * Turns a bound Type into a view instance. It searches this assembly for a type named after it
 * plus ContainerView and resolves that type from the Prism container, so each resolve goes through
 * the container's registrations.
 */
using Prism.Ioc;
using System;
using System.Windows;
using System.Windows.Data;

namespace QuaveLin.UI.Features
{
    public class FeatureTypeContainerViewConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Type type = value as Type;

            // A value that is not a Type, including null, yields null rather than an exception.
            if (value == null || type == null)
            {
                return null;
            }

            // A type named DiagnosticScan, for example, looks for DiagnosticScanContainerView; the
            // first match by simple name wins, whatever its namespace.
            string viewName = $"{type.Name}ContainerView";

            foreach (Type assemblyType in GetType().Assembly.GetTypes())
            {
                if (assemblyType.Name == viewName)
                {
                    return ContainerLocator.Container.Resolve(assemblyType);
                }
            }

            // A missing view type is an error, not an empty result, so every bound type needs a
            // matching view class in this assembly.
            throw new NotSupportedException($"Unable to find {viewName} in {GetType().Assembly}");
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return DependencyProperty.UnsetValue;
        }
    }
}
