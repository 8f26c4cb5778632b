/*
 * Describes publish profiles as named arrays of chart sizes with value equality, and formats sizes
 * as text and converts them between pixels, inches and millimeters.
 */
using ZallaRen.Common.Enums;

using System;
using System.Globalization;

namespace ZallaRen.AnalyticsProperties.PublishedAssets;

public record PublishProfile(string Name, PublishProfileSizeItem[] Sizes)
{
	/// <summary>
	/// The profile of a chart resource that no publish profile was chosen for: no sizes.
	/// </summary>
	public static PublishProfile Internal { get; } = new("Internal", []);

	/// <summary>
	/// Sizes are compared element by element instead of by array reference.
	/// </summary>
	public virtual bool Equals(PublishProfile other) =>
		other is not null && Name == other.Name && Sizes.AsSpan().SequenceEqual(other.Sizes);

	public override int GetHashCode()
	{
		// GetHashCode follows Equals: it mixes Name with each size's hash using a factor of 31,
		// and a null entry adds 0.
		var hash = Name?.GetHashCode() ?? 0;
		if (Sizes != null)
			foreach (var size in Sizes)
				hash = hash * 31 + (size?.GetHashCode() ?? 0);
		return hash;
	}
}

public record PublishProfileSizeItem(string Name, double Width, double? Height, ChartSizeUnit Unit)
{
	public override string ToString()
	{
		string unitLabel;
		var width = 0d;
		var height = 0d;
		// Pixel and millimeter values are rounded to whole numbers with banker's rounding (2.5
		// becomes 2). Inch values are rounded to one decimal place.
		switch (Unit)
		{
			case ChartSizeUnit.Pixel:
				unitLabel = "px";
				width = Math.Round(Width, MidpointRounding.ToEven);
				height = Math.Round(Height ?? 0, MidpointRounding.ToEven);
				break;
			case ChartSizeUnit.Inch:
				unitLabel = "in";
				width = Math.Round(Width, 1);
				height = Math.Round(Height ?? 0, 1);
				break;
			case ChartSizeUnit.Millimeter:
				unitLabel = "mm";
				width = Math.Round(Width, MidpointRounding.ToEven);
				height = Math.Round(Height ?? 0, MidpointRounding.ToEven);
				break;
			// An unknown unit prints 0 for both values with an empty label.
			default:
				unitLabel = string.Empty;
				break;
		}

		// With no Height, only the width is printed, e.g. "A4 (210 mm)". With a Height the form is
		// "Name (WxH unit)". An empty Name drops the leading name.
		return Height == null
			? string.Format(CultureInfo.CurrentCulture, !string.IsNullOrEmpty(Name) ? "{0} ({1,0} {2})" : "({1,0} {2})",
				Name, width, unitLabel)
			: string.Format(CultureInfo.CurrentCulture, !string.IsNullOrEmpty(Name) ? "{0} ({1,0}x{2,0} {3})" : "({1,0}x{2,0} {3})",
				Name, width, height, unitLabel);
	}

	public string ToString(DisplayFormat format) => format switch
	{
		DisplayFormat.PreferNameOnly => string.IsNullOrEmpty(Name) ? ToString() : Name,
		_ => ToString(),
	};

	public PublishProfileSizeItem ConvertToUnit(ChartSizeUnit unit)
	{
		// If the size is already in the requested unit, the same instance is returned.
		if (unit == Unit)
			return this;

		double width;
		double? height;
		switch (unit)
		{
			case ChartSizeUnit.Pixel:
				width = ChartSizeUnitConverterBase.TransformUnitToPixel(Width, Unit);
				height = Height.HasValue ? ChartSizeUnitConverterBase.TransformUnitToPixel(Height.Value, Unit) : null;
				break;
			case ChartSizeUnit.Inch:
			// Inch and millimeter targets go through pixels: for example, millimeters are turned
			// into pixels first and then into inches. A missing Height stays null.
			case ChartSizeUnit.Millimeter:
				width = ChartSizeUnitConverterBase.TransformPixelToUnit(
					Unit == ChartSizeUnit.Pixel ? Width : ChartSizeUnitConverterBase.TransformUnitToPixel(Width, Unit), unit);
				height = Height.HasValue
					? ChartSizeUnitConverterBase.TransformPixelToUnit(
						Unit == ChartSizeUnit.Pixel ? Height.Value : ChartSizeUnitConverterBase.TransformUnitToPixel(Height.Value, Unit), unit)
					: null;
				break;
			// An unknown target unit gives a width of 0 and no height.
			default:
				width = 0;
				height = null;
				break;
		}

		return new PublishProfileSizeItem(Name, width, height, unit);
	}

	public enum DisplayFormat
	{
		None,
		PreferNameOnly
	}
}
