/*
 * A multi-binding converter that maps two booleans, passed and failed, to one of three brushes.
 * The brushes are read from application resources when the converter is created. Any other input
 * shape gives UnsetValue.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows;
using System.Windows.Media;

namespace QuaveLin.UI.Converters
{
    public class PassToColorConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null)
                return DependencyProperty.UnsetValue;
            if (values.Length != 2)
                return DependencyProperty.UnsetValue;
            bool passed, failed;
            // Both values must be boxed bools. A null, for example from an unset binding, gives
            // UnsetValue.
            if (values[0] is bool p)
                passed = p;
            else
                return DependencyProperty.UnsetValue;
            if (values[1] is bool f)
                failed = f;
            else
                return DependencyProperty.UnsetValue;
            // Passed and not failed gives the pass color, and failed gives fail.
            if (passed && !failed)
                return Pass;
            // Neither passed nor failed, as after a cancelled run, maps to the Cancel brush.
            if (!passed && !failed)
                return Cancel;
            // Every case left over has failed set, including passed and failed both true, so
            // failure takes priority.
            return Fail; 
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The initializers run when the converter is constructed, so Application.Current and its
        /// resources must already exist at that point. The setters let XAML replace each brush.
        /// </summary>
        public SolidColorBrush Pass { get; set; } = (SolidColorBrush)Application.Current.Resources["Feature_Passed"];

        public SolidColorBrush Cancel { get; set; } = (SolidColorBrush)Application.Current.Resources["Feature_Canceled"];

        public SolidColorBrush Fail { get; set; } = (SolidColorBrush)Application.Current.Resources["Feature_Failed"];
    }
}
