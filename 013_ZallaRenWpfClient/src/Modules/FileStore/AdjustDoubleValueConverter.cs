using System;
using System.Globalization;
using System.Windows.Data;

namespace ZallaRen.WpfClient.Modules.FileStore
{
    /// <summary>Converter that adds the parameter to the value. If the parameter is not a double, is zero or is NaN the value is returned unmodified.</summary>
    [ValueConversion(typeof(double), typeof(double))]
    public sealed class AdjustDoubleValueConverter : IValueConverter
    {
        /// <summary>Converts a value.</summary>
        /// <returns>A converted value. If the method returns null, the valid null value is used.</returns>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a boxed double parameter counts; a parameter given as a string or int from
            // markup fails this test and the value passes through unchanged.
            if (parameter is double && value is double amount)
            {
                double parameterAsDouble = (double)parameter;

                // Zero and NaN return the original boxed value, so adding NaN never turns a valid
                // number into NaN. Example: value 10 with parameter -2 gives 8.
                if (parameterAsDouble == 0 || double.IsNaN(parameterAsDouble))
                    return value;

                return amount + parameterAsDouble;
            }

            // Non-double values, including null, are returned as they are.
            return value;
        }

        /// <summary>Converting back is not supported.</summary>
        /// <returns>Nothing; always throws.</returns>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
