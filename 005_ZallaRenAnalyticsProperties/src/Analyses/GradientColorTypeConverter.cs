/*
 * Converts GradientColor to and from text and plain Color values for TypeDescriptor-based code.
 * Text holds fields split on a single separator, and the field count chooses the style. Output to
 * text writes the same layouts joined with ':'.
 */
#nullable enable

using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Media;
using ZallaRen.Common;

namespace ZallaRen.AnalyticsProperties.Analyses
{
    public class GradientColorTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext? context, Type? sourceType)
        {
            if (sourceType == typeof(string) || sourceType == typeof(Color))
            {
                return true;
            }

            return base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext? context, Type? destinationType)
        {
            if (destinationType == typeof(string) || destinationType == typeof(Color))
            {
                return true;
            }

            return base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// The field count picks the style: 1 is solid, 5 is a gradient as start, end, angle, stop
        /// start, stop end, and 6 is radial as start, end, stop start, stop end, x, y. Any other
        /// count throws NotSupportedException. Colors go through the Color converter and numbers
        /// through double.Parse with the given culture, so five fields ending 90, 0 and 1 give a
        /// gradient at 90 with stops 0 to 1.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext? context, CultureInfo? culture, object value)
        {
            if (value is string text)
            {
                var converter = TypeDescriptor.GetConverter(typeof(Color));

                var parts = text.Split(StringConstants.ColonSeparator);
                switch (parts.Length)
                {
                    case 1:
                        return new GradientColor((Color) converter.ConvertFrom(context, culture, parts[0])!);
                    case 5:
                        // The unused radial centre is set to 0 here, not to the 0.5 initializer.
                        return new GradientColor(
                            (Color) converter.ConvertFrom(context, culture, parts[0])!,
                            (Color) converter.ConvertFrom(context, culture, parts[1])!,
                            ColorDrawingStyle.Gradient,
                            double.Parse(parts[2], culture),
                            double.Parse(parts[3], culture),
                            double.Parse(parts[4], culture),
                            0,
                            0,
                            GlyphPattern.None);
                    case 6:
                        // Angle is 0 because the radial layout carries no angle.
                        return new GradientColor(
                            (Color) converter.ConvertFrom(context, culture, parts[0])!,
                            (Color) converter.ConvertFrom(context, culture, parts[1])!,
                            ColorDrawingStyle.Radial,
                            0,
                            double.Parse(parts[2], culture),
                            double.Parse(parts[3], culture),
                            double.Parse(parts[4], culture),
                            double.Parse(parts[5], culture),
                            GlyphPattern.None);
                    default:
                        throw new NotSupportedException();
                }
            }

            // A plain Color becomes a solid fill.
            if (value is Color colv)
            {
                return new GradientColor(colv);
            }

            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// Writes the layouts ConvertFrom reads with ':' between fields, so strings round-trip only
        /// while StringConstants.ColonSeparator matches that character. Patterned values throw,
        /// because no layout holds a pattern.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext? context, CultureInfo? culture, object? value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                if (value is GradientColor col)
                {
                    if (col.Pattern != GlyphPattern.None)
                    {
                        throw new NotSupportedException();
                    }

                    switch (col.Style)
                    {
                        case ColorDrawingStyle.Solid:
                            return col.StartColor.ToString(culture!);
                        case ColorDrawingStyle.Gradient:
                            return string.Format(culture!, "{0}:{1}:{2}:{3}:{4}", col.StartColor, col.EndColor, col.Angle, col.GradientStopStart, col.GradientStopEnd);
                        case ColorDrawingStyle.Radial:
                            return string.Format(culture!, "{0}:{1}:{2}:{3}:{4}:{5}", col.StartColor, col.EndColor, col.GradientStopStart, col.GradientStopEnd, col.PointX, col.PointY);
                        default:
                            throw new NotSupportedException();
                    }
                }
            }

            // Only a Solid value converts to Color; other styles fall through to the base
            // converter.
            if (destinationType == typeof(Color)
                && value is GradientColor gcol
                && gcol.Style == ColorDrawingStyle.Solid)
            {
                return gcol.StartColor;
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
