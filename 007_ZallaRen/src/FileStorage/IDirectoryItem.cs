using ZallaRen.Communication;
using ZallaRen.Common.Dtos;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;

namespace ZallaRen.FileStorage
{
    /// <summary>
    /// A directory in virtual storage.
    /// </summary>
    public interface IDirectoryItem : IItem
    {
        bool HasChildDirectories { get; }
        /// <summary>
        /// Id is separate from Path; a provider maps between them with GetId and GetPath.
        /// </summary>
        string Id { get; }
        string RootDirectory { get; }

        /// <summary>
        /// Gets the prefix used to identify generated series in a directory, or null.
        /// </summary>
        string SeriesPrefix { get; }

        /// <summary>
        /// Returns the list of files in this directory; by default (the default CachePreference is
        /// DownloadIfExpired) a cached list serves while it lasts.
        /// </summary>
        Task<IEnumerable<IFileItem>> ListFiles(CachePreference cachePreference = default, CancellationToken token = default);
        /// <summary>
        /// skipThumbnails lets callers skip loading thumbnails when they only need file listings.
        /// </summary>
        Task<IEnumerable<IFileItem>> ListFiles(bool skipThumbnails, CachePreference cachePreference, CancellationToken token);

        /// <summary>
        /// Returns the list of directories that are inside this directory.
        /// </summary>
        Task<IEnumerable<IDirectoryItem>> ListDirectories(CachePreference cachePreference);

        /// <summary>
        /// Creates a child directory named name inside this directory.
        /// </summary>
        Task CreateDirectory(string name);

        /// <summary>
        /// Check which local, currently opened, documents refer to documents in this directory.
        /// Local meaning using a non-TSDB storage provider.
        /// </summary>
        Task<IReadOnlyList<ReferringFileItem>> ContainsReferencedDocuments(bool onlyExternalReferences);

        /// <summary>
        /// True when this directory is itself a recycle bin.
        /// </summary>
        bool IsRecycleBin { get; }

        /// <summary>
        /// Null when the directory has no share level.
        /// </summary>
        ShareLevel? ShareLevel { get; }

        /// <summary>
        /// Flags value; test single bits, since it may hold several.
        /// </summary>
        DirectoryItemCapabilities Capabilities { get; }
    }
}
