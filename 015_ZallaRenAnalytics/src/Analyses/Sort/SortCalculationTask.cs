/*
 * Holds one channel's sort job, including the channel it is sorted by when sorting relatively.
 * Setup maps list references in the settings, then resolves SortChannelId to that channel's result
 * before base setup runs. SortAnalysis later reads RelativeSortChannel and calls
 * GetRelativeChannelProperties only when RelativeSortChannel is set.
 */
namespace ZallaRen.Analytics.Analyses.Sort;

using ZallaRen.AnalyticsProperties.Analyses.Sort;
using ZallaRen.Common;
using ZallaRen.Communication.Entity;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;

public sealed class SortCalculationTask : ChannelCalculationTask<SortProperties, SortChannelProperties> {
    private readonly IDictionaryAttributeCollectionSource m_attributes;

    public SortCalculationTask(IDictionaryAttributeCollectionSource attributes) {
        m_attributes = attributes;
    }

    [MaybeNull]
    public ChannelCalculationResult RelativeSortChannel { get; private set; }

    /// <summary>
    /// Ascending and Descending get fixed labels. For None the text names the referenced channel,
    /// or is null when this channel is not a list but its sort id names a list, or when no
    /// description is found.
    /// </summary>
    public override string GetChannelAnalysisDescription(SortChannelProperties properties, ChannelCalculationResult result) {
        switch (properties.SortDirection) {
            case SortDirection.None: {
                if (!properties.IsList && InputResult.Lists.ListFromListId(ChannelProperties.SortChannelId) is { }) {
                    return null;
                }

                var sourceTitle = InputResult.FindRelativeChannelDescription(ChannelProperties.SortChannelId);
                if (sourceTitle is null) {
                    return null;
                }

                return $"sort by {sourceTitle}";
            }
            case SortDirection.Ascending:
                return $"sort asc.";
            case SortDirection.Descending:
                return $"sort desc.";

            default:
                throw new ArgumentOutOfRangeException(nameof(properties), properties.SortDirection, "Unknown value for sort direction");
        }
    }

    public override async ValueTask<IEnumerable<CalculationTaskInformation>> Setup(ChannelCalculationResult channel, CancellationToken cancellationToken) {
        // Mapping runs first so that the lookup below uses the mapped SortChannelId.
        await AnalysisHelper.MapLists(ChannelProperties, channel, InputResult.Lists, c => c.SortChannelId, (c, value) => c.SortChannelId = value, m_attributes, cancellationToken).ConfigureAwait(false);

        var channelId = ChannelProperties.SortChannelId;
        if (!string.IsNullOrEmpty(channelId)) {
            RelativeSortChannel = InputResult.FindChannelCalculationResult(channelId);
        }

        return await base.Setup(channel, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Reads the referenced channel's stored settings into fresh properties; when that channel
    /// belongs to a list and the settings are not custom, the list's settings are loaded over them.
    /// RelativeSortChannel must be set before this is called.
    /// </summary>
    internal SortChannelProperties? GetRelativeChannelProperties(IConverter converter) {
        var relativeChannelID = ChannelProperties.SortChannelId;

        var originalSettings = Result.FindInternalChannelSettings(relativeChannelID);

        var resultProperties = new SortChannelProperties();

        originalSettings.AnalysisChannelProperties.LoadRecord(resultProperties, converter);
        if (RelativeSortChannel.ListId != null && !resultProperties.IsCustom) {
            var newSettings = Result.FindInternalChannelSettings(RelativeSortChannel.ListId);
            newSettings.AnalysisChannelProperties.LoadRecord(resultProperties, converter);
        }

        return resultProperties;
    }
}
