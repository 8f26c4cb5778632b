using ZallaRen.Common;
using ZallaRen.Communication.Cache;

namespace ZallaRen.Communication.Download
{
    /// <summary>
    /// A file of the server's file storage to download: its id is the file's escaped server path
    /// (with its history id, for an older version), ready to follow "path=" in a file request.
    /// </summary>
    public sealed class FileDownloadItemIdentity : DownloadItemInformation
    {
        public FileDownloadItemIdentity(Mri path, bool avoidCache, WebRequestContext requestContext)
            : base(path.EscapedServerPathWithHistoryId, avoidCache, WellKnownCachePolicyNames.FileContent, requestContext)
        {
            Path = path;
        }

        public Mri Path { get; }
    }
}
