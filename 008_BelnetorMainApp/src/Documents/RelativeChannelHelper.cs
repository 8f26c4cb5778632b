/*
 * Builds the list of relative channels each channel may choose from, and keeps each channel's
 * current choice when the list is rebuilt. Channels are first split by whether their Frequency is
 * "ordinal", so a channel only sees candidates from its own group. Each group is turned into one
 * ordered list of labelled candidates. Every channel then gets a filtered view of that list
 * through SetSource.
 */
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Analytics.Analyses;
using ZallaRen.WpfClient.ViewModels;
using System.Collections.Generic;
using System.Linq;
using ZallaRen.Common.Extensions;
using ZallaRen.AnalyticsProperties.Analyses.RollingRegression;

namespace Belnetor.MainApp.Documents;

public static class RelativeChannelHelper
{
    public static void SetRelativeChannels<T>(ReadOnlyListCalculationResult lists, IEnumerable<T> channels, bool excludeSelf = false) where T : class, IListChannel, IStandardChannelView, IChannelWithRelativeChannels<T>
    {
        foreach (var channel in channels
                     .GroupBy(c => c.Frequency == "ordinal"))
        {
            // Candidates are ordered by AnalysisChannelId, then grouped by list: channels in the
            // same list share a group key, and a channel with no ListId gets its own key through
            // its id. GroupBy keeps first-appearance order, so whole lists stay together in that
            // id order.
            var relativeChannelValues = channel
                .OrderBy(c => c.AnalysisChannelId)
                .GroupBy(c => (c.ListId, c.ListId == null ? c.AnalysisChannelId : null))
                .SelectMany(g =>
                {
                    // Item2 is null when the channel has a ListId, so the group holds one list's
                    // channels and is reordered.
                    if (g.Key.Item2 == null)
                    {
                        // showing list
                        return SortList(g.Key.ListId!, g);
                    }

                    return g;
                })
                .Select(c => Create(lists, c))
                .ToList();

            foreach (var chan in channel)
            {
                SetSource(chan,
                    relativeChannelValues
                        .Where(d => !d.Value.IsList || (chan.IsList && CanMergeLists(lists, d.Value, chan)))
                        .Where(c => !excludeSelf || c.Value != chan)
                );
            }
        }

        return;

        IEnumerable<T> SortList(string listId, IEnumerable<T> items)
        {
            var list = lists.ListFromListId(listId);
            // The list channel itself gets key -1 so it sorts first. Its members follow in the
            // order of the list's ChannelIds.
            return items.OrderBy(l => l.IsList ? -1 : list.ChannelIds.IndexOf(l.AnalysisChannelId));
        }
    }

    private static ImmutableValueDescription<T> Create<T>(ReadOnlyListCalculationResult lists, T channel) where T : IListChannel, IStandardChannelView, IChannelWithRelativeChannels<T>
    {
        var description = channel.Description.FirstLine();
        // Only list members get the list name appended: a description "Speed" in list "Run A"
        // becomes "Speed (Run A)"; the list channel itself keeps its plain first line.
        if (!channel.IsList && channel.ListId != null)
        {
            var list = lists.ListFromListId(channel.ListId);

            description = $"{description} ({list.Description.FirstLine()})";
        }

        return new ImmutableValueDescription<T>(channel, description);
    }

    private static bool CanMergeLists<T>(ReadOnlyListCalculationResult lists, T a, T b) where T : IListChannel
    {
        // Equal ListIds, including both null, short-circuit to true without any list lookup.
        if (a.ListId == b.ListId)
        {
            return true;
        }

        var la = lists.ListFromListId(a.ListId);
        var lb = lists.ListFromListId(b.ListId);

        return AnalysisHelper.CanMergeLists(la, lb);
    }

    internal static void SetSource<T>(T channel, IEnumerable<ImmutableValueDescription<T>> relativeChannels) where T : class, IListChannel, IStandardChannelView, IChannelWithRelativeChannels<T>
    {
        // The selected id is read before RelativeChannels is replaced, so the choice can be found
        // again in the new list.
        var selectedId = channel.SelectedRelativeChannelId;
        channel.RelativeChannels = channel.Setup(relativeChannels).ToList();
        // The previous choice is matched by AnalysisChannelId, not by reference. Otherwise the
        // first entry with a null Value is chosen, and the selection becomes null if there is
        // none.
        channel.SelectedRelativeChannel =
            channel.RelativeChannels.FirstOrDefault(v => v.Value?.AnalysisChannelId == selectedId) ??
            channel.RelativeChannels.FirstOrDefault(v => v.Value == null);
    }
}
