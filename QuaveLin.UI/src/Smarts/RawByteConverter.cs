/*
 * Turns a raw value string into display text for a WPF multi-binding by swapping each byte-unit
 * token for its text from LocaleText; conversion runs one way only.
 */
namespace QuaveLin.UI.Smarts;

using Helpers;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

public class RawByteConverter: IMultiValueConverter {
    private static readonly List<string> ByteTypes = new()
    {
      "Byte_Mega", "Byte_Giga", "Byte_Peta"
    };

    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) {
      if (values == null) {
        // The target doesn't want to be changed
        return (null);
      }
      // Exactly two inputs are expected: the raw string first, then a CultureInfo.
      if (values.Length != 2) {
        return (DependencyProperty.UnsetValue);
      }

      var rawValue = values[0] as string;
      if (rawValue == null) {
        // The target doesn't want to be changed
        return (null);
      }

      if (!(values[1] is CultureInfo)) {
        return (DependencyProperty.UnsetValue);
      }

      // Each listed token is replaced wherever it occurs, so "5 Byte_Giga" becomes "5 " followed
      // by LocaleText.Instance["Byte_Giga"].
      RawByteConverter.ByteTypes.ForEach(b => {
        rawValue = rawValue.Replace(b, LocaleText.Instance[b]);
      });

      return (rawValue);
    }
    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) {
      return (null);
    }
  }
