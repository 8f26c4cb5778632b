using System;
using System.Collections.ObjectModel;
using ZallaRen.Common;

namespace ZallaRen.Analytics.PublishedAssetDtoService;

/// <summary>Metadata for a specific chart visualization in an asset.</summary>
public class ChartResource
{
    /// <summary>
    /// Null tags and series names become empty collections, so Tags and UsedSeriesNames are never
    /// null; Interactivity and DocumentLink stay nullable.
    /// </summary>
    public ChartResource(string id, string title, string? comment, string? originalComment, Collection<string>? tags, string[]? usedSeriesNames, AssetInteractivity? interactivity, Mri? documentLink)
    {
        Id = id;
        Title = title;
        Comment = comment;
        OriginalComment = originalComment;
        UsedSeriesNames = usedSeriesNames ?? Array.Empty<string>();
        Tags = tags ?? new Collection<string>();
        Interactivity = interactivity;
        DocumentLink = documentLink;
    }

    public string Id { get; set; }

    public string Title { get; set; }

    public string? Comment { get; set; }

    /// <summary>
    /// Fixed at construction while Comment stays settable, so the two can differ after the comment
    /// is edited.
    /// </summary>
    public string? OriginalComment { get; }

    /// <summary>
    /// Series used in the document. If this collection is null, then either the document is broken in some way, or it was created
    /// in old version.
    /// Updated whenever presentation is rendered, so should be mostly in sync with the document.
    /// </summary>
    public string[] UsedSeriesNames { get; }

    /// <inheritdoc/>
    public Collection<string> Tags { get; }

    /// <inheritdoc/>
    public AssetInteractivity? Interactivity { get; }

    /// <inheritdoc/>
    public Mri? DocumentLink { get; }

    public string? Author { get; set; }

    /// <summary>
    /// Chart created date.
    /// </summary>
    public DateTimeOffset? Created { get; set; }
}
