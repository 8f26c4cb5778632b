using System;
using System.ComponentModel;
using System.Globalization;

namespace ZallaRen.Common.Entities
{
    /// <summary>
    /// Converts a <see cref="Revision"/> to another type.
    /// </summary>

    public sealed class RevisionConverter : TypeConverter
    {
        /// <summary>
        /// Gets whether this type converter is capable of converting from a given type.
        /// </summary>

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Only string is added as a source type; everything else is left to the base
            // converter.
            return sourceType == typeof(string)
                ? true
                : base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Converts a string value into a Revision.
        /// </summary>

        public override object? ConvertFrom(ITypeDescriptorContext context, CultureInfo? culture, object? value)
        {
            // A null culture becomes a null provider, so number parsing uses the current culture.
            // Text that fails to parse goes to the base converter, which throws
            // NotSupportedException.
            return value is string text && Revision.TryParse(text, culture, out var result)
                ? result
                : base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// Converts a Revision to a string.
        /// </summary>

        public override object? ConvertTo(ITypeDescriptorContext? context, CultureInfo? culture, object? value, Type destinationType)
        {
            // A null culture falls back to the current culture, as Revision.ToString() does.
            return destinationType == typeof(string) && value is Revision revision
                ? revision.ToString(culture ?? CultureInfo.CurrentCulture)
                : base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
