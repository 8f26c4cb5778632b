using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Belnetor.Excel.Modules.ValueConverters
{
    using System.Collections.Generic;

    /// <summary>
    /// Generic base class for those converters which aims to convert enums to descriptions.
    /// Within this class only two way converters are supported.
    /// </summary>
    /// <typeparam name="T"><see cref="Type">System.Type</see> for the values that is to be described.</typeparam>
    public abstract class ValueToDescriptionConverter<T> : IValueConverter
    {
        
        /// <summary>Collecion of descriptions for different values.</summary>
        private readonly IDictionary<T, object> m_descriptions;
                /// <summary>
        /// Construcut a converter with the specified descriptions.
        /// </summary>
        /// <param name="descriptions">Descriptions for the different valides.</param>
        protected ValueToDescriptionConverter(IDictionary<T, object> descriptions)
        {
            m_descriptions = descriptions;
        }

       
        /// <summary>
        /// Converts back a description to the value.
        /// </summary>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The reverse lookup compares by value. An unknown description gives default(T), which
            // for an enum is the member with value 0, not null.
            return m_descriptions.FirstOrDefault(x => Equals(x.Value, value)).Key;
        }

        /// <summary>
        /// Converts a value to a description if the key for the description exist
        /// in the underlaying dictionary.
        /// </summary>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        object IValueConverter.Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null is passed through, while a value that is not T or has no description gives
            // UnsetValue, which makes WPF fall back to the binding's fallback value.
            if (value == null)
            {
                return null;
            }

            if (value is T)
            {
                var valueAsType = (T)value;

                object description;

                if (m_descriptions.TryGetValue(valueAsType, out description))
                {
                    return description;
                }
            }

            // UnsetValue is returned instead of null so the binding treats the value as missing
            // rather than empty.
            return DependencyProperty.UnsetValue;
        }

    }
}
