using System;
using System.ComponentModel;
using System.Globalization;

namespace ZallaRen.Common.Entities
{
    /// <summary>
    /// A converter between strings and the Point In Time class.
    /// </summary>
    public class PointInTimeConverter : TypeConverter
    {
        /// <summary>
        /// Determines whether this converter can convert an object in the given source type to the native type of the converter
        /// </summary>
        /// <param name="context"></param>
        /// <param name="sourceType"></param>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Only strings convert to a point. Other source types go to the base converter.
            if (sourceType == typeof(string))
            {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Converts the given value to the type of this converter.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="culture"></param>
        /// <param name="value"></param>
        public override object? ConvertFrom(ITypeDescriptorContext? context, CultureInfo? culture, object value)
        {
            var text = value as string;
            if (text != null)
            {
                // A null culture falls back to the c_swedishCultureId culture in the constructor.
                // Text that fails to parse throws from the constructor.
                return new PointInTime(text, culture);
            }
            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// Converts the given value object to the specified type, using the specified context and culture information.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="culture"></param>
        /// <param name="value"></param>
        /// <param name="destinationType"></param>
        public override object? ConvertTo(ITypeDescriptorContext? context, CultureInfo? culture, object? value, Type destinationType)
        {
            if (destinationType == typeof(string) &&
                value is PointInTime pointInTime)
            {
                // A null culture reaches the formatter as null, so the number and date formatting
                // fall back to the current culture.
                return pointInTime.ToString(culture!);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
