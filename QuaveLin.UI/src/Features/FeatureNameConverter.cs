/*
 * Turns the first bound value into a localized title by looking up its runtime type name plus
 * _Title. When no text is found, it falls back to that key.
 */
using QuaveLin.UI.Helpers;
using System;
using System.Windows.Data;

namespace QuaveLin.UI.Features
{
    public class FeatureNameConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returns null for an empty array or a null first value; otherwise a ReadScan
            // instance, for example, gives the key ReadScan_Title.
            if (values?.Length == 0 || values[0] == null)
            {
                return null;
            }

            var featureKey = $"{values[0].GetType().Name}_Title";

            return LocaleText.Instance[featureKey] ?? featureKey;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way only; nothing is converted back.
            return null;
        }
    }
}
