using ZallaRen.Common;

namespace ZallaRen.ClientContract.Files
{
    /// <summary>
    /// A data transfer object for describing a Thumbnail
    /// </summary>
    /// <param name="Thumbnail">The thumbnail png buffer.</param>
    public sealed record ThumbnailEntry(byte[] Thumbnail);
}
