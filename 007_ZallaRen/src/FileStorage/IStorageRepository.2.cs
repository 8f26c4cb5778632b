using System.Collections.Generic;
using System.Threading.Tasks;
using ZallaRen.Common;
using ZallaRen.Common.Dtos;
using ZallaRen.Communication;

namespace ZallaRen.FileStorage
{
    /// <summary>
    /// Single entry point for storage operations on Mri paths, local or remote. Several async
    /// members take no cancellation token: LoadMetadata, FormatPath, FormatPaths, GetId, GetPath,
    /// GetAssets, GetFormattedSegments, ResolveAbsoluteRemotePath, ListItems and the
    /// ListDirectories overloads.
    /// </summary>
    public interface IStorageRepository
    {
        Task<IFileItem> ReadFileItem(Mri path, System.Threading.CancellationToken cancellationToken);
        /// <summary>
        /// Same as the overload above, but the caller chooses where the item may be retrieved from.
        /// </summary>
        Task<IFileItem> ReadFileItem(Mri path, CachePreference cachePreference, System.Threading.CancellationToken cancellationToken);

        /// <summary>
        ///     Opens a stream to read the file content.
        /// </summary>
        /// <remarks>
        ///     This method may download the file first and cache it locally, no matter what the caching preference is.
        /// </remarks>
        /// <param name="path">Path to the file.</param>
        /// <param name="cachePreference">Setting that determines from where the file may be retrieved (local cache versus remote location)</param>
        /// <param name="cancellationToken">Cancellation token that allows to abort the transfer of the download stream.</param>
        /// <returns>A task that yields a stream to read the file content from.<para/>
        /// Note that the underlying steam is closed as soon as the result data is disposed!</returns>
        Task<DownloadData<System.IO.Stream>> ReadFile(Mri path, CachePreference cachePreference, System.Threading.CancellationToken cancellationToken);

        /// <summary>
        ///     Opens a loader to read the file content.
        /// </summary>
        /// <remarks>
        ///     This method may download the file first and cache it locally, no matter what the caching preference is.
        /// </remarks>
        /// <param name="path">Path to the file.</param>
        /// <param name="cachePreference">Setting that determines from where the file may be retrieved (local cache versus remote location)</param>
        /// <param name="cancellationToken">Cancellation token that allows to abort the transfer of the download stream.</param>
        /// <returns>A task that yields a loader to read the file content from.<para/>
        /// Note that the underlying steam is closed as soon as the result data is disposed!</returns>
        Task<DownloadData<T>> ReadFile<T>(Mri path, CachePreference cachePreference, System.Threading.CancellationToken cancellationToken)
            where T: class, Communication.IXmlLoadSave;

        Task WriteFile(Mri path, byte[] content, int length, FileMetadata metadata, bool createDirectories, System.Threading.CancellationToken cancellationToken);
        Task WriteFile(Mri path, object[] content, FileMetadata metadata, bool createDirectories, System.Threading.CancellationToken cancellationToken);

        /// <summary>
        ///     Loads the metadata for the given paths.<para/>
        ///     If missing in the local cache, it'll be downloaded.
        /// </summary>
        /// <param name="paths">Paths of the items to download information about</param>
        /// <param name="cachePreference">Setting that determines from where the metadata may be retrieved (local cache versus remote location)</param>
        /// <returns>A list of tasks for download information about the files or folders</returns>
        IEnumerable<Task<FileMetadata>> LoadMetadata(IEnumerable<Mri> paths, CachePreference cachePreference);

        /// <summary>
        /// The caller states through isDirectory whether source is a folder, for both Copy and
        /// Move.
        /// </summary>
        Task Copy(Mri source, Mri target, bool isDirectory, CachePreference cachePreference, System.Threading.CancellationToken token);

        /// <summary>
        /// Unlike Copy, Move takes abortOnReferenced, so whether the move goes ahead can depend on
        /// other files referring to source.
        /// </summary>
        Task Move(Mri source, Mri target, bool isDirectory, bool abortOnReferenced, CachePreference cachePreference, System.Threading.CancellationToken token);

        /// <summary>
        ///     Moves an item to the recycle bin.
        /// </summary>
        /// <param name="source">Item to move.</param>
        /// <param name="token">Token to use</param>
        /// <returns>the new path of the item in the recycle bin</returns>
        Task<Mri> MoveToRecycleBin(Mri source, System.Threading.CancellationToken token);

        /// <summary>
        /// This is a synchronous check. A false result means MoveToRecycleBin should not be called
        /// for source.
        /// </summary>
        bool CanMoveToRecycleBin(Mri source);

        /// <summary>
        /// Unlike MoveToRecycleBin, this yields no new path.
        /// </summary>
        Task Delete(Mri path, System.Threading.CancellationToken token);

        Task<string> FormatPath(Mri path);

        Task<IReadOnlyCollection<string>> FormatPaths(IEnumerable<Mri> paths);

        /// <summary>
        /// GetId and GetPath map between a path and a string id in opposite directions.
        /// </summary>
        Task<string> GetId(Mri path);

        Task<Mri> GetPath(string id);

        Task<IEnumerable<IFileItem>> GetAssets(AssetSearchQuery searchQuery);

        Task<string[]> GetFormattedSegments(Mri path);

        /// <summary>
        /// Follows the Try pattern: when it returns false, localPath should not be used.
        /// </summary>
        bool TryResolveLocalPath(Mri path, out Mri localPath);

        Task<Mri> ResolveAbsoluteRemotePath(string relativePath);

        Task<IEnumerable<IDirectoryItem>> ListDirectories(StorageGroup group, CachePreference cachePreference);
        /// <summary>
        /// The overload without onlyQuanovelServer applies no such restriction.
        /// </summary>
        Task<IEnumerable<IDirectoryItem>> ListDirectories(StorageGroup group, bool onlyQuanovelServer, CachePreference cachePreference);
        Task<IEnumerable<IDirectoryItem>> ListDirectories(Mri path, CachePreference cachePreference);

        Task<IEnumerable<IItem>> ListItems(Mri path);
        Task<IEnumerable<IFileItem>> ListFiles(Mri path, bool skipThumbnails, CachePreference cachePreference, System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// fieldsToSearch is a bit set of FieldsToSearch values. Pass FieldsToSearch.All to search
        /// every field.
        /// </summary>
        Task<IEnumerable<IFileItem>> Search(Mri path, string query, IReadOnlyCollection<string> fileExtensions, FieldsToSearch fieldsToSearch, bool skipThumbnails, bool skipDetails, System.Threading.CancellationToken token);

        Task<bool> Exists(Mri path, System.Threading.CancellationToken cancellationToken);

        Task<IReadOnlyCollection<Mri>> CheckReferenceVisibility(Mri path, IReadOnlyCollection<Mri> referenced, System.Threading.CancellationToken cancellationToken);
    }
}
