/*
 * Converts chart sizes between pixels and millimetres or inches at a fixed 96 pixels per inch,
 * infers a unit from a pixel-to-unit ratio, and gives a short label for each unit; the conversions
 * treat unrecognised units as pixels.
 */
using ZallaRen.Common.Enums;
using ZallaRen.Common.Numerics;
namespace ZallaRen.Utilities
{
    public static class ChartSizeUnitConverter
    {
        public static double TransformUnitToPixel(double x, ChartSizeUnit unit) => unit switch
        {
            ChartSizeUnit.Pixel => x,
            ChartSizeUnit.Millimeter => x * 96d / 25.4,
            ChartSizeUnit.Inch => x * 96d,
            _ => x
        };

        public static System.Windows.Size TransformUnitToPixel(System.Windows.Size size, ChartSizeUnit unit) =>
            new(TransformUnitToPixel(size.Width, unit), TransformUnitToPixel(size.Height, unit));

        public static double TransformPixelToUnit(double x, ChartSizeUnit unit) => unit switch
        {
            ChartSizeUnit.Pixel => x,
            ChartSizeUnit.Millimeter => x / (96d / 25.4),
            ChartSizeUnit.Inch => x / 96d,
            _ => x
        };

        /// <summary>
        /// Divides the pixel size by the same size in units: 377.95 / 100 is about 3.78, which
        /// matches millimetres; 960 / 10 = 96 matches inches; any other ratio counts as pixels.
        /// </summary>
        public static ChartSizeUnit GetUnitFromSize(double size, double sizeInUnits)
        {
            var calc = size / sizeInUnits;
            return NumericalUtilities.AreValuesApproximatelyEqual(calc, 96d / 25.4) ? ChartSizeUnit.Millimeter :
                NumericalUtilities.AreValuesApproximatelyEqual(calc, 96d) ? ChartSizeUnit.Inch :
                ChartSizeUnit.Pixel;
        }

        public static string ToStringShorthand(ChartSizeUnit unit) => unit switch
        {
            ChartSizeUnit.Pixel => "px",
            ChartSizeUnit.Millimeter => "mm",
            ChartSizeUnit.Inch => "in",
            _ => "unknown"
        };
    }
}
