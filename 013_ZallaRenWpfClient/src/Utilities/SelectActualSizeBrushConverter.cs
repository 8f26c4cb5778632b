/*
 * Picks one of two alternative inputs by a boolean flag and passes it, with two shared inputs, to
 * a new ActualSizeBrushConverter, which does the conversion.
 */
namespace ZallaRen.WpfClient.Utilities
{
  using System;
  using System.Globalization;
  using System.Windows.Data;

  public sealed class SelectActualSizeBrushConverter : IMultiValueConverter
  {
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
      // Exactly five inputs are required: the flag, two shared values, then the candidates for
      // true and for false. Any other count throws.
      if (values.Length != 5)
      {
        throw new InvalidOperationException();
      }

      object booleanValue = values[0];
      if (booleanValue is bool test)
      {
        if (test)
        {
          // True sends values 1, 2 and 3; false sends 1, 2 and 4, so the unused candidate is
          // dropped.
          return new ActualSizeBrushConverter().Convert(new[] { values[1], values[2], values[3] }, targetType, parameter, culture);
        }
        else
        {
          return new ActualSizeBrushConverter().Convert(new[] { values[1], values[2], values[4] }, targetType, parameter, culture);
        }
      }
      else
      {
        // A flag that is not a bool, including null, throws.
        throw new InvalidOperationException();
      }
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }
}
