/*
 * Exposes a stored file's descriptive data (comment, thumbnail, name lists, timestamps, authors),
 * all read-only except one settable warning flag.
 */
using System;
using System.Collections.Generic;

namespace ZallaRen.FileStorage
{
    public interface IFileMetadata
    {
        string Comment { get; }
        byte[] Thumbnail { get; }
        IReadOnlyList<string> Keywords { get; }
        IReadOnlyList<string> SeriesNames { get; }
        IReadOnlyList<string> SeriesPrimaryNames { get; }
        IReadOnlyList<string> RegionNames { get; }
        IReadOnlyList<string> CompanyNames { get; }
        /// <summary>
        /// Non-nullable, unlike the nullable timestamps in INewFileMetadata, so each implementation
        /// must return a value here.
        /// </summary>
        DateTimeOffset Created { get; }
        DateTimeOffset LastModified { get; }
        string LastSavedBy { get; }
        string CreatedBy { get; }
        bool DiscontinuedSeriesWarningIsActive { get; set; }
        MacroFileMeta MacroFileMeta { get; }
        ListFileMeta ListFileMeta { get; }
    }
}
