/*
 * Represents a fill: a single color, a linear or radial two-color gradient, or a color with a
 * glyph pattern, with Style choosing which fields matter. All fields are public auto-properties,
 * so instances are mutable. The constructors, the explicit conversions and the FromColor and
 * ApplyLegacy helpers build instances from a Color, while ToColor, ToFavoriteBrush and ToString
 * turn them back into other forms. Equality and hashing use only the fields the current Style
 * relies on, and string parsing and formatting go to GradientColorTypeConverter through the
 * TypeConverter attribute.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.Favorites;
using ZallaRen.Utilities;
using JetBrains.Annotations;
using Unity;
using ColorDrawingStyle = ZallaRen.Analytics.Analyses.ColorDrawingStyle;

namespace ZallaRen.WpfClient.Analyses
{
    [TypeConverter(typeof(GradientColorTypeConverter))]
    public sealed class GradientColor : IEquatable<GradientColor>
    {
        [ManuscriptProperty("Start color", Default = "White", IsStyle = true)]
        public Color StartColor { get; set; } = Colors.White;

        [ManuscriptProperty("End color", Default = "White", IsStyle = true)]
        public Color EndColor { get; set; } = Colors.White;

        [ManuscriptProperty("Gradient stop end", Default = 1d, IsStyle = true)]
        public double GradientStopEnd { get; set; } = 1d;

        [ManuscriptProperty("Radial point x", Default = 0.5, IsStyle = true)]
        public double PointX { get; set; } = 0.5;

        [ManuscriptProperty("Radial point y", Default = 0.5, IsStyle = true)]
        public double PointY { get; set; } = 0.5;

        /// <summary>
        /// Sets every field explicitly; the type converter uses this constructor for its Linear and
        /// Radial results.
        /// </summary>
        public GradientColor(Color startColor, Color endColor, ColorDrawingStyle style, double angle, double gradientStopStart, double gradientStopEnd, double pointX, double pointY, GlyphPattern pattern)
        {
            StartColor = startColor;
            EndColor = endColor;
            Style = style;
            Angle = angle;
            GradientStopStart = gradientStopStart;
            GradientStopEnd = gradientStopEnd;
            PointX = pointX;
            PointY = pointY;
            Pattern = pattern;
        }

        /// <summary>
        /// Builds a Simple fill with both ends set to the color. Property initializers run before
        /// this body, so GradientStopEnd stays 1 and the radial point stays at 0.5, 0.5, while
        /// Angle, GradientStopStart and Pattern keep their type defaults.
        /// </summary>
        public GradientColor(Color color)
        {
            StartColor = color;
            EndColor = color;
            Style = ColorDrawingStyle.Simple;
        }

        public GradientColor(Color color, GlyphPattern pattern)
        {
            StartColor = color;
            EndColor = color;
            Style = ColorDrawingStyle.Simple;
            Pattern = pattern;
        }

        [InjectionConstructor]
        public GradientColor()
        {
        }

        /// <summary>
        /// Returns a new instance on every access, so changing the result never affects what the
        /// next caller gets; Transparent works the same way.
        /// </summary>
        [NotNull]
        public static GradientColor Default => new GradientColor();

        [NotNull]
        public static GradientColor Transparent => new GradientColor(Colors.Transparent);

        /// <summary>
        /// Keeps the existing fill when its start color already equals the plain color; otherwise
        /// returns a Simple fill of that color, dropping any end color, angle, point and pattern.
        /// E.g. Red with a fill starting at Red returns that fill; Blue returns a new Simple Blue.
        /// </summary>
        [NotNull]
        public static GradientColor ApplyLegacy(Color from, [NotNull] GradientColor to)
        {
            return from == to.StartColor ? to : new GradientColor(from);
        }

        [ManuscriptProperty("Drawing style", Default = ColorDrawingStyle.Simple, IsStyle = true)]
        public ColorDrawingStyle Style { get; set; }

        [ManuscriptProperty("Gradient angle", Default = 0d, IsStyle = true)]
        public double Angle { get; set; }

        [ManuscriptProperty("Gradient stop start", Default = 0d, IsStyle = true)]
        public double GradientStopStart { get; set; }

        [ManuscriptProperty("Pattern", Default = GlyphPattern.None)]
        public GlyphPattern Pattern { get; set; }

        /// <summary>
        /// Lossy: only StartColor survives, so a gradient or pattern is reduced to its first color.
        /// </summary>
        public static explicit operator Color([NotNull] GradientColor gradient)
        {
            return gradient.StartColor;
        }

        public static explicit operator GradientColor(Color col)
        {
            return new GradientColor(col);
        }

        public static explicit operator FavoriteBrush([NotNull] GradientColor col)
        {
            return col.ToFavoriteBrush();
        }

        /// <summary>
        /// A pattern takes precedence over Style, so a patterned fill prints its start color and
        /// pattern name whatever its style. Otherwise the output lists only the fields that style
        /// uses; e.g. a Radial fill prints both colors plus X and Y. Invariant formatting keeps the
        /// numbers independent of culture.
        /// </summary>
        public override string ToString()
        {
            var useTilePattern = Pattern != GlyphPattern.None;

            if (useTilePattern)
            {
                return FormattableString.Invariant($"{StartColor} Pattern: {Analytics.Analyses.GlyphPatternToString.Convert(Pattern)}");
            }

            switch (Style)
            {
                case ColorDrawingStyle.Simple:
                    return FormattableString.Invariant($"{StartColor}");
                case ColorDrawingStyle.Linear:
                    return FormattableString.Invariant($"{StartColor} {EndColor} {Angle}⁰");
                case ColorDrawingStyle.Radial:
                    return FormattableString.Invariant($"{StartColor} {EndColor} X:{PointX} Y:{PointY}");
                // An unrecognised style falls back to the object's type name.
                default:
                    return base.ToString();
            }
        }

        public string DisplayName => ToString();

        public Color ToColor()
        {
            return (Color)this;
        }

        public static GradientColor FromColor(Color col)
        {
            return (GradientColor)col;
        }

        /// <summary>
        /// Colors are written with the invariant culture; the literal 0 and false fill two
        /// FavoriteBrush arguments that have no matching field here, placed between the gradient
        /// stops and the radial point.
        /// </summary>
        public FavoriteBrush ToFavoriteBrush()
        {
            string c = StartColor.ToString(CultureInfo.InvariantCulture);
            string cE = EndColor.ToString(CultureInfo.InvariantCulture);

            return new FavoriteBrush(
                c,
                cE,
                Style,
                Angle,
                GradientStopStart,
                GradientStopEnd,
                0,
                false,
                PointX,
                PointY,
                Pattern);
        }

        #region Equality

        /// <summary>
        /// Two fills are equal only if pattern and style match, and then only the fields that style
        /// uses are compared. Two Simple fills with the same start color but different end colors
        /// are equal; a Linear comparison ignores the radial point, and a Radial one ignores the
        /// angle. Doubles are compared approximately through NumericalUtilities.
        /// </summary>
        public bool Equals(GradientColor other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            if (Pattern != other.Pattern)
            {
                return false;
            }

            var same = Style == other.Style;

            if (same)
            {
                switch (Style)
                {
                    case ColorDrawingStyle.Simple:
                        return StartColor.Equals(other.StartColor);
                    case ColorDrawingStyle.Linear:
                        return StartColor.Equals(other.StartColor) &&
                            EndColor.Equals(other.EndColor) &&
                            NumericalUtilities.AreValuesApproximatelyEqual(Angle, other.Angle) &&
                            NumericalUtilities.AreValuesApproximatelyEqual(GradientStopStart, other.GradientStopStart) &&
                            NumericalUtilities.AreValuesApproximatelyEqual(GradientStopEnd, other.GradientStopEnd);
                    case ColorDrawingStyle.Radial:
                        return StartColor.Equals(other.StartColor) &&
                            EndColor.Equals(other.EndColor) &&
                            NumericalUtilities.AreValuesApproximatelyEqual(GradientStopStart, other.GradientStopStart) &&
                            NumericalUtilities.AreValuesApproximatelyEqual(GradientStopEnd, other.GradientStopEnd) &&
                            NumericalUtilities.AreValuesApproximatelyEqual(PointX, other.PointX) &&
                            NumericalUtilities.AreValuesApproximatelyEqual(PointY, other.PointY);
                    // A style outside the three known ones never equals another instance, even one
                    // with identical fields; only the reference check above can return true for
                    // it.
                    default:
                        return false;
                }
            }

            // Reached only when the styles differ, so this returns false.
            return same;
        }

        public override bool Equals(object obj)
        {
            var other = obj as GradientColor;
            return (other != null) && Equals(other);
        }

        /// <summary>
        /// Hashes the same per-style set of fields that Equals compares. Every style hashes
        /// StartColor, Pattern and Style; Linear and Radial add the end color and both stops;
        /// Linear then adds the angle and Radial the point. unchecked lets the multiplications wrap
        /// on overflow instead of throwing.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = StartColor.GetHashCode();
                hashCode = ( hashCode * 397 ) ^ (int)Pattern;
                hashCode = (hashCode * 397) ^ (int)Style;

                if (Style == ColorDrawingStyle.Radial || Style == ColorDrawingStyle.Linear)
                {
                    hashCode = (hashCode * 397) ^ EndColor.GetHashCode();
                    hashCode = (hashCode * 397) ^ GradientStopStart.GetHashCode();
                    hashCode = (hashCode * 397) ^ GradientStopEnd.GetHashCode();
                }

                if (Style == ColorDrawingStyle.Linear)
                {
                    hashCode = (hashCode * 397) ^ Angle.GetHashCode();
                }

                if (Style == ColorDrawingStyle.Radial)
                {
                    hashCode = (hashCode * 397) ^ PointX.GetHashCode();
                    hashCode = (hashCode * 397) ^ PointY.GetHashCode();
                }

                return hashCode;
            }
        }

        #endregion
    }
}
