using ZallaRen.Communication.Download;

namespace ZallaRen.Communication.Search
{
    /// <summary>
    /// One message of a natural-language search: the entities found so far, or the error.
    /// </summary>
    public sealed record SearchResponseMessage(SearchResultCollection Results, DownloadException Error);
}
