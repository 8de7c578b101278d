/*
 * A multi-binding converter that returns true when every bound value is the same object as the
 * first one.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace QuaveLin.UI.Converters
{
    public class MultiValueEqualityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var firstValue = values?.FirstOrDefault();
            // Comparing as objects checks references, so two equal numbers boxed separately count
            // as different. An empty array gives true, and a null array gives null.
            return values?.All(v => v == firstValue);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
