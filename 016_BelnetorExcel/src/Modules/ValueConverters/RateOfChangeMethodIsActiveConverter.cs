using System;
using System.Globalization;
using System.Windows.Data;

using ZallaRen.AnalyticsProperties.Analyses.RateOfChange;

namespace Belnetor.Excel.Modules.ValueConverters
{
    /// <summary>
    /// Converter converting to a boolean based on <see cref="RateOfChangeMethod">RateOfChangeMethod</see> value.
    /// </summary>
    [ValueConversion(typeof(RateOfChangeMethod), typeof(bool))]
    public sealed class RateOfChangeMethodIsActiveConverter : IValueConverter
    {
        /// <summary>
        /// Converts a <see cref="RateOfChangeMethod">RateOfChangeMethod</see> value in to a boolean value.
        /// </summary>
        /// <returns>
        /// Boolean value. Could be <c>null</c> if given not a <see cref="RateOfChangeMethod">RateOfChangeMethod</see>.
        /// </returns>
        /// <param name="value">The value in <see cref="RateOfChangeMethod">RateOfChangeMethod</see> that is to be 
        /// converted to a boolean value.</param>
        /// <param name="targetType">Not used.</param>
        /// <param name="parameter">Not used.</param>
        /// <param name="culture">Not used.</param>
        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any method except None counts as active.
            if (value is RateOfChangeMethod)
            {
                var method = (RateOfChangeMethod)value;

                return method != RateOfChangeMethod.None;
            }

            // Values that are not a RateOfChangeMethod, including null, are passed through
            // unchanged rather than converted to a boolean, so the binding target may receive a
            // value of another type.
            return value;
        }

        /// <summary>
        /// Converting back is not supported.
        /// </summary>
        /// <param name="value">Not used.</param>
        /// <param name="targetType">Not used.</param>
        /// <param name="parameter">Not used.</param>
        /// <param name="culture">Not used.</param>
        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
