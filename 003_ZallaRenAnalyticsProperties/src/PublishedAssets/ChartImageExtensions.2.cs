/*
 * Converts a format name string into a ChartImageSupportedFormat by delegating to EnumPoly.Parse
 * with its flag set to true.
 */
namespace ZallaRen.AnalyticsProperties.PublishedAssets {
    public static class ChartImageExtensions {
        public static ChartImageSupportedFormat Parse(string stringFormat) {
            return EnumPoly.Parse<ChartImageSupportedFormat>(stringFormat, true);
        }
    }
}
