using ZallaRen.AnalyticsProperties.PublishedAssets;

namespace ZallaRen.WpfClient.Modules.PublishedAsset
{
    /// <summary>
    /// A publish profile as the user stores it in IPublishProfileSettings: UseCurrentSize adds
    /// the chart's current size when the profile is used, and only Version 1 profiles are offered.
    /// </summary>
    public record PublishProfileSetting(string Name, bool UseCurrentSize, PublishProfileSizeItem[] Sizes, int Version)
        : PublishProfile(Name, Sizes)
    {
        /// <summary>
        /// A width profile's first size has no height; a profile with no sizes is none.
        /// </summary>
        public bool IsWidth => Sizes is { Length: > 0 } && Sizes[0].Height == null;

        /// <summary>
        /// The "No profile" entry: no sizes, and the current size not added either.
        /// </summary>
        public bool IsEmpty() => !UseCurrentSize && Sizes is not { Length: > 0 };
    }
}
