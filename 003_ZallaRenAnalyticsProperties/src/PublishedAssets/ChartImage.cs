#nullable enable
namespace ZallaRen.AnalyticsProperties.PublishedAssets
{
    /// <summary>
    /// Represents an image to be rendered in the UI. Two formats are supported in the UI: JPEG and PNG.
    /// </summary>
    public record ChartImage
    {
        /// <summary>
        /// Record equality compares this array by reference, so two images that hold the same bytes
        /// in separate arrays are not equal.
        /// </summary>
        private readonly byte[] imageData;

        private readonly ChartImageSupportedFormat format;

        private readonly bool isQuanovelImage;

        /// <summary>
        /// Represents a binary image to be rendered in the UI.
        /// </summary>
        /// <param name="ImageData">The image content.</param>
        /// <param name="Format">The format of the image provided.</param>
        /// <param name="IsQuanovelImage">Whether the image is a Quanovel image.</param>
        public ChartImage(byte[] ImageData, ChartImageSupportedFormat Format, bool IsQuanovelImage = false)
        {
            // The caller's array is stored as given, not copied, so later writes to it change this
            // image.
            this.imageData = ImageData;
            format = Format;
            isQuanovelImage = IsQuanovelImage;
        }

        /// <summary>
        /// Gets the image content.
        /// </summary>
        public byte[] ImageData
        {
            get => imageData;
            // The init accessor also keeps the assigned array without copying it.
            init => imageData = value;
        }

        /// <summary>
        /// Gets the format of the image.
        /// </summary>
        public ChartImageSupportedFormat Format
        {
            get => format;
            init => format = value;
        }

        /// <summary>
        /// Gets a value indicating whether the image is a Quanovel image.
        /// </summary>
        public bool IsQuanovelImage
        {
            get => isQuanovelImage;
            init => isQuanovelImage = value;
        }

        /// <summary>
        /// Deconstructs the image into its parts.
        /// </summary>
        public void Deconstruct(out byte[] ImageData, out ChartImageSupportedFormat Format, out bool IsQuanovelImage)
        {
            // The output order matches the constructor parameters, so positional deconstruction
            // lines up with construction.
            ImageData = this.ImageData;
            Format = this.Format;
            IsQuanovelImage = this.IsQuanovelImage;
        }
    }
}
