namespace ZallaRen.AnalyticsProperties.PublishedAssets
{
    /// <summary>
    /// Shared view of a published page or chart: its header and which panels are expanded.
    /// </summary>
    public interface IPageOrChart
    {
        string Header { get; }

        bool IsInfoExpanded { get; }

        bool IsSettingExpanded { get; }
    }

    /// <summary>
    /// Where a chart description comes from; GeneratedEdit is a generated text the user has then
    /// edited.
    /// </summary>
    public enum ChartDescriptionState
    {
        Unknown,
        Custom,
        Generated,
        GeneratedEdit
    }

    /// <summary>
    /// Image formats a chart can be exported to.
    /// </summary>
    public enum ChartImageSupportedFormat 
    { 
        /// <summary>
        /// Portable Network Graphic
        /// </summary>
        PNG,
        /// <summary>
        /// Scalable Vector Graphics
        /// </summary>
        SVG,
        /// <summary>
        /// Microsoft Bitmap
        /// </summary>
        BMP,
        /// <summary>
        /// Graphic Interchange Format
        /// </summary>
        GIF,
        /// <summary>
        /// Joint Photography Experts Group
        /// </summary>
        JPEG,
        /// <summary>
        /// Tagged Image File Format
        /// </summary>
        TIFF,
        /// <summary>
        /// High Efficiency Image File Format
        /// </summary>
        HEIC,
        /// <summary>
        /// Web Picture Format
        /// </summary>
        WEBP,
    }
}
