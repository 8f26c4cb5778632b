/*
 * Describes file metadata with a Title, nullable timestamps and plain sequences instead of
 * read-only lists.
 */
using System;
using System.Collections.Generic;

namespace ZallaRen.FileStorage
{
    public interface INewFileMetadata
    {
        string Comment { get; }
        string Title { get; }
        /// <summary>
        /// Null means no timestamp was given, so callers must check HasValue before reading it.
        /// </summary>
        DateTimeOffset? Created { get; }
        DateTimeOffset? LastModified { get; }
        byte[] Thumbnail { get; }
        /// <summary>
        /// IEnumerable allows a lazy sequence, so enumerate once if it is used repeatedly.
        /// </summary>
        IEnumerable<string> Keywords { get; }
        IEnumerable<string> SeriesNames { get; }
        IEnumerable<string> SeriesPrimaryNames { get; }
        IEnumerable<string> RegionNames { get; }
        IEnumerable<string> CompanyNames { get; }
        bool DiscontinuedSeriesWarningIsActive { get; set; }
        MacroFileMeta MacroFileMeta { get; }
        ListFileMeta ListFileMeta { get; }
    }
}
