/*
 * Builds the key/description pairs shown for a set of channels, leaving out list channels and
 * naming each remaining channel by the first line of its description.
 */
using ZallaRen.AnalyticsProperties;
using System.Collections.Generic;
using System.Linq;
using ZallaRen.Utilities;
using ZallaRen.Analytics.Analyses;

namespace ZallaRen.WpfClient.ViewModels
{
    public static class ChannelValueDescriptionProvider
    {
        public static List<ValueDescription<string>> GetStringValueDescriptions<T>(
            IEnumerable<T> channels,
            ListCalculationResult lists) where T : IListChannel, IStandardChannelView
        {
            // currently doesn't display name of lists. display regular series instead and add the list name
            return channels.Where(c => !c.IsList).Select(channel =>
                        {
                            var channelDescription = channel.Description.FirstLine();
                            // A non-list channel that belongs to a list gets that list's first
                            // description line appended in brackets, e.g. "Sales (Europe)".
                            if (!channel.IsList && channel.ListId != null)
                            {
                                var list = lists.ListFromListId(channel.ListId);
                                channelDescription += $" ({list.Description.FirstLine()})";
                            }
                            // The analysis channel id becomes the value key; the third argument is
                            // left null.
                            return new ValueDescription<string>(((IStandardChannelView)channel).AnalysisChannelId, channelDescription, null);
                        }
                    ).ToList();
        }

    }
}
