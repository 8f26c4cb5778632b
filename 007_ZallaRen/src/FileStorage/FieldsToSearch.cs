/*
 * Chooses which file fields a search looks in. Values combine bitwise; None selects nothing, and
 * All (-1) sets every bit.
 */
using System;

namespace ZallaRen.FileStorage
{
    [Flags]
    public enum FieldsToSearch
    {
        All = -1,
        None = 0,
        FileName = 1 << 0,
        Title = 1 << 1,
        Keywords = 1 << 2,
        Comment = 1 << 3,
        Regions = 1 << 4,
        Companies = 1 << 5,
        SeriesNames = 1 << 6,
        SeriesPrimaryNames = 1 << 7,
        AdditionalTextForSearching = 1 << 8
    }
}
