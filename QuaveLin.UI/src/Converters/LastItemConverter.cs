/*
 * A multi-binding converter that tells whether an item is the last item of an ItemsControl. It
 * needs exactly three values: the item, the ItemsControl and an int. Any missing or mistyped
 * value, or an empty control, gives UnsetValue rather than false.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace QuaveLin.UI.Converters
{
    public class LastItemConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null)
                return DependencyProperty.UnsetValue;
            if (values.Length != 3)
                return DependencyProperty.UnsetValue;
            var cont = values[0];
            if (cont == null)
                return DependencyProperty.UnsetValue;
            if (values[1] is not ItemsControl ic)
                return DependencyProperty.UnsetValue;
            if (ic.Items.Count == 0)
                return DependencyProperty.UnsetValue;
            if (values[2] is not int index)
                return DependencyProperty.UnsetValue;
            var lastItem = ic.Items[ic.Items.Count - 1];
            // Both operands are typed object, so == compares references. The item matches only if
            // it is the very same instance that sits last in Items.
            return cont == lastItem;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
