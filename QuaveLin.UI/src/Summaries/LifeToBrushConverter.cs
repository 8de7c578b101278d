using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace QuaveLin.UI.Summaries
{
    /// <summary>
    /// A converter intended to convert the drive's percentage life to a colors.
    /// </summary>
    public class LifeToBrushConverter : IValueConverter
    {
        /// <summary>
        /// Gets/Set the color for full colored boxes.
        /// </summary>
        public SolidColorBrush Full { get; set; }

        /// <summary>
        /// Gets/Set the color for full colored boxes under 100.
        /// </summary>
        public SolidColorBrush Under100 { get; set; }

        /// <summary>
        /// Gets/Set the color for half-full colored boxes.
        /// </summary>
        public SolidColorBrush Under75 { get; set; }

        /// <summary>
        /// Gets/Set the color for half-full colored boxes.
        /// </summary>
        public SolidColorBrush Under50 { get; set; }

        /// <summary>
        /// Gets/Set the color for small colored boxes.
        /// </summary>
        public SolidColorBrush Under25 { get; set; }

        /// <summary>
        /// Gets/Set the color for empty colored boxes.
        /// </summary>
        public SolidColorBrush Under5 { get; set; }

        /// <summary>
        /// Converts the given value to a <see cref="SolidColorBrush"/>
        /// </summary>
        /// <param name="value">The Life value.</param>
        /// <param name="targetType">The Brush target type, unused.</param>
        /// <param name="parameter">The parameters, unused.</param>
        /// <param name="culture">The culture, unused.</param>
        /// <returns>The color for the given life.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return Brushes.Transparent;
            }
            else
            {
                int life;
                if (value is int)
                {
                    life = (int)value;
                }
                else
                {
                    return DependencyProperty.UnsetValue;
                }

                // Checked first, so 100 and above always give Full before the lower bands are
                // tried.
                if (life >= 100)
                {
                    return Full;
                }
                else if (life <= 5)
                {
                    return Under5;
                }
                else if (life <= 25)
                {
                    return Under25;
                }
                else if (life <= 50)
                {
                    return Under50;
                }
                else if (life <= 75)
                {
                    return Under75;
                }
                else if (life < 100)
                {
                    return Under100;
                }
            }

            // Not reached: a null value and every int return above.
            return DependencyProperty.UnsetValue;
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
