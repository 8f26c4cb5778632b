/*
 * Declares the asynchronous storage operations addressed by Mri paths: reading and writing files
 * and metadata, copying, moving, recycling and deleting, formatting and resolving paths, listing
 * directories and files, searching, and checking existence and reference visibility. Most
 * operations return tasks, and many take a CachePreference and a CancellationToken so that callers
 * choose how caching is used and can cancel.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common;
using ZallaRen.Common.Dtos;
using ZallaRen.Communication;

namespace ZallaRen.FileStorage
{
	public partial interface IStorageRepository
	{
		Task<IFileItem> ReadFileItem(Mri path, CancellationToken cancellationToken);
		Task<IFileItem> ReadFileItem(Mri path, CachePreference cachePreference, CancellationToken cancellationToken);

		Task<DownloadData<Stream>> ReadFile(Mri path, CachePreference cachePreference, CancellationToken cancellationToken);
		/// <summary>
		/// Generic overload: T must be a reference type implementing IXmlLoadSave, so the download
		/// carries a typed object instead of a Stream.
		/// </summary>
		Task<DownloadData<T>> ReadFile<T>(Mri path, CachePreference cachePreference, CancellationToken cancellationToken) where T : class, IXmlLoadSave;
		/// <summary>
		/// Both WriteFile overloads give createDirectories and cancellationToken defaults, so
		/// callers may omit them.
		/// </summary>
		Task WriteFile(Mri path, byte[] content, int length, FileMetadata metadata, bool createDirectories = false, CancellationToken cancellationToken = default);
		Task WriteFile(Mri path, object[] content, FileMetadata metadata, bool createDirectories = false, CancellationToken cancellationToken = default);

		/// <summary>
		/// This method is not async itself: it yields one task per path, so each metadata result
		/// can be awaited on its own.
		/// </summary>
		IEnumerable<Task<FileMetadata>> LoadMetadata(IEnumerable<Mri> paths, CachePreference cachePreference);

		Task Copy(Mri source, Mri target, bool isDirectory, CachePreference cachePreference, UpdateFileMeta updateFileMeta, CancellationToken token);

		Task Move(Mri source, Mri target, bool isDirectory, bool abortOnReferenced, CachePreference cachePreference, CancellationToken token);

		/// <summary>
		/// Returns an Mri, unlike Delete, while CanMoveToRecycleBin answers synchronously.
		/// </summary>
		Task<Mri> MoveToRecycleBin(Mri source, CancellationToken token);

		bool CanMoveToRecycleBin(Mri source);

		Task Delete(Mri path, CancellationToken token);

		Task<string> FormatPath(Mri path);

		Task<IReadOnlyCollection<string>> FormatPaths(IEnumerable<Mri> paths);

		Task<string[]> GetFormattedSegments(Mri path);

		/// <summary>
		/// Try pattern: the bool result tells whether localPath was resolved.
		/// </summary>
		bool TryResolveLocalPath(Mri path, out Mri localPath);

		Task<Mri> ResolveAbsoluteRemotePath(string relativePath);

		Task<IEnumerable<IDirectoryItem>> ListDirectories(StorageGroup group, CachePreference cachePreference);

		Task<IEnumerable<IDirectoryItem>> ListDirectories(StorageGroup group, bool onlyQuanovelServer, CachePreference cachePreference);

		Task<IEnumerable<IDirectoryItem>> ListDirectories(Mri path, CachePreference cachePreference);

		Task<IEnumerable<IItem>> ListItems(Mri path);

		Task<IEnumerable<IFileItem>> ListFiles(Mri path, bool skipThumbnails, CachePreference cachePreference, CancellationToken cancellationToken);

		Task<IEnumerable<IFileItem>> Search(Mri path, string query, IReadOnlyCollection<string> fileExtensions, FieldsToSearch fieldsToSearch, bool skipThumbnails, bool skipDetails, CancellationToken token);

		/// <summary>
		/// Takes AssetFilters instead of a text query and has no skipDetails flag, unlike Search.
		/// </summary>
		Task<IEnumerable<IFileItem>> AssetSearch(Mri path, AssetFilters query, IReadOnlyCollection<string> fileExtensions, FieldsToSearch fieldsToSearch, bool skipThumbnails, CancellationToken token);

		Task<bool> Exists(Mri path, CancellationToken cancellationToken);

		Task<IReadOnlyCollection<Mri>> CheckReferenceVisibility(Mri path, IReadOnlyCollection<Mri> referenced, CancellationToken cancellationToken);
	}
}
