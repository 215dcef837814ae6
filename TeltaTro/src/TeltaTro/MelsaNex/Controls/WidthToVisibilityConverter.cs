/*
 * Multi-value WPF converter that shows an element only when the actual width exceeds the required
 * width by more than 40 units.
 */
namespace TeltaTro.MelsaNex.Controls
{
  using System;
  using System.Globalization;
  using System.Windows;
  using System.Windows.Data;

  public class WidthToVisibilityConverter : IMultiValueConverter
  {
    #region IMultiValueConverter Members

    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
      // If either of the first two values is not a double, for example an unset binding, the
      // result is Collapsed.
      if ((values[0] is double) && (values[1] is double))
      {
        var actualWidth = (double)values[0];
        var requiredWidth = (double)values[1];

        // Actual 150 against required 100 gives 150 > 140, so Visible; actual 140 gives Collapsed.
        return actualWidth > requiredWidth + 40 ? Visibility.Visible : Visibility.Collapsed;
      }

      return Visibility.Collapsed;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
      throw new NotSupportedException();
    }

    #endregion
  }
}
