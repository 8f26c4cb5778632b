using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Belnetor.MainApp.Controls
{
    /// <summary>
    /// Converts a multi-binding of booleans to a visibility: visible when all of them are true
    /// (with Invert, when not all of them are), collapsed otherwise.
    /// </summary>
    public sealed class BooleansToVisibilityConverter : IMultiValueConverter
    {
        public bool Invert { get; set; }

        object IMultiValueConverter.Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var allTrue = values.All(value => value is true);
            return allTrue != Invert ? Visibility.Visible : Visibility.Collapsed;
        }

        object[] IMultiValueConverter.ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("ConvertBack is not supported");
        }
    }
}
