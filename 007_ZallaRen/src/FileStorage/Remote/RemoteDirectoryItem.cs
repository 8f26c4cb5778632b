using ZallaRen.Common;

namespace ZallaRen.FileStorage.Remote
{
    /// <summary>
    /// A file or directory on the remote storage with its metadata.
    /// </summary>
    public sealed record RemoteDirectoryItem(Mri Path, string Id, bool IsDirectory, FileMetadata Metadata);
}
