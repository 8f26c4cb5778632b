namespace ZallaRen.AnalyticsProperties.PublishedAssets
{
    /// <summary>
    /// Extension methods for converting strings to <see cref="ChartImageSupportedFormat"/> values.
    /// </summary>
    public static class ChartImageExtensions
    {
        /// <summary>
        /// Converts the specified string representation of an image format to its equivalent <see cref="ChartImageSupportedFormat"/> value.
        /// The operation is case-insensitive.
        /// </summary>
        /// <param name="stringFormat">The string to convert.</param>
        /// <returns>The specified image format.</returns>
        public static ChartImageSupportedFormat Parse(string stringFormat) => EnumPoly.Parse<ChartImageSupportedFormat>(stringFormat, true);
    }
}
