/*
 * Converts GradientColor to and from strings and plain Colors, so a fill can be written as text or
 * assigned from a Color. A string is split on a separator, and the number of parts selects the
 * shape: one for a plain color, five for a linear gradient, six for a radial one, in the same
 * field order ConvertTo writes. Patterned fills and unknown styles have no string form.
 */
using System;
using System.Windows.Media;
using ZallaRen.Analytics.Analyses;

namespace ZallaRen.WpfClient.Analyses
{
    public class GradientColorTypeConverter : System.ComponentModel.TypeConverter
    {
        public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string) || sourceType == typeof(Color))
            {
                return true;
            }

            return base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string) || destinationType == typeof(Color))
            {
                return true;
            }

            return base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// Color parts go through the framework's Color converter and numbers through double.Parse
        /// with the supplied culture, so text written under one culture should be read back under
        /// the same one.
        /// </summary>
        public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            var text = value as string;
            if (text != null)
            {
                var colorConverter = System.ComponentModel.TypeDescriptor.GetConverter(typeof(Color));

                var split = text.Split(Utilities.StringUtilities.ColonSeparator);
                switch (split.Length)
                {
                    case 1:
                        return new GradientColor((Color)colorConverter.ConvertFrom(context, culture, split[0]));

                    // Five parts are read as start, end, angle, stop start and stop end; e.g.
                    // start, end, 45, 0, 1 gives a 45 degree Linear gradient. The radial point is
                    // set to 0, 0 here, not the property default of 0.5.
                    case 5:
                        return new GradientColor(
                            startColor: (Color)colorConverter.ConvertFrom(context, culture, split[0]),
                            endColor: (Color)colorConverter.ConvertFrom(context, culture, split[1]),
                            style: ColorDrawingStyle.Linear,
                            angle: double.Parse(split[2], culture),
                            gradientStopStart: double.Parse(split[3], culture),
                            gradientStopEnd: double.Parse(split[4], culture), 
                            pointX: 0d,
                            pointY: 0d,
                            pattern: GlyphPattern.None);

                    // Six parts are read as start, end, stop start, stop end, x and y for a Radial
                    // gradient, with the angle fixed at 0.
                    case 6:
                        return new GradientColor(
                            startColor: (Color)colorConverter.ConvertFrom(context, culture, split[0]),
                            endColor: (Color)colorConverter.ConvertFrom(context, culture, split[1]),
                            style: ColorDrawingStyle.Radial,
                            angle: 0d,
                            gradientStopStart: double.Parse(split[2], culture),
                            gradientStopEnd: double.Parse(split[3], culture),
                            pointX: double.Parse(split[4], culture),
                            pointY: double.Parse(split[5], culture), 
                            pattern: GlyphPattern.None);

                    // Any other count, such as two, three or four parts, is rejected.
                    default:
                        throw new NotSupportedException();
                }
            }

            // A bare Color becomes a Simple fill; other source types go to the base converter.
            if (value is Color)
            {
                var color = (Color)value;
                return new GradientColor(color);
            }

            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                var color = value as GradientColor;
                if (color != null)
                {
                    // The colon-separated layout has no field for a pattern, so a patterned fill
                    // cannot be turned into text.
                    if (color.Pattern != GlyphPattern.None)
                    {
                        throw new NotSupportedException();
                    }

                    switch (color.Style)
                    {
                        case ColorDrawingStyle.Simple:
                            return color.StartColor.ToString(culture);

                        case ColorDrawingStyle.Linear:
                            return string.Format(culture, "{0}:{1}:{2}:{3}:{4}", color.StartColor, color.EndColor, color.Angle, color.GradientStopStart, color.GradientStopEnd);

                        case ColorDrawingStyle.Radial:
                            return string.Format(culture, "{0}:{1}:{2}:{3}:{4}:{5}", color.StartColor, color.EndColor, color.GradientStopStart, color.GradientStopEnd, color.PointX, color.PointY);

                        default:
                            throw new NotSupportedException();
                    }
                }
            }

            // Only a Simple fill converts to Color here. A gradient falls through to the base
            // converter instead of losing its end color, unlike the explicit cast in
            // GradientColor.
            if (destinationType == typeof(Color))
            {
                var color = value as GradientColor;
                if (color != null && color.Style == ColorDrawingStyle.Simple)
                {
                    return color.StartColor;
                }
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
