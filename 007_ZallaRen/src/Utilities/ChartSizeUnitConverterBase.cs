namespace ZallaRen.Utilities
{
  /// <summary>
  /// Base class for converting Chart Size Units.
  /// </summary>
  public static class ChartSizeUnitConverterBase
  {
    /// <summary>
    /// Transform x in chart size units to x in pixels.
    /// </summary>
    /// <param name="x">The x in chart size units.</param>
    /// <param name="unit">The chart size unit.</param>
    /// <returns>The x in pixels.</returns>
    public static double TransformUnitToPixel(double x, ChartSizeUnit unit)
    {
      // Millimeter uses 96 px per inch divided by 25.4 mm per inch, so 10 mm gives about 37.8 px;
      // Inch uses the same 96 px per inch. Pixel and unknown units return x unchanged.
      switch (unit)
      {
        case ChartSizeUnit.Millimeter: return x * 3.779527559055118;
        case ChartSizeUnit.Inch: return x * 96.0;
        case ChartSizeUnit.Pixel: return x;
        default: return x;
      }
    }

    /// <summary>
    /// Transform x in pixels to x in chart size units.
    /// </summary>
    /// <param name="x">The x in pixels.</param>
    /// <param name="unit">The chart size unit.</param>
    /// <returns>The x in chart size units.</returns>
    public static double TransformPixelToUnit(double x, ChartSizeUnit unit)
    {
      // This is the exact inverse of TransformUnitToPixel for every unit, so a round trip returns
      // the input apart from floating-point rounding.
      switch (unit)
      {
        case ChartSizeUnit.Millimeter: return x / 3.779527559055118;
        case ChartSizeUnit.Inch: return x / 96.0;
        case ChartSizeUnit.Pixel: return x;
        default: return x;
      }
    }

    public static ChartSizeUnit GetUnitFromSize(double size, double sizeInUnits)
    {
      // This is the pixels per unit ratio, for example 378 / 100 = 3.78, which matches Millimeter.
      // A zero sizeInUnits gives infinity or NaN, which matches neither factor and falls through
      // to Pixel.
      var pixelToUnit = size / sizeInUnits;
      if (NumericalUtilities.AreValuesApproximatelyEqual(pixelToUnit, 3.779527559055118))
      {
        return ChartSizeUnit.Millimeter;
      }
      if (NumericalUtilities.AreValuesApproximatelyEqual(pixelToUnit, 96.0))
      {
        return ChartSizeUnit.Inch;
      }
      // Any ratio that is close to neither factor is treated as pixels.
      return ChartSizeUnit.Pixel;
    }

    /// <summary>
    /// Unknown enum values give "unknown" instead of throwing.
    /// </summary>
    public static string ToStringShorthand(ChartSizeUnit unit)
    {
      switch (unit)
      {
        case ChartSizeUnit.Millimeter: return "mm";
        case ChartSizeUnit.Inch: return "in";
        case ChartSizeUnit.Pixel: return "px";
        default: return "unknown";
      }
    }
  }
}
