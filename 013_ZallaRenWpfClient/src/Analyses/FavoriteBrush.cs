/*
 * Describes a favorite brush: color strings, a drawing style, gradient stops, an angle, a radial
 * center, a glyph pattern, plus a popularity count and a pinned flag. The comparer treats two
 * brushes as equal when they match in style and pattern and in the fields that matter for that
 * style. The type converter turns a brush into a compact XML string with short element names and
 * back. When reading, missing gradient stops, center point or pattern are filled with defaults,
 * while colors, style, angle, popularity and pinned are read directly from their elements.
 */
using System;
using System.Windows.Media;
using System.Xml.Linq;
using System.Windows;
using System.ComponentModel;
using System.Globalization;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Utilities;
using System.Collections.Generic;

namespace ZallaRen.WpfClient.Analyses
{
    /// <summary>
    /// The TypeConverter attribute makes TypeDescriptor-based string conversion use
    /// FavoriteBrushTypeConverter.
    /// </summary>
    [Serializable, TypeConverter(typeof(FavoriteBrushTypeConverter))]
    public class FavoriteBrush
    {
        public FavoriteBrush(string startColor,
                             string endColor,
                             ColorDrawingStyle drawingStyle,
                             double angle,
                             double gradientStopStart,
                             double gradientStopEnd,
                             int popularity,
                             bool pinned,
                             double pointX,
                             double pointY,
                             GlyphPattern pattern)
        {
            StartColor = startColor;
            EndColor = endColor;
            DrawingStyle = drawingStyle;
            Angle = angle;
            GradientStopStart = gradientStopStart;
            GradientStopEnd = gradientStopEnd;
            Popularity = popularity;
            Pinned = pinned;
            PointX = pointX;
            PointY = pointY;
            Pattern = pattern;
        }

        /// <summary>
        /// Builds a solid brush with both colors set to the given one, stops 0 to 1 and center
        /// (0.5, 0.5). Pattern is not assigned, so it keeps default(GlyphPattern).
        /// </summary>
        public FavoriteBrush(string color)
        {
            StartColor = color;
            EndColor = color;
            DrawingStyle = ColorDrawingStyle.SolidBrush;
            Angle = 0.0;
            GradientStopStart = 0.0;
            GradientStopEnd = 1.0;
            Popularity = 0;
            Pinned = false;
            PointX = 0.5;
            PointY = 0.5;
        }

        public string StartColor { get; set; }

        public string EndColor { get; set; }

        public ColorDrawingStyle DrawingStyle { get; set; }

        public double Angle { get; set; }

        public double GradientStopStart { get; set; }

        public double GradientStopEnd { get; set; }

        public int Popularity { get; set; }

        public bool Pinned { get; set; }

        public double PointX { get; set; }

        public double PointY { get; set; }

        public GlyphPattern Pattern { get; set; }

        /// <summary>
        /// Every member is a value type or an immutable string, so the copy shares no mutable state
        /// with the original.
        /// </summary>
        public FavoriteBrush Copy()
        {
            return new FavoriteBrush(StartColor, EndColor, DrawingStyle, Angle, GradientStopStart, GradientStopEnd, Popularity, Pinned, PointX, PointY, Pattern);

        }
    }

    /// <summary>
    /// An equality comparer aware of the drawing style. Popularity and Pinned are never compared,
    /// so a pinned brush and an unpinned one with the same colors are equal.
    /// </summary>
    public class FavoriteBrushComparer: IEqualityComparer<FavoriteBrush>
    {
        public bool Equals(FavoriteBrush x, FavoriteBrush y)
        {
            // Either side being null gives false, so Equals(null, null) is also false.
            if (x is null)
            {
                return false;
            }
            if (y is null)
            {
                return false;
            }
            if (x.DrawingStyle != y.DrawingStyle)
            {
                return false;
            }
            if (x.Pattern != y.Pattern)
            {
                return false;
            }
            bool areEqual;
            // A solid brush compares StartColor only. Linear also compares EndColor, both stops
            // and Angle. Radial compares EndColor, both stops and the center point instead of
            // Angle. Doubles use approximate equality. For example, two solid "Red" brushes with
            // different EndColor and Angle are equal.
            switch (x.DrawingStyle)
            {
                case ColorDrawingStyle.SolidBrush:
                    areEqual = x.StartColor == y.StartColor;
                    break;
                case ColorDrawingStyle.LinearGradientBrush:
                    areEqual = x.StartColor == y.StartColor && x.EndColor == y.EndColor && NumericalUtilities.AreValuesApproximatelyEqual(x.GradientStopStart, y.GradientStopStart) && NumericalUtilities.AreValuesApproximatelyEqual(x.GradientStopEnd, y.GradientStopEnd) && NumericalUtilities.AreValuesApproximatelyEqual(x.Angle, y.Angle);
                    break;
                case ColorDrawingStyle.RadialGradientBrush:
                    areEqual = x.StartColor == y.StartColor && x.EndColor == y.EndColor && NumericalUtilities.AreValuesApproximatelyEqual(x.GradientStopStart, y.GradientStopStart) && NumericalUtilities.AreValuesApproximatelyEqual(x.GradientStopEnd, y.GradientStopEnd) && NumericalUtilities.AreValuesApproximatelyEqual(x.PointX, y.PointX) && NumericalUtilities.AreValuesApproximatelyEqual(x.PointY, y.PointY);
                    break;
                // Any other style is compared like a solid brush.
                default:
                    areEqual = x.StartColor == y.StartColor;
                    break;
            }


            return areEqual;
        }

        /// <summary>
        /// Folds in by XOR the fields Equals uses for each style: StartColor, style and pattern
        /// always; EndColor and stops for both gradient styles; Angle for linear only; PointX and
        /// PointY for radial only.
        /// </summary>
        public int GetHashCode(FavoriteBrush obj)
        {
            var hashCode = obj.StartColor.GetHashCode() ^ obj.DrawingStyle.GetHashCode();
            hashCode = hashCode ^ obj.Pattern.GetHashCode();
            if (obj.DrawingStyle == ColorDrawingStyle.LinearGradientBrush || obj.DrawingStyle == ColorDrawingStyle.RadialGradientBrush)
            {
                hashCode = hashCode ^ obj.EndColor.GetHashCode() ^ obj.GradientStopStart.GetHashCode() ^ obj.GradientStopEnd.GetHashCode();
            }

            if (obj.DrawingStyle == ColorDrawingStyle.LinearGradientBrush)
            {
                hashCode = hashCode ^ obj.Angle.GetHashCode();
            }

            if (obj.DrawingStyle == ColorDrawingStyle.RadialGradientBrush)
            {
                hashCode = hashCode ^ obj.PointX.GetHashCode() ^ obj.PointY.GetHashCode();
            }

            return hashCode;
        }
    }

    public class FavoriteBrushTypeConverter : TypeConverter
    {
        /// <summary>
        /// Short element names keep the stored string compact. Changing one makes strings written
        /// under the old name unreadable for that field.
        /// </summary>
        const string BrushName = "fb";
        const string StartColorName = "sc";
        const string EndColorName = "ec";
        const string DrawingStyleName = "ds";
        const string AngleName = "a";
        const string GradientStopStartName = "gss";
        const string GradientStopEndName = "gse";
        const string PinnedName = "p";
        const string PopularityName = "r";
        const string PointXName = "px";
        const string PointYName = "py";
        const string PatternName = "pat";

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return (sourceType == typeof(string));
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return (destinationType == typeof(string));
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var sourceString = value as string;

            // A null, empty or non-string value returns null instead of throwing.
            if (!String.IsNullOrEmpty(sourceString))
            {
                var element = XElement.Parse(sourceString);

                var gradientStopStartElement = element.Element(GradientStopStartName);
                var gradientStopEndElement = element.Element(GradientStopEndName);
                // Missing stop elements fall back to 0.0 and 1.0, the same values the single-color
                // constructor uses.
                double gradientStopStart = gradientStopStartElement == null ? 0.0 : (double)gradientStopStartElement;
                double gradientStopEnd = gradientStopEndElement == null ? 1.0 : (double)gradientStopEndElement;

                var pointXElement = element.Element(PointXName);
                var pointYElement = element.Element(PointYName);
                // A missing center falls back to (0.5, 0.5).
                double pointX = pointXElement == null ? 0.5 : (double)pointXElement;
                double pointY = pointYElement == null ? 0.5 : (double)pointYElement;

                var patternElement = element.Element(PatternName);
                // Without a pattern element the pattern is SolidPattern. When present, it is
                // parsed by enum member name, which is how ConvertTo writes it.
                ZallaRen.Analytics.Analyses.GlyphPattern glyphPattern = ZallaRen.Analytics.Analyses.GlyphPattern.SolidPattern;
                if (patternElement != null)
                {
                    glyphPattern = (ZallaRen.Analytics.Analyses.GlyphPattern)Enum.Parse(typeof(ZallaRen.Analytics.Analyses.GlyphPattern), (string)patternElement);
                }

                // Casting a missing XElement to string yields null, but to double, int or bool it
                // throws. Enum.Parse also throws on a missing style. So absent colors load as
                // null, while absent style, angle, popularity or pinned make the conversion fail.
                return new FavoriteBrush((string)element.Element(StartColorName), (string)element.Element(EndColorName), (ColorDrawingStyle)Enum.Parse(typeof(ColorDrawingStyle), (string)element.Element(DrawingStyleName)), (double)element.Element(AngleName), gradientStopStart, gradientStopEnd, (int)element.Element(PopularityName), (bool)element.Element(PinnedName), pointX, pointY, glyphPattern);
            }

            return null;
        }

        /// <summary>
        /// Only string is a supported destination. Any other destination type, or a value that is
        /// not a FavoriteBrush, returns null.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                var color = value as FavoriteBrush;

                if (color != null)
                {
                    var root = new XElement(BrushName);

                    root.Add(new XElement(StartColorName, color.StartColor.ToString(CultureInfo.InvariantCulture)));
                    root.Add(new XElement(EndColorName, color.EndColor.ToString(CultureInfo.InvariantCulture)));
                    // XElement writes enums by name and writes numbers and booleans in an
                    // invariant XML form, which the explicit casts in ConvertFrom read back
                    // regardless of the current culture.
                    root.Add(new XElement(DrawingStyleName, color.DrawingStyle));
                    root.Add(new XElement(GradientStopStartName, color.GradientStopStart));
                    root.Add(new XElement(GradientStopEndName, color.GradientStopEnd));
                    root.Add(new XElement(AngleName, color.Angle));
                    root.Add(new XElement(PopularityName, color.Popularity));
                    root.Add(new XElement(PinnedName, color.Pinned));
                    root.Add(new XElement(PointXName, color.PointX));
                    root.Add(new XElement(PointYName, color.PointY));
                    // Every field, the pattern included, is always written, so a round trip never
                    // relies on the defaults in ConvertFrom.
                    root.Add(new XElement(PatternName, color.Pattern));

                    // Returns the XML text of the "fb" root element with one child per field.
                    return root.ToString();
                }
            }

            return null;
        }
    }
}
