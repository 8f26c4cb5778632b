/*
 * Holds a brush as colour strings plus style, gradient stops, angle, radial centre, a popularity
 * count and a pinned flag. FavoriteBrushComparer decides when two brushes count as the same. It
 * compares only the fields the shared DrawingStyle uses, and compares doubles approximately.
 * FavoriteBrushTypeConverter, linked through the TypeConverter attribute, writes a brush as a
 * small XML string with short element names and reads it back. Reading fills in missing stop and
 * point elements with the same defaults the single-colour constructor uses.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Xml.Linq;
using ZallaRen.Common.Numerics;
using ZallaRen.Utilities;

namespace ZallaRen.Analytics.Analyses
{
	[TypeConverter(typeof(FavoriteBrushTypeConverter))]
	[Serializable]
	public class FavoriteBrush
	{
		public FavoriteBrush(string startColor, string endColor, ColorDrawingStyle drawingStyle, double angle, double gradientStopStart, double gradientStopEnd, int popularity, bool pinned, double pointX, double pointY)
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
		}

		/// <summary>
		/// Builds a solid brush whose start and end colours are the same string. Stops 0 to 1 and
		/// the centred point 0.5, 0.5 are also the values ConvertFrom uses when those elements are
		/// missing.
		/// </summary>
		public FavoriteBrush(string color)
		{
			StartColor = color;
			EndColor = color;
			DrawingStyle = ColorDrawingStyle.Solid;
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

		/// <summary>
		/// Copies field by field through the full constructor, so the copy refers to the same
		/// colour strings and keeps the popularity and pinned state.
		/// </summary>
		public FavoriteBrush Copy()
		{
			return new FavoriteBrush(StartColor, EndColor, DrawingStyle, Angle, GradientStopStart, GradientStopEnd, Popularity, Pinned, PointX, PointY);
		}
	}

	public class FavoriteBrushComparer : IEqualityComparer<FavoriteBrush>
	{
		/// <summary>
		/// A null on either side gives false, even when both are null. The styles must match first.
		/// Solid and unlisted styles then compare only StartColor. Gradient adds EndColor, both
		/// stops and Angle. Radial adds EndColor, the stops and the point, but ignores Angle.
		/// Colour strings are compared exactly, so different text for one colour makes the brushes
		/// differ.
		/// </summary>
		public bool Equals(FavoriteBrush x, FavoriteBrush y)
		{
			if (x == null)
				return false;
			if (y == null)
				return false;

			if (x.DrawingStyle != y.DrawingStyle)
				return false;

			switch (x.DrawingStyle)
			{
				case ColorDrawingStyle.Solid:
					// EndColor, angle and stops are ignored here, so two solids with different
					// leftover gradient values still match.
					return x.StartColor == y.StartColor;

				case ColorDrawingStyle.Gradient:
					return x.StartColor == y.StartColor &&
						   x.EndColor == y.EndColor &&
						   NumericalUtilities.AreValuesApproximatelyEqual(x.GradientStopStart, y.GradientStopStart) &&
						   NumericalUtilities.AreValuesApproximatelyEqual(x.GradientStopEnd, y.GradientStopEnd) &&
						   NumericalUtilities.AreValuesApproximatelyEqual(x.Angle, y.Angle);

				case ColorDrawingStyle.Radial:
					return x.StartColor == y.StartColor &&
						   x.EndColor == y.EndColor &&
						   NumericalUtilities.AreValuesApproximatelyEqual(x.GradientStopStart, y.GradientStopStart) &&
						   NumericalUtilities.AreValuesApproximatelyEqual(x.GradientStopEnd, y.GradientStopEnd) &&
						   NumericalUtilities.AreValuesApproximatelyEqual(x.PointX, y.PointX) &&
						   NumericalUtilities.AreValuesApproximatelyEqual(x.PointY, y.PointY);

				default:
					return x.StartColor == y.StartColor;
			}
		}

		/// <summary>
		/// Hashes the fields per style that Equals compares exactly, so equal brushes land in the same
		/// bucket. Throws on a null brush or null StartColor, and for gradients on a null EndColor.
		/// </summary>
		public int GetHashCode(FavoriteBrush obj)
		{
			int hash = (obj.StartColor.GetHashCode() ^ obj.DrawingStyle.GetHashCode());
			if (obj.DrawingStyle == ColorDrawingStyle.Gradient || obj.DrawingStyle == ColorDrawingStyle.Radial)
			{
				// Doubles are compared approximately by Equals, so they are left out of the hash.
				hash ^= obj.EndColor.GetHashCode();
			}

			return hash;
		}
	}

	public class FavoriteBrushTypeConverter : TypeConverter
	{
		/// <summary>
		/// ConvertFrom looks elements up by these names, so renaming one stops earlier strings from
		/// reading back that field.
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

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return destinationType == typeof(string);
		}

		/// <summary>
		/// Returns null for a null, empty or non-string value; otherwise it parses the XML. Angle,
		/// popularity and pinned use explicit XElement casts, so a missing a, r or p element
		/// throws. A missing sc or ec element gives a null colour. The ds text must name a
		/// ColorDrawingStyle member, or Enum.Parse throws. Numbers and bools are read by XML rules,
		/// whatever the culture.
		/// </summary>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string s = value as string;
			if (!string.IsNullOrEmpty(s))
			{
				XElement root = XElement.Parse(s);
				XElement gradientStopStartElement = root.Element(GradientStopStartName);
				XElement gradientStopEndElement = root.Element(GradientStopEndName);

				// Missing stops fall back to 0 and 1 and a missing point to 0.5, matching the
				// single-colour constructor. For example, text with no gss, gse, px or py elements
				// still yields stops 0 to 1 centred at 0.5, 0.5.
				double gradientStopStart = gradientStopStartElement == null ? 0.0 : (double)gradientStopStartElement;
				double gradientStopEnd = gradientStopEndElement == null ? 1.0 : (double)gradientStopEndElement;

				XElement pointXElement = root.Element(PointXName);
				XElement pointYElement = root.Element(PointYName);

				double pointX = pointXElement == null ? 0.5 : (double)pointXElement;
				double pointY = pointYElement == null ? 0.5 : (double)pointYElement;

				return new FavoriteBrush(
					(string)root.Element(StartColorName),
					(string)root.Element(EndColorName),
					(ColorDrawingStyle)Enum.Parse(typeof(ColorDrawingStyle), (string)root.Element(DrawingStyleName)),
					(double)root.Element(AngleName),
					gradientStopStart,
					gradientStopEnd,
					(int)root.Element(PopularityName),
					(bool)root.Element(PinnedName),
					pointX,
					pointY);
			}
			return null;
		}

		/// <summary>
		/// Writes every field as a child of an fb element. XElement formats numbers and bools by
		/// XML rules: Angle 22.5 becomes &lt;a&gt;22.5&lt;/a&gt; and Pinned becomes true or false,
		/// so ConvertFrom reads them back in any culture. A null StartColor or EndColor throws at
		/// ToString. Non-brush values and other destination types give null.
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				FavoriteBrush brush = value as FavoriteBrush;
				if (brush != null)
				{
					XElement root = new XElement(BrushName);
					root.Add(new XElement(StartColorName, brush.StartColor.ToString(CultureInfo.InvariantCulture)));
					root.Add(new XElement(EndColorName, brush.EndColor.ToString(CultureInfo.InvariantCulture)));
					// The enum goes in as its member name, which is the text Enum.Parse in
					// ConvertFrom expects.
					root.Add(new XElement(DrawingStyleName, brush.DrawingStyle));
					root.Add(new XElement(GradientStopStartName, brush.GradientStopStart));
					root.Add(new XElement(GradientStopEndName, brush.GradientStopEnd));
					root.Add(new XElement(AngleName, brush.Angle));
					root.Add(new XElement(PopularityName, brush.Popularity));
					root.Add(new XElement(PinnedName, brush.Pinned));
					root.Add(new XElement(PointXName, brush.PointX));
					root.Add(new XElement(PointYName, brush.PointY));

					return root.ToString();
				}
			}
			return null;
		}
	}
}
