/*
 * Mutable metadata holder for a new data document; callers fill in the settable properties.
 * Creation and modification times, region names and company names are always null here.
 */
using System;
using System.Collections.Generic;

namespace ZallaRen.FileStorage
{
    public sealed class DataDocumentMetadata : INewFileMetadata
    {
        public string? Comment { get; set; } = null;
        public string? Title { get; set; } = null;
        public DateTimeOffset? Created => null;
        public DateTimeOffset? LastModified => null;
        public byte[]? Thumbnail { get; set; }
        public IEnumerable<string>? Keywords { get; set; }
        public IEnumerable<string>? SeriesNames { get; set; }
        public IEnumerable<string>? SeriesPrimaryNames { get; set; }
        public IEnumerable<string>? RegionNames => null;
        public IEnumerable<string>? CompanyNames => null;
        public bool DiscontinuedSeriesWarningIsActive { get; set; }
        public MacroFileMeta? MacroFileMeta { get; set; }

        public ListFileMeta? ListFileMeta { get; set; }
    }
}
