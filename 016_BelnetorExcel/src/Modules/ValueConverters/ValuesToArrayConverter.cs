using System;
using System.Globalization;
using System.Windows.Data;

namespace Belnetor.Excel.Modules.ValueConverters
{
    /// <summary>Hands the values of a multi-binding on as one array (a command parameter of several values).</summary>
    public sealed class ValuesToArrayConverter : IMultiValueConverter
    {
        object IMultiValueConverter.Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            return values.Clone();
        }

        object[] IMultiValueConverter.ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
