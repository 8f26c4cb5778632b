using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common;
using ZallaRen.Communication;

namespace ZallaRen.FileStorage
{
    [Flags]
    public enum FieldsToSearch
    {
        /// <summary>
        /// ~0 sets every bit, so All covers every named field and any flag value added later.
        /// </summary>
        All = ~0,
        /// <summary>
        /// Each value is a distinct power of two, so fields can be combined with bitwise OR. A new
        /// field needs the next unused bit.
        /// </summary>
        FileName = 1,
        Title = 2,
        Keywords = 4,
        Comment = 8,
        Regions = 16,
        Companies = 32,
        SeriesNames = 64,
        SeriesPrimaryNames = 128,
        AdditionalTextForSearching = 256
    }

    /// <summary>
    /// Extends IItem with timestamps, metadata, content access, version history and referrers. The
    /// DownloadData returned by either Read overload keeps the content open, so callers must
    /// dispose it when they are done reading.
    /// </summary>
    public interface IFileItem : IItem
    {
        DateTimeOffset Created { get; }

        DateTimeOffset LastModified { get; }

        string Title { get; }

        bool IsPublished { get; }

        bool AlwaysOpenAsNew { get; }

        bool IsUnreachable { get; }

        Task Write(byte[] content, int length, FileMetadata metadata, CancellationToken cancellationToken);

        /// <summary>
        ///     Opens a stream to read the file content.
        /// </summary>
        /// <remarks>
        ///     This method may download the file first and cache it locally, no matter what the caching preference is.<para/>
        ///     For files of unknown types, this is the only method you may use.
        /// </remarks>
        /// <param name="cachePreference">Setting that determines from where the file may be retrieved (local cache versus remote location)</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>A task that yields a stream to read the file content from. The stream is open until the returned DownloadData is disposed.</returns>
        Task<DownloadData<System.IO.Stream>> Read(CachePreference cachePreference, CancellationToken cancellationToken);

        /// <summary>
        ///     Opens a stream to read the file content.
        /// </summary>
        /// <remarks>
        ///     This method may download the file first and cache it locally, no matter what the caching preference is.
        /// </remarks>
        /// <param name="cachePreference">Setting that determines from where the file may be retrieved (local cache versus remote location)</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>A task that yields a stream to read the file content from. The stream is open until the returned DownloadData is disposed.</returns>
        Task<DownloadData<T>> Read<T>(CachePreference cachePreference, CancellationToken cancellationToken)
            where T: class, IXmlLoadSave;

        FileMetadata Metadata { get; }

        /// <summary>
        /// Tells callers whether this file can have historical versions, which
        /// GetHistoricalVersions returns.
        /// </summary>
        bool CanHaveHistoricalVersion { get; }

        Mri FilePath { get; }

        Task<IReadOnlyList<IFileItem>> GetHistoricalVersions(CancellationToken cancellationToken);

        Task<IReadOnlyList<ReferringFileItem>> GetReferrers(CancellationToken cancellationToken);
    }
}
