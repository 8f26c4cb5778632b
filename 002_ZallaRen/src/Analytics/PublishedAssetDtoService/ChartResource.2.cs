/*
 * Holds one chart on a page: identity, text, tags, series names, interactivity flags and a
 * document link, plus optional author and creation time.
 */
using ZallaRen.Common;
using System;
using System.Collections.ObjectModel;

namespace ZallaRen.Analytics.PublishedAssetDtoService;

public class ChartResource(
    string id,
    string title,
    string comment,
    string originalComment,
    Collection<string> tags,
    string[] usedSeriesNames,
    AssetInteractivity interactivity,
    Mri documentLink)
{
    public string Id { get; set; } = id;
    public string Title { get; set; } = title;
    public string Comment { get; set; } = comment;
    public string OriginalComment { get; } = originalComment;
    /// <summary>
    /// Null arrays and tag collections become empty here, so readers can enumerate them without
    /// null checks.
    /// </summary>
    public string[] UsedSeriesNames { get; } = usedSeriesNames ?? [];
    public Collection<string> Tags { get; } = tags ?? [];
    public AssetInteractivity Interactivity { get; } = interactivity;
    public Mri DocumentLink { get; } = documentLink;
    /// <summary>
    /// Author and Created are not constructor inputs and stay null until assigned.
    /// </summary>
    public string? Author { get; set; }
    public DateTimeOffset? Created { get; set; }
}
