/*
 * An asynchronous contract for browsing storage addressed by Mri paths: root and child
 * directories, file listings filtered by an extensions string, asset searches, label suggestions,
 * thumbnails, single entries and path formatting.
 */
namespace ZallaRen.ClientContract.Files;

using System.Collections.Generic;
using System.Threading.Tasks;
using ZallaRen.Common;
using ZallaRen.Common.Dtos;
using ZallaRen.FileStorage;

public interface IFileService
{
    Task<DirectoryEntry[]> LoadRootDirectories(StorageGroup storageGroup);
    Task<DirectoryEntry[]> LoadDirectories(Mri path);
    Task<FileEntry[]> ListFiles(Mri path, string extensions, bool skipThumbnails);
    Task<FileEntry[]> SearchAssetFiles(Mri path, AssetFilters query, string extensions);
    Task<FileEntry[]> ListAccesibleAssets(AssetSearchQuery filter);
    Task<FileEntry[]> ListWorkedOnAssets(AssetSearchQuery filter);
    Task<string[]> GetDocumentLabelSuggestions(Mri path);
    Task<ThumbnailEntry> GetFileThumbnail(Mri path);
    Task<FileEntry> GetFileEntry(Mri path);
    Task<FileEntry> GetFileEntryAvoidingCache(Mri path);
    /// <summary>
    /// Streaming counterpart of ListFiles with the same parameters; entries arrive one at a time
    /// through IAsyncEnumerable instead of as a whole array.
    /// </summary>
    IAsyncEnumerable<FileEntry> ListFilesStream(Mri path, string extensions, bool skipThumbnails);
    Task<string> FormatPath(Mri path);
}
