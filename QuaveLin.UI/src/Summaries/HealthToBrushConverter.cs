using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace QuaveLin.UI.Summaries
{
    /// <summary>
    /// A converter intended to convert the drive's percentage health to a colors.
    /// </summary>
    public class HealthToBrushConverter : IValueConverter
    {
        /// <summary>
        /// Gets/Set the color for drive with degraded health.
        /// </summary>
        public SolidColorBrush Degraded { get; set; }

        /// <summary>
        /// Gets/Set the color for a drive with warning health.
        /// </summary>
        public SolidColorBrush Warning { get; set; }

        /// <summary>
        /// Gets/Set the color for a drive with healthy health.
        /// </summary>
        public SolidColorBrush Healthy { get; set; }

        /// <summary>
        /// Converts the given value to a <see cref="SolidColorBrush"/>
        /// </summary>
        /// <param name="value">The Health value.</param>
        /// <param name="targetType">The Brush target type, unused.</param>
        /// <param name="parameter">The parameters, unused.</param>
        /// <param name="culture">The culture, unused.</param>
        /// <returns>The color for the given health.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value means there is no reading yet, so nothing is drawn.
            if (value == null)
            {
                return Brushes.Transparent;
            }
            else
            {
                int health;
                if (value is int)
                {
                    health = (int)value;
                }
                else
                {
                    // Any non-int binding makes WPF fall back to the target's default value.
                    return DependencyProperty.UnsetValue;
                }

                // -1 is the "not yet scanned" value that Summary starts with, so nothing is
                // coloured.
                if (health == -1)
                {
                    return Brushes.Transparent;
                }
                else if (health <= 5)
                {
                    return Degraded;
                }
                else if (health <= 50)
                {
                    return Warning;
                }
                return Healthy;
            }
        }

        /// <summary>
        /// Unimplemented.
        /// </summary>
        /// <param name="value">Unused.</param>
        /// <param name="targetType">Unused.</param>
        /// <param name="parameter">Unused.</param>
        /// <param name="culture">Unused.</param>
        /// <returns>UnsetValue</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return DependencyProperty.UnsetValue;
        }
    }
}
