/*
 * Describes a background fill made of WPF colours, in solid, linear gradient or radial style, with
 * a gradient angle, stops and a radial centre. Property initializers supply the defaults the
 * ManuscriptProperty attributes list. So the parameterless constructor, which Unity picks because
 * of InjectionConstructor, yields white start and end colours, stops 0 to 1 and centre 0.5, 0.5.
 * Explicit casts and ToColor/FromColor move between a plain Color and a solid GradientColor, and
 * ToFavoriteBrush converts to the string-based FavoriteBrush. Equality uses only the fields the
 * style needs, comparing doubles approximately.
 */
using System;
using ZallaRen.Analytics.Document;
using ZallaRen.DataSeries;
using ZallaRen.Utilities;
using System.Globalization;
using System.Windows.Media;
using Unity;

namespace ZallaRen.Analytics.Analyses
{
	public class GradientColor : IEquatable<GradientColor>
	{
		public GradientColor(Color startColor, Color endColor, ColorDrawingStyle style, double angle, double gradientStopStart, double gradientStopEnd, double pointX, double pointY)
		{
			StartColor = startColor;
			EndColor = endColor;
			Style = style;
			Angle = angle;
			GradientStopStart = gradientStopStart;
			GradientStopEnd = gradientStopEnd;
			PointX = pointX;
			PointY = pointY;
		}

		/// <summary>
		/// Sets only the two colours and the style; stops and point keep their initializer values.
		/// </summary>
		public GradientColor(Color color)
		{
			StartColor = color;
			EndColor = color;
			Style = ColorDrawingStyle.Solid;
		}

		[InjectionConstructor]
		public GradientColor()
		{
			// No constructor code - should have the default values specified in the declaration.
		}

		/// <summary>
		/// Each read builds a new instance, so changing one result never affects later reads.
		/// </summary>
		public static GradientColor Default => new GradientColor();

		public static GradientColor Transparent => new GradientColor(Colors.Transparent);

		/// <summary>
		/// Returns the given instance itself when its StartColor equals the plain colour; otherwise
		/// it returns a new solid brush of that colour. For example, Red against a Red-to-Blue
		/// gradient returns the gradient, while Green returns a solid Green.
		/// </summary>
		public static GradientColor ApplyLegacy(Color from, GradientColor to)
		{
			return from == to.StartColor ? to : new GradientColor(from);
		}

		[ManuscriptProperty("Background start color", Default = "White", IsStyle = true)]
		public Color StartColor { get; set; } = Colors.White;

		[ManuscriptProperty("Background end color", Default = "White", IsStyle = true)]
		public Color EndColor { get; set; } = Colors.White;

		[ManuscriptProperty("Background drawing style", Default = ColorDrawingStyle.Solid, IsStyle = true)]
		public ColorDrawingStyle Style { get; set; }

		[ManuscriptProperty("Background gradient angle", Default = 0.0, IsStyle = true)]
		public double Angle { get; set; }

		[ManuscriptProperty("Background gradient stop start", Default = 0.0, IsStyle = true)]
		public double GradientStopStart { get; set; }

		[ManuscriptProperty("Background gradient stop end", Default = 1.0, IsStyle = true)]
		public double GradientStopEnd { get; set; } = 1.0;

		[ManuscriptProperty("Background radial point x", Default = 0.5, IsStyle = true)]
		public double PointX { get; set; } = 0.5;

		[ManuscriptProperty("Background radial point y", Default = 0.5, IsStyle = true)]
		public double PointY { get; set; } = 0.5;

		/// <summary>
		/// Keeps only StartColor, so a gradient reads as its first colour.
		/// </summary>
		public static explicit operator Color(GradientColor gradient)
		{
			return gradient.StartColor;
		}

		public static explicit operator GradientColor(Color col)
		{
			return new GradientColor(col);
		}

		public static explicit operator FavoriteBrush(GradientColor col)
		{
			return col.ToFavoriteBrush();
		}

		/// <summary>
		/// Formats with the invariant culture. For example, a gradient at angle 45 prints both
		/// colours followed by 45⁰. Styles outside the three cases fall back to the object's
		/// default text.
		/// </summary>
		public override string ToString()
		{
			switch (Style)
			{
				case ColorDrawingStyle.Solid: return FormattableString.Invariant($"{StartColor}");
				case ColorDrawingStyle.Gradient: return FormattableString.Invariant($"{StartColor} {EndColor} {Angle}⁰");
				case ColorDrawingStyle.Radial: return FormattableString.Invariant($"{StartColor} {EndColor} X:{PointX} Y:{PointY}");
			}
			return base.ToString();
		}

		public Color ToColor() => (Color)this;
		public static GradientColor FromColor(Color col) => (GradientColor)col;

		/// <summary>
		/// Colours become invariant-culture strings. The result starts with popularity 0 and
		/// unpinned, since GradientColor carries neither value.
		/// </summary>
		public FavoriteBrush ToFavoriteBrush()
		{
			var startColor = StartColor.ToString(CultureInfo.InvariantCulture);
			var endColor = EndColor.ToString(CultureInfo.InvariantCulture);
			return new FavoriteBrush(startColor, endColor, Style, Angle, GradientStopStart, GradientStopEnd, 0, false, PointX, PointY);
		}

		/// <summary>
		/// Null is unequal and the same instance is equal. Otherwise the styles must match. Solid
		/// compares StartColor only, Gradient adds EndColor, angle and both stops, and Radial adds
		/// EndColor, the stops and the point. A style outside these three never equals a different
		/// instance.
		/// </summary>
		public bool Equals(GradientColor other)
		{
			if (other == null)
				return false;

			if (ReferenceEquals(this, other))
				return true;

			var styleTheSame = Style == other.Style;
			if (styleTheSame)
			{
				switch (Style)
				{
					case ColorDrawingStyle.Solid: 
						return StartColor.Equals(other.StartColor);
					case ColorDrawingStyle.Gradient: 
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
				}
				
			}

			return false;
		}

		public override bool Equals(object obj)
		{
			var col = obj as GradientColor;
			return col != null && this.Equals(col);
		}

		/// <summary>
		/// Starts from StartColor and the style, then folds in each style's extra fields,
		/// multiplying by 397 before every XOR. The unchecked block lets the multiplication wrap on
		/// overflow instead of throwing.
		/// </summary>
		public override int GetHashCode()
		{
			unchecked
			{
				var hashCode = StartColor.GetHashCode();
				hashCode = (hashCode * 397) ^ (int)Style;
				if (Style == ColorDrawingStyle.Radial || Style == ColorDrawingStyle.Gradient)
				{
					hashCode = (hashCode * 397) ^ EndColor.GetHashCode();
					hashCode = (hashCode * 397) ^ GradientStopStart.GetHashCode();
					hashCode = (hashCode * 397) ^ GradientStopEnd.GetHashCode();
				}

				if (Style == ColorDrawingStyle.Gradient)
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
	}
}
