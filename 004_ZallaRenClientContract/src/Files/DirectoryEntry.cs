using ZallaRen.Common;

namespace ZallaRen.ClientContract.Files
{
    /// <summary>
    /// A data transfer object for representing a directory from the file system.
    /// </summary>
    /// <param name="Name">The name of the directory.</param>
    /// <param name="Path">The absolute Mri path to the directory. This path is never rooted.</param>
    public sealed record DirectoryEntry(
        string Name,
        Mri Path,
        bool HasChildren,
        bool IsReadOnly);
}
