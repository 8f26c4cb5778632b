using System.Diagnostics.CodeAnalysis;

namespace ZallaRen.AnalyticsProperties.PublishedAssets;

/// <summary>
/// Defines extension methods on <see cref="string"/> for published asset related keys.
/// </summary>
public static class AssetStringExtensions
{
    /// <summary>
    /// Appends the chart tag to the given asset key.
    /// </summary>
    /// <param name="id">The asset name to append to</param>
    /// <returns>The resource tagged key</returns>
    public static string ChartResource(this string id) => string.Concat(id, Suffixes.Chart);

    /// <summary>
    /// Appends the document tag to the given asset key.
    /// </summary>
    /// <param name="id">The asset name to append to</param>
    /// <returns>The resource tagged key</returns>
    public static string DocumentResource(this string id) => string.Concat(id, Suffixes.Document);

    /// <summary>
    /// Appends the input tag to the given asset key.
    /// </summary>
    /// <param name="id">The asset name to append to</param>
    /// <returns>The resource tagged key</returns>
    public static string InputResource(this string id) => string.Concat(id, Suffixes.Input);

    /// <summary>
    /// Appends the thumbnail tag to the given asset key.
    /// </summary>
    /// <param name="id">The asset name to append to</param>
    /// <returns>The resource tagged key</returns>
    public static string ThumbnailResource(this string id) => string.Concat(id, Suffixes.Thumbnail);

    /// <summary>
    /// Determines if the asset key is tagged as a document asset.
    /// </summary>
    /// <param name="key">The key</param>
    /// <returns>True if the asset key will identify a document, otherwise false.</returns>
    public static bool IsDocumentResource(this string key) => key.EndsWith(Suffixes.Document, StringComparison.CurrentCultureIgnoreCase);

    /// <summary>
    /// Removes the resource suffixes from the given key.
    /// </summary>
    /// <param name="key">The key to remove the suffix from</param>
    /// <returns>The key without any resource tag suffixes.</returns>
    public static string WithoutSuffix(this string key)
    {
        // Suffixes are tried in the order Document, Chart, Input, Thumbnail, and only the first
        // match is removed; for example "salesChart" becomes "sales".
        foreach (var suffix in Suffixes.All)
        {
            if (key.EndsWith(suffix, StringComparison.CurrentCultureIgnoreCase))
            {
                return key[0..^suffix.Length];
            }
        }

        // A key with no known suffix is an error rather than being returned unchanged.
        throw new ArgumentException($"Key '{key}' does not end with a known suffix.", nameof(key));
    }

    private static class Suffixes
    {
        public const string Document = "document";
        public const string Chart = "chart";
        public const string Input = "input";
        public const string Thumbnail = "thumbnail";
        public static readonly IReadOnlyCollection<string> All = [Document, Chart, Input, Thumbnail];
    }
}
