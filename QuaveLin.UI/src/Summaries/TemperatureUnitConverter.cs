using QuaveLin.UI.Helpers;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace QuaveLin.UI.Summaries
{
    /// <summary>
    /// A converter intended to convert a temperature reading in celsius to either celsius or farenheight, depending on application settings.
    /// </summary>
    public class TemperatureUnitConverter : IMultiValueConverter
    {
        /// <summary>
        /// The max temperature to be graphed in Celsius
        /// </summary>
        public static readonly double MAX_TEMPERATURE_CELSIUS = 85;

        /// <summary>
        /// Converts the given value with settings to a Temperature.
        /// </summary>
        /// <param name="values">The array representing the actual value, whether we're using Fahrenheit, and the Culture.</param>
        /// <param name="targetType">Unused.</param>
        /// <param name="parameter">Unused.</param>
        /// <param name="culture">Unused.</param>
        /// <returns>The text for the given temperature.</returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The lookup happens on every call, so the "N/A" text follows the current locale.
            string n_a = LocaleText.Instance["N/A"];
            if (values == null)
                return null;

            // Expects [raw temperature string, unit flag, culture]; the culture is bound only to
            // refresh on language change.
            if (values.Length != 3)
                return n_a;

            object value = values[0];

            string rawTemperature;
            if (value == null || value == DependencyProperty.UnsetValue)
            {
                return n_a;
            }
            else if ((rawTemperature = value as string) == null)
            {
                return n_a;
            }

            var conversionValue = values[1];
            bool useCelsius;
            if (conversionValue == null || conversionValue == DependencyProperty.UnsetValue)
            {
                return n_a;
            }
            else if (conversionValue is bool)
            {
                // Despite the XAML naming, true means Celsius and false means Fahrenheit.
                useCelsius = (bool)conversionValue;
            }
            else
            {
                return n_a;
            }

            if (!(values[2] is CultureInfo))
            {
                return n_a;
            }

            int rawTempValue;
            string returnValue;
            try
            {
                // int.Parse throws on text that isn't a number, and the catch below turns that
                // into N/A.
                rawTempValue = int.Parse(rawTemperature);
                
                // Only readings from 1 to 85 °C are shown; 0, negatives and anything above the
                // graph maximum give N/A.
                if (rawTempValue > 0 && rawTempValue <= MAX_TEMPERATURE_CELSIUS)
                {
                    if (useCelsius)
                    {
                        returnValue = String.Format("{0}°C", rawTempValue);
                    }
                    else
                    {
                        // Integer arithmetic truncates: 37 °C becomes 333/5 = 66, plus 32 = 98 °F,
                        // not 98.6.
                        var fTemp = ((rawTempValue * 9) / 5 + 32);
                        returnValue = String.Format("{0}°F", fTemp);
                    }
                }
                else
                {
                    returnValue = n_a;
                }
            }
            catch (Exception)
            {
                returnValue = n_a;
            }

            return returnValue;
        }

        /// <summary>
        /// Unimplemented.
        /// </summary>
        /// <param name="value">Unused.</param>
        /// <param name="targetTypes">Unused.</param>
        /// <param name="parameter">Unused.</param>
        /// <param name="culture">Unused.</param>
        /// <returns>null</returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
