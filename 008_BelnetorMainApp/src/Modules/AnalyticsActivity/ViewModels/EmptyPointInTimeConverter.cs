/*
 * One-way WPF converter that returns the binding's converter parameter in place of an empty
 * PointInTime and passes every other value through unchanged; converting back throws
 * NotSupportedException.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using ZallaRen.Common.Entities;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels
{
    [ValueConversion(typeof(PointInTime), typeof(string))]
    public sealed class EmptyPointInTimeConverter : IValueConverter
    {
        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return PointInTime.Empty.Equals(value) ? parameter : value;
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
