/*
 * Supplies fixed metadata for a new search-filter file. The entity type serves as both the comment
 * and the single keyword, and the title is passed through. A list-file entry is set only when a
 * virtual path is given; otherwise `ListFileMeta` stays null. Dates, thumbnail, series, region,
 * company and macro fields are always null.
 */
using System;
using System.Collections.Generic;
using ZallaRen.FileStorage;
using ZallaRen.Common;

namespace ZallaRen.EntityList
{
    public sealed class SearchFilterFileMetadata : INewFileMetadata
    {
        public SearchFilterFileMetadata(string entityType, string title, Mri? virtualPath)
        {
            Title = title;
            Keywords = new[] { entityType };
            Comment = entityType;
            if (virtualPath != null)
            {
                ListFileMeta = new ListFileMeta(virtualPath);
            }
        }

        public string Comment { get; }
        public string Title { get; }
        public DateTimeOffset? Created => null;
        public DateTimeOffset? LastModified => null;
        public byte[]? Thumbnail => null;
        public IEnumerable<string>? Keywords { get; }
        public IEnumerable<string>? SeriesNames => null;
        public IEnumerable<string>? SeriesPrimaryNames => null;
        public IEnumerable<string>? RegionNames => null;
        public IEnumerable<string>? CompanyNames => null;
        /// <summary>
        /// The only member a caller can change after construction.
        /// </summary>
        public bool DiscontinuedSeriesWarningIsActive { get; set; }
        public MacroFileMeta? MacroFileMeta => null;
        public ListFileMeta? ListFileMeta { get; }
    }
}
