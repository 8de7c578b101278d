/*
 * A multi-binding converter that returns true only when the first two values are both doubles and
 * the first is greater than or equal to the second. Any other input gives false and never an
 * error. Values after the second are ignored.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace QuaveLin.UI.Converters
{
    public class GreaterThanEqualConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetTypes, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length < 2)
                return false;
            // A boxed int or decimal does not match "is double", so it gives false.
            if (values[0] is double x)
                if (values[1] is double y)
                    return x >= y;
            return false;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
