using System;
using System.ComponentModel;
using System.Globalization;
using ZallaRen.DataSeries;
using ZallaRen.Utilities;

namespace ZallaRen.DataSeries
{
    /// <summary>
    /// Converts the <see cref="PointInTime" /> class to and from its culture dependent string format.
    /// </summary>
    public class PointInTimeConverter : TypeConverter
    {
        /// <summary>
        /// Returns whether this converter can convert an object of the given type to the type of this converter, using the specified context.
        /// </summary>
        /// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
        /// <param name="sourceType">A <see cref="Type"/> that represents the type you want to convert from.</param>
        /// <returns>
        /// True for strings; otherwise the result of the base converter.
        /// </returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Only strings are converted here; every other source type is left to the base
            // converter.
            if (sourceType == typeof(string))
            {
                return true;
            }

            return base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Converts the given value object to the specified type, using the specified context and culture information.
        /// </summary>
        /// <param name="value">The <see cref="Object"/> to convert.</param>
        /// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
        /// <param name="culture">The <see cref="CultureInfo"/> to use as the current culture.</param>
        /// <returns>
        /// A <see cref="PointInTime"/>.
        /// </returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string text)
            {
                // The constructor swaps an empty-named culture for 1053. ConvertTo does the same
                // through ToString, so text round-trips when both sides use the same culture.
                return new PointInTime(text, culture);
            }
            
            // The base TypeConverter throws NotSupportedException for values it cannot convert.
            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// Converts the given value object to the specified type, using the specified context and culture information.
        /// </summary>
        /// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
        /// <param name="culture">A <see cref="CultureInfo"/>.</param>
        /// <param name="value">The <see cref="Object"/> to convert.</param>
        /// <param name="destinationType">The <see cref="Type"/> to convert the <paramref name="value"/> parameter to.</param>
        /// <returns>
        /// An <see cref="Object"/> that represents the converted value.
        /// </returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                PointInTime t = value as PointInTime;
                if (t != null)
                {
                    // ToString gives the invariant form for an empty-named culture, matching
                    // ConvertFrom.
                    return t.ToString(culture);
                }
            }
            
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
