using QuaveLin.UI.Helpers;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace QuaveLin.UI.Summaries
{
    /// <summary>
    /// A converter intended to convert the drive's percentage health to text.
    /// </summary>
    public class HealthToTextConverter : IMultiValueConverter
    {
        /// <summary>
        /// Gets/Sets the key to be used for text when the drive's health 
        /// is degraded.
        /// </summary>
        public string DegradedLocaleKey { get; set; }

        /// <summary>
        /// Gets/Sets the key to be used for text when the drive's health 
        /// is healthy.
        /// </summary>
        public string HealthyLocaleKey { get; set; }

        /// <summary>
        /// Gets/Sets the key to be used for text when the drive's health 
        /// is in the warning range.
        /// </summary>
        public string WarningLocaleKey { get; set; }


        /// <summary>
        /// Converts the given value to text.
        /// </summary>
        /// <param name="values">The array representing the Health value and the Culture.</param>
        /// <param name="targetType">Unused.</param>
        /// <param name="parameter">Unused.</param>
        /// <param name="culture">Unused.</param>
        /// <returns>The text for the given health.</returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The designer gets placeholder text so it never touches LocaleText.
            if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                return "Healthy?Text";
            }

            if (values == null)
                return null;

            // Expects exactly [health, culture]; the culture is bound only so the text is
            // re-evaluated when the language changes.
            if (values.Length != 2)
                return DependencyProperty.UnsetValue;

            object healthValue = values[0];

            // UnsetValue comes up while a binding is still resolving, so no text is shown yet.
            if (healthValue == null || healthValue == DependencyProperty.UnsetValue)
                return null;

            int health;
            if (healthValue is int)
            {
                health = (int)healthValue;
            }
            else
            {
                return DependencyProperty.UnsetValue;
            }

            if (!(values[1] is CultureInfo))
            {
                return DependencyProperty.UnsetValue;
            }

            // -1 is the unscanned value and gives no text; the other bands match
            // HealthToBrushConverter (at most 5, at most 50, above that).
            if (health == -1)
            {
                return null;
            }
            else if (health <= 5)
            {
                // A null or unknown key goes to LocaleText unchanged, so each key property must be
                // set in XAML.
                return LocaleText.Instance[DegradedLocaleKey];
            }
            else if (health <= 50)
            {
                return LocaleText.Instance[WarningLocaleKey];
            }
            return LocaleText.Instance[HealthyLocaleKey];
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
