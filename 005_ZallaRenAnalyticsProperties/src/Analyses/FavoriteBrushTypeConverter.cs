/*
 * Converts a FavoriteBrush to a small XML string and parses such a string back into a
 * FavoriteBrush, supporting string as the only source and destination type. When reading, elements
 * are looked up by name, so their order in the text does not matter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Xml.Linq;

namespace ZallaRen.AnalyticsProperties.Analyses
{
    /// <summary>
    /// Writes a <see cref="FavoriteBrush"/> as an element named "fb" with short child names, and
    /// reads it back; the same text form as the client's older converter of its own FavoriteBrush.
    /// </summary>
    public class FavoriteBrushTypeConverter : TypeConverter
    {
        /// <summary>
        /// Both ConvertTo and ConvertFrom use these element names. Renaming one means text already
        /// written with the old name can no longer be read.
        /// </summary>
        private const string BrushName = "fb";
        private const string StartColorName = "sc";
        private const string EndColorName = "ec";
        private const string DrawingStyleName = "ds";
        private const string AngleName = "a";
        private const string GradientStopStartName = "gss";
        private const string GradientStopEndName = "gse";
        private const string PinnedName = "p";
        private const string PopularityName = "r";
        private const string PointXName = "px";
        private const string PointYName = "py";
        private const string PatternName = "pat";

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) => sourceType == typeof(string);

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) => destinationType == typeof(string);

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // A non-string value, or an empty string, gives null rather than a brush. Malformed
            // XML makes XElement.Parse throw.
            if (value is not string text || text.Length == 0)
            {
                return null;
            }

            // The stop, centre and pattern elements are optional, so text written without them
            // still loads.
            var element = XElement.Parse(text);
            var pattern = element.Element(PatternName) is { } patternElement
                ? (GlyphPattern)Enum.Parse(typeof(GlyphPattern), (string)patternElement)
                : GlyphPattern.None;
            // Start colour, end colour, drawing style, angle, popularity and pinned have no
            // fallback, so a missing angle, popularity, pinned or drawing-style element makes its
            // explicit XElement conversion or Enum.Parse throw. The gradient stops fall back to
            // 0.0 and 1.0, and the point falls back to 0.5, 0.5.
            return new FavoriteBrush(
                (string)element.Element(StartColorName),
                (string)element.Element(EndColorName),
                (ColorDrawingStyle)Enum.Parse(typeof(ColorDrawingStyle), (string)element.Element(DrawingStyleName)),
                (double)element.Element(AngleName),
                (double?)element.Element(GradientStopStartName) ?? 0.0,
                (double?)element.Element(GradientStopEndName) ?? 1.0,
                (int)element.Element(PopularityName),
                (bool)element.Element(PinnedName),
                (double?)element.Element(PointXName) ?? 0.5,
                (double?)element.Element(PointYName) ?? 0.5,
                pattern);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Only string output is produced. Any other destination type, or a value that is not a
            // FavoriteBrush, gives null, and the culture argument is not used.
            if (destinationType != typeof(string) || value is not FavoriteBrush brush)
            {
                return null;
            }

            // XElement writes doubles and bools in XML's culture-independent form and enum values
            // by name. These are the forms that the explicit conversions and Enum.Parse in
            // ConvertFrom read back.
            return new XElement(BrushName,
                new XElement(StartColorName, brush.StartColor),
                new XElement(EndColorName, brush.EndColor),
                new XElement(DrawingStyleName, brush.DrawingStyle),
                new XElement(GradientStopStartName, brush.GradientStopStart),
                new XElement(GradientStopEndName, brush.GradientStopEnd),
                new XElement(AngleName, brush.Angle),
                new XElement(PopularityName, brush.Popularity),
                new XElement(PinnedName, brush.Pinned),
                new XElement(PointXName, brush.PointX),
                new XElement(PointYName, brush.PointY),
                new XElement(PatternName, brush.Pattern)).ToString();
        }
    }
}
