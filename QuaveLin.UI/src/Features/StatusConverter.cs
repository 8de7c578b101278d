/*
 * Turns a bound status into localized text for a multi-binding. It expects exactly two values: the
 * status first and a CultureInfo second. Design mode gets a fixed placeholder text. Missing or
 * unset input gives null, and input of the wrong shape gives UnsetValue. Converting back is not
 * supported and returns null.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Interfaces;
using System.Windows;
using System.Windows.Data;
using QuaveLin.UI.Helpers;

namespace QuaveLin.UI.Features
{
  public class StatusConverter : IMultiValueConverter
  {
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
      if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
      {
        return "StatusText";
      }

      if (values == null)
      {
        return null;
      }
      if (values.Length != 2)
      {
        return DependencyProperty.UnsetValue;
      }

      var value = values[0];

      if (value == null || value == DependencyProperty.UnsetValue)
      {
        return null;
      }

      var status = value as IStatus;
      if (status == null)
      {
        return DependencyProperty.UnsetValue;
      }

      // The second value is only checked to be a CultureInfo; it plays no part in the lookup
      // below.
      if (!(values[1] is CultureInfo))
      {
        return DependencyProperty.UnsetValue;
      }

      // Looks up from most to least specific: category 2 with code 5 tries Status_2_5, then
      // Status_2, and last formats Status_Unknown with 2 and 5 as its arguments.
      var message = LocaleText.Instance[$"Status_{status.Category}_{status.Code}"];
      if (message != null)
      {
          return message;
      }
      message = LocaleText.Instance[$"Status_{status.Category}"];
      if (message != null)
      {
          return message;
      }
      return string.Format(LocaleText.Instance["Status_Unknown"], status.Category, status.Code);
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
      return null;
    }
  }
}
