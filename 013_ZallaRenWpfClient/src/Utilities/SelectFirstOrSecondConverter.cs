/*
 * Multi-binding converter that picks one of its inputs by a boolean flag. If the picked value's
 * type differs from the target type, the target type's TypeDescriptor converter converts it when
 * it can. The shared Instance lets XAML reuse one object.
 */
namespace ZallaRen.WpfClient.Utilities
{
  using System;
  using System.ComponentModel;
  using System.Globalization;
  using System.Windows;
  using System.Windows.Data;

  public sealed class SelectFirstOrSecondConverter : IMultiValueConverter
  {
    public static SelectFirstOrSecondConverter Instance { get; } = new SelectFirstOrSecondConverter();

    object IMultiValueConverter.Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
      var value = SelectValue(values);

      // Null, UnsetValue and DoNothing pass through untouched. Conversion is only tried on a type
      // mismatch, e.g. the string "2.5" for a double target becomes 2.5.
      if (value != null && value != DependencyProperty.UnsetValue &&
          value != Binding.DoNothing && value.GetType() != targetType)
      {
        var converter = TypeDescriptor.GetConverter(targetType);
        if (converter != null && converter.CanConvertFrom(value.GetType()))
        {
          return converter.ConvertFrom(null, culture, value);
        }
      }

      return value;
    }

    object[] IMultiValueConverter.ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
      return null;
    }

    private static object SelectValue(object[] values)
    {
      // With no flag slot, the first value is returned, or UnsetValue when there are no inputs.
      if (values.Length < 3)
      {
        if (values.Length == 0)
        {
          return DependencyProperty.UnsetValue;
        }

        return values[0];
      }

      // Layout is [first, second, flag, fallback]. If the chosen value is UnsetValue and a fourth
      // input exists, that input is returned. A non-bool flag yields the second value.
      if (values[2] is bool isFirst)
      {
        var value = isFirst ? values[0] : values[1];
        if (value == DependencyProperty.UnsetValue && values.Length > 3)
        {
          return values[3];
        }

        return value;
      }

      return values[1];
    }
  }
}
