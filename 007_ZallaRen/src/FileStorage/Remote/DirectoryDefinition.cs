using ZallaRen.Common;

namespace ZallaRen.FileStorage.Remote
{
    /// <summary>
    /// One directory of the remote storage from the provider configuration: its path, the storage
    /// group it serves and the prefix of the series names of the documents in it (ih:mb:prefix:...).
    /// </summary>
    public sealed record DirectoryDefinition(Mri Path, StorageGroup Group, string SeriesPrefix, string Description = null, bool AlwaysShowSeriesRelations = false);
}
