/*
 * A multi-binding converter that turns a size in bytes and a free-space count in bytes into
 * localized text. It expects exactly three values: size, free and culture. Each byte count is
 * scaled to MB, GB, TB or PB by powers of 1024. The two unit names are then joined into a resource
 * key, and the text found under that key is formatted with both scaled numbers. A null size or
 * free value gives null, and any other wrong shape gives UnsetValue, so the binding falls back.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using QuaveLin.UI.Helpers;

namespace QuaveLin.UI.Converters
{
    public  class BytesToTextConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null)
                return null;
            if (values.Length != 3)
                return DependencyProperty.UnsetValue;
            // The values must be boxed longs. A boxed int fails the type test and gives
            // UnsetValue.
            var sizeObj = values[0];
            if (sizeObj == null)
                return null;
            long size;
            if (sizeObj is long)
                size = (long)sizeObj;
            else
                return DependencyProperty.UnsetValue;
            var freeObj = values[1];
            if (freeObj == null)
                return null;
            long free;
            if (freeObj is long)
                free = (long)freeObj;
            else
                return DependencyProperty.UnsetValue;
            if (values[2] is not CultureInfo cultureObj)
                return DependencyProperty.UnsetValue;
            var (sizeConverted, unit) = ConvertBytes(size);
            var (freeConverted, freeUnit) = ConvertBytes(free);
            // Both units go into the key, for example "FreeSpaceGBGB". A size and free pair with
            // different units, such as TB and GB, needs its own "FreeSpaceTBGB" entry.
            return string.Format(LocaleText.Instance["FreeSpace" + unit + freeUnit], sizeConverted, freeConverted);
        }
        
        #region Helpers
        /// <summary>
        /// The count is always divided down to MB first, so anything under 1 MB comes out as a
        /// fraction of a MB. For example, 500,107,862,016 bytes / 1024 / 1024 ≈ 476,940 MB. That is
        /// at least 1024, so it is divided again to about 465.8, which gives "GB".
        /// </summary>
        private (double Converted, string UnitOfMeasure) ConvertBytes(long bytes)
        {
            string type;
            double size;
            const double multiplier = 1024;
            size = bytes / multiplier / multiplier;
            if (size >= multiplier)
            {
                size /= multiplier;
                if (size >= multiplier)
                {
                    size /= multiplier;
                    if(size >= multiplier)
                    {
                        size /= multiplier;
                        type = "PB";
                    }
                    else
                    {
                        type = "TB";
                    }
                }
                else
                {
                    type = "GB";
                }
            }
            else
            {
                type = "MB";
            }
            return (size, type);
        }
        #endregion Helpers

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
