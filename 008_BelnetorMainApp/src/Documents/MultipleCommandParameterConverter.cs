using System;
using System.Text;
using System.Windows.Data;

namespace Belnetor.MainApp.Documents
{
    /// <summary>
    /// Converts multi-value binding to an array of objects
    /// </summary>
    /// <remarks>
    /// From https://stackoverflow.com/questions/2328900/multivalueconverter-resulting-in-length-1-when-using-multibinding
    /// </remarks>
    public sealed class MultipleCommandParameterConverter : IMultiValueConverter
    {
        /// <summary>
        /// Returns a copy of the binding's array, so the command receives the values taken at the
        /// time of conversion (an object[], which the commands that take several values expect).
        /// </summary>
        object IMultiValueConverter.Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return values.Clone();
        }

        object[] IMultiValueConverter.ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way only; a two-way multi-binding that uses this converter will throw.
            throw new NotImplementedException("ConvertBack is not supported");
        }

    }
}
