using System;
using System.Collections.Generic;

namespace ZallaRen.FileStorage
{
    /// <summary>
    /// The metadata stored with a file: what the user sees (title, comment, keywords, thumbnail),
    /// when and by whom it was saved, and the part that belongs to its kind of file (macro, list,
    /// template or published asset). MinFileTime and MaxFileTime bound the times of the file's
    /// versions; a file not yet stored has DateTimeOffset.MinValue for both.
    /// </summary>
    public sealed record FileMetadata(DateTimeOffset? MinFileTime = null, DateTimeOffset? MaxFileTime = null, IReadOnlyList<string> Keywords = null)
    {
        public string Title { get; init; }

        public string Comment { get; init; }

        public byte[] Thumbnail { get; init; }

        public DateTimeOffset? Created { get; init; }

        public DateTimeOffset? LastModified { get; init; }

        public string CreatedBy { get; init; }

        public string LastSavedBy { get; init; }

        public MacroFileMeta MacroFileMeta { get; init; }

        public ListFileMeta ListFileMeta { get; init; }

        public TemplateFileMeta TemplateFileMeta { get; init; }
    }
}
