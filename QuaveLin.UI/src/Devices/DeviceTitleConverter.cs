/*
 * Converts a device to a short display title. It uses the marketing string with " Series" removed,
 * or the model number when the marketing string is blank, and then strips the brand prefixes. For
 * example, "Intel SSD ABC Series" becomes "SSD ABC". A null value or a non-device gives
 * UnsetValue.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace QuaveLin.UI.Devices
{
    public class DeviceTitleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || value == DependencyProperty.UnsetValue)
                return DependencyProperty.UnsetValue;
            if (value is not IDevice device)
                return DependencyProperty.UnsetValue;
            var model = !string.IsNullOrWhiteSpace(device.TDKMarketingString) ? device.TDKMarketingString.Replace(" Series", "") : device.ModelNumber;
            // The replacements run in order and are case-sensitive, so only these three exact
            // spellings are removed, wherever they appear in the string.
            return model.Replace("Intel(R) ", "").Replace("Intel ", "").Replace("INTEL ", "");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return DependencyProperty.UnsetValue;
        }
    }
}
