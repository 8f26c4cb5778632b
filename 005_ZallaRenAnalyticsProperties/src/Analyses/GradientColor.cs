/*
 * Holds a fill description used as a style property value: two colors, a drawing style (solid,
 * linear gradient or radial), an angle, stop positions, a radial centre and a glyph pattern.
 * Instances come from the constructors, from a plain Color or a string through
 * GradientColorTypeConverter, or from LoadRecordFromStoreGenerated, which reads each property from
 * a ManuscriptPropertiesBase store. ApplyTo copies properties onto another instance under an
 * optional filter. Equality, hashing and ToString look only at the fields that matter for the
 * current Style, while ToFavoriteBrush hands every field to a FavoriteBrush.
 */
#nullable enable

using System;
using System.ComponentModel;
using System.Globalization;
using System.Text.Json.Serialization;
using System.Windows.Media;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Numerics;
using Unity;
using static System.FormattableString;

namespace ZallaRen.AnalyticsProperties.Analyses
{
    /// <summary>
    /// Registers GradientColorTypeConverter, so TypeDescriptor.GetConverter for this type returns
    /// it and gains string and Color conversions.
    /// </summary>
    [TypeConverter(typeof(GradientColorTypeConverter))]
    public sealed class GradientColor : IEquatable<GradientColor>, IGeneratedApplyProperties<GradientColor>, IGeneratedApplyProperties, IGeneratedLoadRecord
    {
        /// <summary>
        /// The Default values in these attributes match the fallbacks LoadRecordFromStoreGenerated
        /// assigns when the store holds nothing for a property, so a change to one should be made
        /// in both places.
        /// </summary>
        [ManuscriptProperty("Start color", Default = "White", IsStyle = true)]
        public Color StartColor { get; set; } = Colors.White;

        [ManuscriptProperty("End color", Default = "White", IsStyle = true)]
        public Color EndColor { get; set; } = Colors.White;

        /// <summary>
        /// Decides which of the other fields count: Equals, GetHashCode, ToString and the type
        /// converter read EndColor, Angle, the stops and the centre only for the styles that use
        /// them.
        /// </summary>
        [ManuscriptProperty("Drawing style", Default = ColorDrawingStyle.Solid, IsStyle = true)]
        public ColorDrawingStyle Style { get; set; }

        /// <summary>
        /// Only the Gradient style compares, hashes, prints or serializes the angle; Radial ignores
        /// it.
        /// </summary>
        [ManuscriptProperty("Gradient angle", Default = 0.0d, IsStyle = true)]
        public double Angle { get; set; }

        /// <summary>
        /// The stops default to the full 0 to 1 span and are compared and hashed for both Gradient
        /// and Radial.
        /// </summary>
        [ManuscriptProperty("Gradient stop start", Default = 0.0d, IsStyle = true)]
        public double GradientStopStart { get; set; }

        [ManuscriptProperty("Gradient stop end", Default = 1.0d, IsStyle = true)]
        public double GradientStopEnd { get; set; } = 1.0d;

        /// <summary>
        /// The radial centre defaults to the middle (0.5, 0.5); only the Radial style compares,
        /// hashes and prints it.
        /// </summary>
        [ManuscriptProperty("Radial point x", Default = 0.5d, IsStyle = true)]
        public double PointX { get; set; } = 0.5d;

        [ManuscriptProperty("Radial point y", Default = 0.5d, IsStyle = true)]
        public double PointY { get; set; } = 0.5d;

        /// <summary>
        /// A Pattern other than None overrides Style in ToString, and GradientColorTypeConverter
        /// refuses to turn such a value into a string.
        /// </summary>
        [ManuscriptProperty("Pattern", Default = GlyphPattern.None)]
        public GlyphPattern Pattern { get; set; }

        /// <summary>
        /// Unity builds the type through this constructor, which leaves every property at its
        /// initializer: white start and end, stops 0 to 1 and centre 0.5, 0.5.
        /// </summary>
        [InjectionConstructor]
        public GradientColor()
        {
        }

        /// <summary>
        /// Assigns every field exactly as given, with no range checks; the type converter passes 0
        /// for the fields a parsed style does not carry.
        /// </summary>
        public GradientColor(
            Color startColor,
            Color endColor,
            ColorDrawingStyle style,
            double angle,
            double gradientStopStart,
            double gradientStopEnd,
            double pointX,
            double pointY,
            GlyphPattern pattern)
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
        /// Builds a single-color fill; the stops and centre keep their initializers and Pattern
        /// keeps its default.
        /// </summary>
        public GradientColor(Color color)
        {
            StartColor = color;
            EndColor = color;
            Style = ColorDrawingStyle.Solid;
        }

        /// <summary>
        /// Same as the single-color constructor, but also sets the glyph pattern.
        /// </summary>
        public GradientColor(Color color, GlyphPattern pattern)
        {
            StartColor = color;
            EndColor = color;
            Style = ColorDrawingStyle.Solid;
            Pattern = pattern;
        }

        /// <summary>
        /// Both properties return a fresh instance on each access, so a caller that mutates the
        /// result does not change what later callers get.
        /// </summary>
        public static GradientColor Default => new GradientColor();
        public static GradientColor Transparent => new GradientColor(Colors.Transparent);

        /// <summary>
        /// Keeps an existing fill while a legacy plain color still equals its start color;
        /// otherwise it replaces the fill with a solid one. With to a red-to-blue gradient, from =
        /// Red returns to unchanged, while from = Green returns solid green.
        /// </summary>
        public static GradientColor ApplyLegacy(Color from, GradientColor to) => from == to.StartColor ? to : new GradientColor(from);

        /// <summary>
        /// Only StartColor survives; end color, style, geometry and pattern are dropped.
        /// </summary>
        public static explicit operator Color(GradientColor gradient) => gradient.StartColor;
        public static explicit operator GradientColor(Color col) => new GradientColor(col);
        public static explicit operator FavoriteBrush(GradientColor col) => col.ToFavoriteBrush();

        /// <summary>
        /// Pattern takes precedence over Style. Each branch formats with the invariant culture, so
        /// numbers use '.' whatever the locale. A gradient with angle 45 prints both colors
        /// followed by 45⁰, and an undefined Style falls back to the type name.
        /// </summary>
        public override string ToString()
        {
            if (Pattern != GlyphPattern.None)
            {
                return Invariant($"{StartColor} Pattern: {GlyphPatternToString.Convert(Pattern)}");
            }

            switch (Style)
            {
                case ColorDrawingStyle.Solid:
                    return Invariant($"{StartColor}");
                case ColorDrawingStyle.Gradient:
                    return Invariant($"{StartColor} {EndColor} {Angle}⁰");
                case ColorDrawingStyle.Radial:
                    return Invariant($"{StartColor} {EndColor} X:{PointX} Y:{PointY}");
                default:
                    return base.ToString();
            }
        }

        /// <summary>
        /// Derived from ToString, so JsonIgnore keeps it out of serialized output.
        /// </summary>
        [JsonIgnore]
        public string DisplayName => ToString();

        public Color ToColor()
            => (Color)this;

        public static GradientColor FromColor(Color col)
            => (GradientColor)col;

        public FavoriteBrush ToFavoriteBrush()
        {
            // Colors reach FavoriteBrush as invariant-culture strings; the 0 and false arguments
            // are fixed values not taken from this instance.
            var start = StartColor.ToString(CultureInfo.InvariantCulture);
            var end = EndColor.ToString(CultureInfo.InvariantCulture);

            return new FavoriteBrush(start, end, Style, Angle, GradientStopStart, GradientStopEnd, 0, false, PointX, PointY, Pattern);
        }

        /// <summary>
        /// Compares Pattern and Style first, then only the fields the shared Style uses, with
        /// doubles compared through NumericalUtilities.AreValuesApproximatelyEqual rather than
        /// exactly. Two Solid fills with the same start color are therefore equal even if their
        /// EndColor or Angle differ, and an undefined Style makes distinct instances unequal.
        /// </summary>
        public bool Equals(GradientColor? other)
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

            var haveSameStyle = Style == other.Style;
            if (!haveSameStyle)
            {
                return false;
            }

            switch (Style)
            {
                case ColorDrawingStyle.Solid:
                    return StartColor.Equals(other.StartColor);

                // Gradient equality ignores PointX and PointY.
                case ColorDrawingStyle.Gradient:
                    return StartColor.Equals(other.StartColor)
                        && EndColor.Equals(other.EndColor)
                        && NumericalUtilities.AreValuesApproximatelyEqual(Angle, other.Angle)
                        && NumericalUtilities.AreValuesApproximatelyEqual(GradientStopStart, other.GradientStopStart)
                        && NumericalUtilities.AreValuesApproximatelyEqual(GradientStopEnd, other.GradientStopEnd);

                // Radial equality ignores Angle.
                case ColorDrawingStyle.Radial:
                    return StartColor.Equals(other.StartColor)
                        && EndColor.Equals(other.EndColor)
                        && NumericalUtilities.AreValuesApproximatelyEqual(GradientStopStart, other.GradientStopStart)
                        && NumericalUtilities.AreValuesApproximatelyEqual(GradientStopEnd, other.GradientStopEnd)
                        && NumericalUtilities.AreValuesApproximatelyEqual(PointX, other.PointX)
                        && NumericalUtilities.AreValuesApproximatelyEqual(PointY, other.PointY);

                default:
                    return false;
            }
        }

        public override bool Equals(object? obj)
            => obj is GradientColor other && Equals(other);

        /// <summary>
        /// Folds in the same per-style fields that Equals compares, so changing a field the current
        /// Style ignores leaves the hash unchanged; each step multiplies by 397 and XORs in the
        /// next field.
        /// </summary>
        public override int GetHashCode()
        {
            var hashCode = StartColor.GetHashCode();
            hashCode = (hashCode*397) ^ (int)Pattern;
            hashCode = (hashCode*397) ^ (int)Style;
            if (Style == ColorDrawingStyle.Radial || Style == ColorDrawingStyle.Gradient)
            {
                hashCode = (hashCode*397) ^ EndColor.GetHashCode();
                hashCode = (hashCode*397) ^ GradientStopStart.GetHashCode();
                hashCode = (hashCode*397) ^ GradientStopEnd.GetHashCode();
            }

            if (Style == ColorDrawingStyle.Gradient)
            {
                hashCode = (hashCode*397) ^ Angle.GetHashCode();
            }

            if (Style == ColorDrawingStyle.Radial)
            {
                hashCode = (hashCode*397) ^ PointX.GetHashCode();
                hashCode = (hashCode*397) ^ PointY.GetHashCode();
            }

            return hashCode;
        }

        /// <summary>
        /// Runs once before the type is first used and hands ApplyVariablesGenerated to
        /// ManuscriptUtilities.RegisterApplyVariables for GradientColor.
        /// </summary>
        static GradientColor()
        {
            ManuscriptUtilities.RegisterApplyVariables<GradientColor>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Casts the untyped target, so anything that is not a GradientColor throws
        /// InvalidCastException, while null reaches ApplyTo and throws ArgumentNullException there.
        /// </summary>
        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool>? filter)
        {
            ApplyTo((GradientColor) target, recordFactory, filter);
        }

        /// <summary>
        /// Copies each property from this instance to target. The filter receives this source and
        /// the property name, and a false result leaves that target property untouched; a null
        /// filter copies all nine properties.
        /// </summary>
        public void ApplyTo(GradientColor target, IRecordFactory recordFactory, Func<object, string, bool>? filter = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            if (filter?.Invoke(this, nameof(this.StartColor)) ?? true)
            {
                target.StartColor = this.StartColor;
            }

            if (filter?.Invoke(this, nameof(this.EndColor)) ?? true)
            {
                target.EndColor = this.EndColor;
            }

            if (filter?.Invoke(this, nameof(this.Style)) ?? true)
            {
                target.Style = this.Style;
            }

            if (filter?.Invoke(this, nameof(this.Angle)) ?? true)
            {
                target.Angle = this.Angle;
            }

            if (filter?.Invoke(this, nameof(this.GradientStopStart)) ?? true)
            {
                target.GradientStopStart = this.GradientStopStart;
            }

            if (filter?.Invoke(this, nameof(this.GradientStopEnd)) ?? true)
            {
                target.GradientStopEnd = this.GradientStopEnd;
            }

            if (filter?.Invoke(this, nameof(this.PointX)) ?? true)
            {
                target.PointX = this.PointX;
            }

            if (filter?.Invoke(this, nameof(this.PointY)) ?? true)
            {
                target.PointY = this.PointY;
            }

            if (filter?.Invoke(this, nameof(this.Pattern)) ?? true)
            {
                target.Pattern = this.Pattern;
            }

        }

        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, System.Collections.Generic.IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
        }


        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            this.LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }

        /// <summary>
        /// Each property follows the same steps: it reads the named store value, assigns it
        /// directly when it already has the property's type, converts it through __converter
        /// otherwise, and falls back to the attribute default when the store returns null. An
        /// exception from the converter leaves later properties unread while earlier assignments
        /// stay in place.
        /// </summary>
        private void LoadRecordFromStoreGenerated(
            ManuscriptPropertiesBase __store,
            IConverter __converter,
            IRecordFactory __factory)
        {
            var __storeObject_StartColor = __store.GetPropertyObject("StartColor");
            if (__storeObject_StartColor != null)
            {
                if (__storeObject_StartColor is Color __storeObjectValue_StartColor)
                {
                    this.StartColor = __storeObjectValue_StartColor;
                }
                else
                {
                    this.StartColor = __converter.ChangeType<Color>(__storeObject_StartColor);
                }
            }
            else
            {
                // The default color is produced by converting a string through __converter,
                // whereas the enum and numeric defaults below are literals.
                this.StartColor = __converter.ChangeType<Color>("White");
            }

            var __storeObject_EndColor = __store.GetPropertyObject("EndColor");
            if (__storeObject_EndColor != null)
            {
                if (__storeObject_EndColor is Color __storeObjectValue_EndColor)
                {
                    this.EndColor = __storeObjectValue_EndColor;
                }
                else
                {
                    this.EndColor = __converter.ChangeType<Color>(__storeObject_EndColor);
                }
            }
            else
            {
                this.EndColor = __converter.ChangeType<Color>("White");
            }

            var __storeObject_Style = __store.GetPropertyObject("Style");
            if (__storeObject_Style != null)
            {
                if (__storeObject_Style is ColorDrawingStyle __storeObjectValue_Style)
                {
                    this.Style = __storeObjectValue_Style;
                }
                else
                {
                    this.Style = __converter.ChangeType<ColorDrawingStyle>(__storeObject_Style);
                }
            }
            else
            {
                // Matches the Solid default declared on the Style attribute.
                this.Style = ColorDrawingStyle.Solid;
            }

            var __storeObject_Angle = __store.GetPropertyObject("Angle");
            if (__storeObject_Angle != null)
            {
                if (__storeObject_Angle is Double __storeObjectValue_Angle)
                {
                    this.Angle = __storeObjectValue_Angle;
                }
                else
                {
                    this.Angle = __converter.ChangeType<Double>(__storeObject_Angle);
                }
            }
            else
            {
                this.Angle = 0.0;
            }

            var __storeObject_GradientStopStart = __store.GetPropertyObject("GradientStopStart");
            if (__storeObject_GradientStopStart != null)
            {
                if (__storeObject_GradientStopStart is Double __storeObjectValue_GradientStopStart)
                {
                    this.GradientStopStart = __storeObjectValue_GradientStopStart;
                }
                else
                {
                    this.GradientStopStart = __converter.ChangeType<Double>(__storeObject_GradientStopStart);
                }
            }
            else
            {
                this.GradientStopStart = 0.0;
            }

            var __storeObject_GradientStopEnd = __store.GetPropertyObject("GradientStopEnd");
            if (__storeObject_GradientStopEnd != null)
            {
                if (__storeObject_GradientStopEnd is Double __storeObjectValue_GradientStopEnd)
                {
                    this.GradientStopEnd = __storeObjectValue_GradientStopEnd;
                }
                else
                {
                    this.GradientStopEnd = __converter.ChangeType<Double>(__storeObject_GradientStopEnd);
                }
            }
            else
            {
                this.GradientStopEnd = 1.0;
            }

            var __storeObject_PointX = __store.GetPropertyObject("PointX");
            if (__storeObject_PointX != null)
            {
                if (__storeObject_PointX is Double __storeObjectValue_PointX)
                {
                    this.PointX = __storeObjectValue_PointX;
                }
                else
                {
                    this.PointX = __converter.ChangeType<Double>(__storeObject_PointX);
                }
            }
            else
            {
                this.PointX = 0.5;
            }

            var __storeObject_PointY = __store.GetPropertyObject("PointY");
            if (__storeObject_PointY != null)
            {
                if (__storeObject_PointY is Double __storeObjectValue_PointY)
                {
                    this.PointY = __storeObjectValue_PointY;
                }
                else
                {
                    this.PointY = __converter.ChangeType<Double>(__storeObject_PointY);
                }
            }
            else
            {
                this.PointY = 0.5;
            }

            var __storeObject_Pattern = __store.GetPropertyObject("Pattern");
            if (__storeObject_Pattern != null)
            {
                if (__storeObject_Pattern is GlyphPattern __storeObjectValue_Pattern)
                {
                    this.Pattern = __storeObjectValue_Pattern;
                }
                else
                {
                    this.Pattern = __converter.ChangeType<GlyphPattern>(__storeObject_Pattern);
                }
            }
            else
            {
                this.Pattern = GlyphPattern.None;
            }

        }
    }
}
