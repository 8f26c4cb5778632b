using ZallaRen.Common;

namespace ZallaRen.FileStorage
{
    /// <summary>
    /// The metadata of a list file: where it shows in the list tree, and for a child list its parent
    /// and the key it is filtered by.
    /// </summary>
    public sealed record ListFileMeta(Mri VirtualPath, Mri ParentPath = null, string ParentSourceId = null, string KeyType = null);
}
