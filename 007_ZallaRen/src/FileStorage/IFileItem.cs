/*
 * Represents a stored file with timestamps, title, publish state and metadata. It can be written,
 * read either as a raw stream or as an IXmlLoadSave type, and asked for older versions and
 * referring files.
 */
using ZallaRen.Communication;
using ZallaRen.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace ZallaRen.FileStorage
{
    public interface IFileItem : IItem
    {
        DateTimeOffset Created { get; }
        DateTimeOffset LastModified { get; }
        string Title { get; }
        bool IsPublished { get; }
        /// <summary>
        /// If true, this file will always open as a new document/worksheet, rather than as one already associated with the file path.
        /// </summary>
        bool AlwaysOpenAsNew { get; }
        bool IsUnreachable { get; }
        /// <summary>
        /// Length is passed apart from content, so the byte count need not match the array size.
        /// </summary>
        Task Write(byte[] content, int length, FileMetadata metadata, CancellationToken cancellationToken);
        Task<DownloadData<Stream>> Read(CachePreference cachePreference, CancellationToken cancellationToken);
        /// <summary>
        /// Generic form of Read, limited to reference types that implement IXmlLoadSave, returned
        /// in place of a raw Stream.
        /// </summary>
        Task<DownloadData<T>> Read<T>(CachePreference cachePreference, CancellationToken cancellationToken) where T : class, IXmlLoadSave;
        FileMetadata Metadata { get; }
        bool CanHaveHistoricalVersion { get; }
        Mri FilePath { get; }

        Task<IReadOnlyList<IFileItem>> GetHistoricalVersions(CancellationToken cancellationToken);
        Task<IReadOnlyList<ReferringFileItem>> GetReferrers(CancellationToken cancellationToken);
    }
}
