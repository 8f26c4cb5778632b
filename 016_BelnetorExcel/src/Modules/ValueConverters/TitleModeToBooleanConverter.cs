using System;
using System.Globalization;
using System.Windows.Data;

using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;

namespace Belnetor.Excel.Modules.ValueConverters
{
    /// <summary>Converts a <see cref="TitleMode">TitleMode</see> value to a <see cref="Boolean">boolean</see> value.</summary>
    [ValueConversion(typeof(object), typeof(object))]
    public sealed class TitleModeToBooleanConverter : IValueConverter
    {
        /// <summary>
        /// Convert method between <see cref="TitleMode">TitleMode</see> and a <see cref="Boolean">boolean</see>.
        /// </summary>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only TitleMode.Hidden maps to false; null and values of any other type map to true.
            if (value is TitleMode && (TitleMode)value == TitleMode.Hidden)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Convert back a boolean value to a usual <see cref="TitleMode">TitleMode</see> value.
        /// </summary>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // An unchecked box (false) yields Hidden, the value that Convert shows unchecked; any
            // other value yields Automatic.
            if (value is bool && !(bool)value)
            {
                return TitleMode.Hidden;
            }

            return TitleMode.Automatic;
        }
    }
}
