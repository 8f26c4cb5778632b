using ZallaRen.Common;
using ZallaRen.Common.Dtos;
using ZallaRen.Communication;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace ZallaRen.FileStorage
{
    /// <summary>
    /// Provider of virtual storage, that is hierarchies of directories that can optionally contain files.
    /// The traditional file system is one part of the virtual storage available but this interface allows us
    /// to achieve a common interface for other file systems, such as Azure blob storage.
    /// </summary>
    public interface IStorageProvider
    {
        /// <summary>
        /// Returns what type of storage provider this one is.
        /// </summary>
        ProviderKind Kind { get; }

        /// <summary>
        /// List all directories that live in the root part of the storage.
        /// </summary>
        Task<IEnumerable<IDirectoryItem>> ListDirectories(StorageGroup group, CachePreference cachePreference);

        /// <summary>
        /// List all directories in the given directory.
        /// </summary>
        Task<IEnumerable<IDirectoryItem>> ListDirectories(Mri path, CachePreference cachePreference);

        /// <summary>
        /// List all files in a given directory.
        /// Should the path point to a non-file, an empty result should be returned (unless of course the item lookup fails first).
        /// </summary>
        Task<IEnumerable<IFileItem>> ListFiles(Mri path, bool skipThumbnails, CachePreference cachePreference, CancellationToken token);

        /// <summary>
        /// Lists both files and directories under the specified path in one call. Avoids the overhead
        /// of multiple calls to the remote provider when both need to be fetched.
        /// </summary>
        Task<IEnumerable<IItem>> ListItems(Mri path, CachePreference cachePreference, CancellationToken token);

        /// <summary>
        /// Read a description of a file given its location in storage.
        /// </summary>
        Task<IFileItem> ReadFileItem(Mri path, CachePreference cachePreference, CancellationToken cancellationToken);

        /// <summary>
        /// Read content of file given its location in storage.
        /// </summary>
        Task<DownloadData<Stream>> ReadFile(Mri path, CachePreference cachePreference, CancellationToken cancellationToken);

        /// <summary>
        /// Read a typed content of file given its location in storage.
        /// </summary>
        Task<DownloadData<T>> ReadFile<T>(Mri path, CachePreference cachePreference, CancellationToken cancellationToken)
            where T : class, IXmlLoadSave;

        /// <summary>
        /// Only for external provider types; metadata for the specified MRIs.
        /// </summary>
        IEnumerable<Task<FileMetadata>> LoadMetadata(IReadOnlyCollection<Mri> paths, CachePreference cachePreference);

        /// <summary>
        /// Writes a file to storage.
        /// </summary>
        /// <param name="path">Location where to write the file.</param>
        /// <param name="content">IFileItem content to write. Position will start at 0 always. Only Length number of bytes should be written from the content.</param>
        /// <param name="length">Length that describes the content size.</param>
        /// <param name="createDirectories">True if missing directories should be created.</param>
        Task WriteFile(Mri path, byte[] content, int length, FileMetadata metadata, bool createDirectories, CancellationToken cancellationToken);

        /// <summary>
        /// Writes a file to storage.
        /// </summary>
        /// <param name="path">Location where to write the file.</param>
        /// <param name="content">IFileItem content to write.</param>
        /// <param name="createDirectories">True if missing directories should be created.</param>
        Task WriteFile(Mri path, object[] content, FileMetadata metadata, bool createDirectories, CancellationToken cancellationToken);

        /// <summary>
        /// Deletes a file or a directory on a specified path.
        /// </summary>
        Task Delete(Mri path, bool isDirectory, bool recursive, CancellationToken cancellationToken);

        /// <summary>
        /// Asynchronous, as the remote provider may need a lookup to build the display form.
        /// </summary>
        Task<string> FormatPath(Mri path);
        /// <summary>
        /// GetId and GetPath convert in opposite directions between Mri and provider id.
        /// </summary>
        Task<string> GetId(Mri path);
        Task<Mri> GetPath(string id);
        Task<IEnumerable<IFileItem>> GetAssets(AssetSearchQuery searchQuery);
        Task<string[]> FormatSegments(Mri path);
        /// <summary>
        /// Returns false when the path has no local equivalent; localPath is then not meaningful.
        /// </summary>
        bool TryResolveLocalPath(Mri path, out Mri localPath);
        /// <summary>
        /// Creates the directory at path.
        /// </summary>
        Task CreateDirectory(Mri path);

        /// <summary>
        /// Copies a file or directory to a specified location.
        /// </summary>
        /// <param name="source">Source path of either file or directory</param>
        /// <param name="target">
        /// Destination path of either file or directory:
        /// 1. Name of the target doesn't exist => move at location.
        /// 2. Name of the target exists => move and overwrite at location.
        /// 3. Source and target are in different directories and
        ///     a) moveMode is Move => move the file or directory.
        ///     b) moveMode is MoveToFolder and target exist and is a directory => move the file or directory into it.
        ///     c) moveMode is MoveToFolder and target exists and is not a directory => throws exception.
        ///     d) moveMode is MoveToFolder and target doesn't exist and ends with '\' character => create a directory at
        ///        the target location and move the file or directory into it.
        /// </param>
        /// <param name="isDirectory">True if the source is a directory.</param>
        /// <param name="token">Cancellation request.</param>
        Task Copy(Mri source, Mri target, bool isDirectory, CancellationToken token);

        /// <summary>
        /// Moves a file or directory to a specified location.
        /// </summary>
        /// <param name="source">Source path of either file or directory</param>
        /// <param name="target">
        /// Destination path of either file or directory:
        /// 1. Name of the target doesn't exist => move at location.
        /// 2. Name of the target exists => move and overwrite at location.
        /// 3. Source and target are in different directories and
        ///     a) moveMode is Move => move the file or directory.
        ///     b) moveMode is MoveToFolder and target exist and is a directory => move the file or directory into it.
        ///     c) moveMode is MoveToFolder and target exists and is not a directory => throws exception.
        ///     d) moveMode is MoveToFolder and target doesn't exist and ends with '\' character => create a directory at
        ///        the target location and move the file or directory into it.
        /// </param>
        /// <param name="isDirectory">True if the source is a directory.</param>
        /// <param name="failIfTargetExists">True to fail if the target exists.</param>
        /// <param name="abortOnReferenced">True to fail if the source document is not allowed to be moved because it
        /// is referenced by other documents. Defaults to false. Document-reference checking is not supported for
        /// all types of local files, so the flag will be ignored if the source is either not a local file or if the
        /// file type does not support reference checking.</param>
        /// <param name="token">Cancellation request.</param>
        Task Move(Mri source, Mri target, bool isDirectory, bool failIfTargetExists, bool abortOnReferenced, CancellationToken token);

        /// <summary>
        /// Moves a file or directory to a Recycle Bin directory.
        /// </summary>
        /// <param name="source">Source path of either file or directory</param>
        /// <param name="token">Cancellation request.</param>
        /// <returns></returns>
        Task<Mri> MoveToRecycleBin(Mri source, CancellationToken token);

        /// <summary>
        /// Call before MoveToRecycleBin to check the move is possible.
        /// </summary>
        bool CanMoveToRecycleBin(Mri source);
        /// <summary>
        /// True when the source path lies inside a recycle bin.
        /// </summary>
        bool IsInRecycleBin(Mri source);

        /// <summary>
        /// Needs a round trip for remote paths, hence async with cancellation.
        /// </summary>
        Task<bool> Exists(Mri path, CancellationToken cancellationToken);

        /// <summary>
        /// fileExtensions limits which files are matched; skipDetails and skipThumbnails lower the
        /// cost of each result.
        /// </summary>
        Task<IEnumerable<IFileItem>> Search(Mri path, string query, IReadOnlyCollection<string> fileExtensions, FieldsToSearch fieldsToSearch, bool skipThumbnails, bool skipDetails, CancellationToken token);

        /// <summary>
        /// Turns a relative path into a full Mri.
        /// </summary>
        Task<Mri> ResolvePath(string relativePath);

        /// <summary>
        /// onlyExternalReferences restricts the result to references from outside the path.
        /// </summary>
        Task<IReadOnlyList<ReferringFileItem>> ContainsReferencedDocuments(Mri path, bool onlyExternalReferences);

        /// <summary>
        /// Returns the subset of referenced paths the check yields for the document at path.
        /// </summary>
        Task<IEnumerable<Mri>> CheckReferenceVisibility(Mri path, IEnumerable<Mri> referenced, CancellationToken cancellationToken);
    }

    /// <summary>
    /// Where a storage provider keeps its files.
    /// </summary>
    public enum ProviderKind
    {
        /// <summary>
        /// A file in file system located locally.
        /// </summary>
        FileLocal,

        /// <summary>
        /// A file in the hosted file storage located locally.
        /// </summary>
        QuanovelLocal,

        /// <summary>
        /// For files that live somewhere remote other than the local file system.
        /// </summary>
        QuanovelRemote
    }

    /// <summary>
    /// Sharing scope of a directory, from widest to narrowest.
    /// </summary>
    public enum ShareLevel
    {
        Company,
        Department,
        Private,
        Custom,
    }
}
