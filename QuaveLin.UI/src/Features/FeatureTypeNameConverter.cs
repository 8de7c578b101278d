/*
 * Same title lookup as FeatureNameConverter, but the first value is itself a Type, so the key is
 * that type's name plus _Title.
 */
using QuaveLin.UI.Helpers;
using System;
using System.Windows.Data;

namespace QuaveLin.UI.Features
{
    public class FeatureTypeNameConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values?.Length == 0 || values[0] == null)
            {
                return null;
            }

            // typeof(DiagnosticScan), for example, gives DiagnosticScan_Title; the first value
            // must be a Type for the Name lookup to succeed.
            var featureKey = $"{(values[0] as Type).Name}_Title";

            return LocaleText.Instance[featureKey] ?? featureKey;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way only; nothing is converted back.
            return null;
        }
    }
}
