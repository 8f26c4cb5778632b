/*
 * Two-way converter between a Size and one of its dimensions, chosen by a case-insensitive string
 * parameter: uniform, width or height. Being a Freezable lets it carry a Size dependency property,
 * which ConvertBack uses to keep the dimension not being edited.
 */
namespace ZallaRen.WpfClient.Utilities
{
  using System;
  using System.Globalization;
  using System.Windows;
  using System.Windows.Data;

  [Serializable]
  [ValueConversion(typeof(Size), typeof(double), ParameterType = typeof(string))]
  public class SizeToDoubleConverter : Freezable, IValueConverter
  {

    public Size Size
    {
      get { return (Size)this.GetValue(SizeProperty); }
      set { this.SetValue(SizeProperty, value); }
    }

    public static readonly DependencyProperty SizeProperty = DependencyProperty.Register(nameof(Size), typeof(Size), typeof(SizeToDoubleConverter), new FrameworkPropertyMetadata(default(Size)));

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      Size s;

      if (value is Size size)
      {
        s = size;
      }
      else
      {
        return DependencyProperty.UnsetValue;
      }

      // Non-Size input gives UnsetValue. "uniform" reads only Width, so a Size of 3 by 5 gives 3.
      // Any other parameter throws, in both directions.
      switch ((parameter as string)?.ToUpperInvariant())
      {
        case "UNIFORM":
        case "WIDTH":
          return s.Width;

        case "HEIGHT":
          return s.Height;

        default:
          throw new ArgumentOutOfRangeException(nameof(parameter), parameter, @"Only uniform, width or height are valid converter parameter values.");
      }
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      double d;

      // Non-double input is returned unchanged.
      if (value is double @double)
      {
        d = @double;
      }
      else
      {
        return value;
      }

      // With Size 10 by 20, "height" and value 5 give 10 by 5. "uniform" ignores the stored Size
      // and gives 5 by 5.
      var result = this.Size;

      switch (((string)parameter)?.ToUpperInvariant())
      {
        case "UNIFORM":
          result = new Size(d, d);
          break;
        case "WIDTH":
          result.Width = d;
          break;
        case "HEIGHT":
          result.Height = d;
          break;
        default:
          throw new ArgumentOutOfRangeException(nameof(parameter), parameter, @"Only uniform, width or height are valid converter parameter values.");
      }

      return result;
    }

    /// <summary>
    /// Freezable needs this factory to create new instances when it is cloned.
    /// </summary>
    protected override Freezable CreateInstanceCore()
    {
      return new SizeToDoubleConverter();
    }
  }
}
