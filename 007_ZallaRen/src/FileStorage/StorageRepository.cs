/*
 * Passes every storage operation on Mri paths straight to the one IStorageProvider given to the
 * constructor, so the repository keeps no state of its own beyond that provider. Most methods
 * forward their arguments unchanged. A few fill in values the caller does not choose: a default
 * cache preference, a fixed flag, or the directory bit read from the path. Others reshape the
 * result: the paths are materialised before a metadata load, and formatted paths and visible
 * references come back as collections. Since nothing is cached here, any number of callers can
 * share one instance, as far as the provider allows.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common;
using ZallaRen.Common.Dtos;
using ZallaRen.Communication;

namespace ZallaRen.FileStorage
{
    /// <summary>
    /// The storage operations on Mri paths, through the storage provider that the container
    /// registers (the server's file store).
    /// </summary>
    public sealed class StorageRepository : IStorageRepository
    {
        /// <summary>
        /// The only collaborator; every member below reads it and nothing replaces it after
        /// construction.
        /// </summary>
        private readonly IStorageProvider m_provider;

        public StorageRepository(IStorageProvider provider)
        {
            m_provider = provider;
        }

        /// <summary>
        /// Callers that give no cache preference get DownloadIfExpired, the same default ListItems
        /// uses.
        /// </summary>
        public Task<IFileItem> ReadFileItem(Mri path, CancellationToken cancellationToken) =>
            m_provider.ReadFileItem(path, CachePreference.DownloadIfExpired, cancellationToken);

        public Task<IFileItem> ReadFileItem(Mri path, CachePreference cachePreference, CancellationToken cancellationToken) =>
            m_provider.ReadFileItem(path, cachePreference, cancellationToken);

        public Task<DownloadData<Stream>> ReadFile(Mri path, CachePreference cachePreference, CancellationToken cancellationToken) =>
            m_provider.ReadFile(path, cachePreference, cancellationToken);

        public Task<DownloadData<T>> ReadFile<T>(Mri path, CachePreference cachePreference, CancellationToken cancellationToken) where T : class, IXmlLoadSave =>
            m_provider.ReadFile<T>(path, cachePreference, cancellationToken);

        public Task WriteFile(Mri path, byte[] content, int length, FileMetadata metadata, bool createDirectories = false, CancellationToken cancellationToken = default) =>
            m_provider.WriteFile(path, content, length, metadata, createDirectories, cancellationToken);

        public Task WriteFile(Mri path, object[] content, FileMetadata metadata, bool createDirectories = false, CancellationToken cancellationToken = default) =>
            m_provider.WriteFile(path, content, metadata, createDirectories, cancellationToken);

        /// <summary>
        /// The paths are copied into a list first, so a lazy sequence is enumerated exactly once,
        /// here, before the provider sees it.
        /// </summary>
        public IEnumerable<Task<FileMetadata>> LoadMetadata(IEnumerable<Mri> paths, CachePreference cachePreference) =>
            m_provider.LoadMetadata(paths.ToList(), cachePreference);

        /// <summary>
        /// Both Copy overloads reach the same four-argument provider call: source, target, the
        /// directory flag and the token.
        /// </summary>
        public Task Copy(Mri source, Mri target, bool isDirectory, CachePreference cachePreference, UpdateFileMeta updateFileMeta, CancellationToken token) =>
            m_provider.Copy(source, target, isDirectory, token);

        public Task Copy(Mri source, Mri target, bool isDirectory, CachePreference cachePreference, CancellationToken token) =>
            m_provider.Copy(source, target, isDirectory, token);

        /// <summary>
        /// The provider's Move takes one more flag than this method; the value in front of
        /// abortOnReferenced is always false here.
        /// </summary>
        public Task Move(Mri source, Mri target, bool isDirectory, bool abortOnReferenced, CachePreference cachePreference, CancellationToken token) =>
            m_provider.Move(source, target, isDirectory, false, abortOnReferenced, token);

        public Task<Mri> MoveToRecycleBin(Mri source, CancellationToken token) => m_provider.MoveToRecycleBin(source, token);

        public bool CanMoveToRecycleBin(Mri source) => m_provider.CanMoveToRecycleBin(source);

        /// <summary>
        /// Whether the provider treats the path as a directory comes from path.IsDirectory, not
        /// from the caller, and the third argument is always true.
        /// </summary>
        public Task Delete(Mri path, CancellationToken token) => m_provider.Delete(path, path.IsDirectory, true, token);

        public Task<string> FormatPath(Mri path) => m_provider.FormatPath(path);

        /// <summary>
        /// Select starts one FormatPath task per path, and WhenAll waits for all of them at once.
        /// Its array keeps the input order, so the nth string belongs to the nth path.
        /// ConfigureAwait(false) lets the continuation run without returning to the caller's
        /// context.
        /// </summary>
        public async Task<IReadOnlyCollection<string>> FormatPaths(IEnumerable<Mri> paths) =>
            await Task.WhenAll(paths.Select(m_provider.FormatPath)).ConfigureAwait(false);

        public Task<string[]> GetFormattedSegments(Mri path) => m_provider.FormatSegments(path);

        public bool TryResolveLocalPath(Mri path, out Mri localPath) => m_provider.TryResolveLocalPath(path, out localPath);

        public Task<Mri> ResolveAbsoluteRemotePath(string relativePath) => m_provider.ResolvePath(relativePath);

        public Task<IEnumerable<IDirectoryItem>> ListDirectories(StorageGroup group, CachePreference cachePreference) =>
            m_provider.ListDirectories(group, cachePreference);

        /// <summary>
        /// The provider is the server's, so onlyQuanovelServer leaves out nothing.
        /// </summary>
        public Task<IEnumerable<IDirectoryItem>> ListDirectories(StorageGroup group, bool onlyQuanovelServer, CachePreference cachePreference) =>
            m_provider.ListDirectories(group, cachePreference);

        public Task<IEnumerable<IDirectoryItem>> ListDirectories(Mri path, CachePreference cachePreference) =>
            m_provider.ListDirectories(path, cachePreference);

        /// <summary>
        /// No cancellation token can be passed here; the listing always runs with
        /// CancellationToken.None and DownloadIfExpired.
        /// </summary>
        public Task<IEnumerable<IItem>> ListItems(Mri path) => m_provider.ListItems(path, CachePreference.DownloadIfExpired, CancellationToken.None);

        public Task<IEnumerable<IFileItem>> ListFiles(Mri path, bool skipThumbnails, CachePreference cachePreference, CancellationToken cancellationToken) =>
            m_provider.ListFiles(path, skipThumbnails, cachePreference, cancellationToken);

        public Task<IEnumerable<IFileItem>> Search(Mri path, string query, IReadOnlyCollection<string> fileExtensions, FieldsToSearch fieldsToSearch, bool skipThumbnails, bool skipDetails, CancellationToken token) =>
            m_provider.Search(path, query, fileExtensions, fieldsToSearch, skipThumbnails, skipDetails, token);

        /// <summary>
        /// The asset filters have no members yet, so this is the provider's asset list.
        /// </summary>
        public Task<IEnumerable<IFileItem>> AssetSearch(Mri path, AssetFilters query, IReadOnlyCollection<string> fileExtensions, FieldsToSearch fieldsToSearch, bool skipThumbnails, CancellationToken token) =>
            m_provider.GetAssets(new AssetSearchQuery());

        public Task<bool> Exists(Mri path, CancellationToken cancellationToken) => m_provider.Exists(path, cancellationToken);

        /// <summary>
        /// The provider's sequence is copied into a list once the await completes, so the caller
        /// gets a fixed collection that can be enumerated more than once.
        /// </summary>
        public async Task<IReadOnlyCollection<Mri>> CheckReferenceVisibility(Mri path, IReadOnlyCollection<Mri> referenced, CancellationToken cancellationToken) =>
            (await m_provider.CheckReferenceVisibility(path, referenced, cancellationToken).ConfigureAwait(false)).ToList();

        public Task<string> GetId(Mri path) => m_provider.GetId(path);

        public Task<Mri> GetPath(string id) => m_provider.GetPath(id);

        public Task<IEnumerable<IFileItem>> GetAssets(AssetSearchQuery searchQuery) => m_provider.GetAssets(searchQuery);
    }
}
