using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common;

namespace ZallaRen.WpfClient.ViewModels
{
    /// <summary>
    /// Keeps the channel views of an analysis panel in step with the document's results: a
    /// prepared result rebuilds the channels from its channel properties, a finished result
    /// refreshes their titles, and list members are nested under their list row.
    /// </summary>
    public static class AnalysisViewHelper
    {
        public static void UpdateChannelsFromPreparedResult<TChannel>(this ReadOnlyCalculationResult? result, IList<TChannel> channels,
            PropertyChangedEventHandler? channelPropertyChanged, IConverter converter)
            where TChannel : class, IStandardChannelView, new()
        {
            UpdateChannelsFromPreparedResult(result, channels, channelPropertyChanged, converter, () => new TChannel(), null);
        }

        /// <summary>
        /// Rebuilds <paramref name="channels"/> in the order of the result's channels, keeping the
        /// view of a channel that was there before; a new view gets <paramref name="channelPropertyChanged"/>.
        /// </summary>
        public static void UpdateChannelsFromPreparedResult<TChannel>(this ReadOnlyCalculationResult? result, IList<TChannel> channels,
            PropertyChangedEventHandler? channelPropertyChanged, IConverter converter, Func<TChannel> createChannel, IRecordFactory? recordFactory)
            where TChannel : class, IStandardChannelView
        {
            if (result == null)
                return;
            var previous = channels.ToDictionary(c => c.AnalysisChannelId ?? string.Empty);
            channels.Clear();
            foreach (var settings in result.InternalChannelSettings)
            {
                if (!previous.TryGetValue(settings.Id, out var channel))
                {
                    channel = createChannel();
                    if (channelPropertyChanged != null)
                        channel.PropertyChanged += channelPropertyChanged;
                }
                SetValue(channel, nameof(IStandardChannelView.AnalysisChannelId), settings.Id);
                if (settings.AnalysisChannelProperties != null)
                {
                    if (recordFactory != null)
                        settings.AnalysisChannelProperties.LoadRecord(channel, converter, recordFactory);
                    else
                        settings.AnalysisChannelProperties.LoadRecord(channel, converter);
                }
                if (channel is IListChannel listChannel)
                {
                    listChannel.IsList = settings.IsList;
                    listChannel.ListId = settings.ListId;
                }
                SetTitle(channel, settings);
                channels.Add(channel);
            }
        }

        /// <summary>
        /// Refreshes the titles and error flags of the channels from a finished result.
        /// </summary>
        public static void UpdateTitlesAfterCalculate<TChannel>(ReadOnlyCalculationResult result, IEnumerable<TChannel> channels)
            where TChannel : class, IStandardChannelView
        {
            foreach (var channel in channels)
            {
                var settings = result.FindInternalChannelSettings(channel.AnalysisChannelId);
                if (settings != null)
                    SetTitle(channel, settings);
            }
        }

        /// <summary>
        /// Fills <paramref name="visibleChannels"/> with the channels, each list member under its
        /// list row instead (in the list's order where <paramref name="listInfo"/> knows the list).
        /// </summary>
        public static void NestedChannels<TChannel>(IEnumerable<TChannel> channels, IList<TChannel> visibleChannels, ReadOnlyListCalculationResult? listInfo)
            where TChannel : class, IStandardChannelView
        {
            var all = channels.ToList();
            visibleChannels.Clear();
            foreach (var channel in all)
            {
                if (channel is IListChannel { IsList: false, ListId: not null } listMember
                    && all.OfType<IListChannel>().Any(l => l.IsList && l.ListId == listMember.ListId))
                    continue;
                if (channel is IListChannel { IsList: true } listRow)
                {
                    var members = all.OfType<IListChannel>().Where(c => !c.IsList && c.ListId == listRow.ListId);
                    var order = listInfo?.ListFromListId(listRow.ListId)?.ChannelIds.ToList();
                    if (order != null)
                        members = members.OrderBy(c => order.IndexOf(c.AnalysisChannelId) is var i && i < 0 ? int.MaxValue : i);
                    listRow.ListChannels.Clear();
                    foreach (var member in members.ToList())
                        listRow.ListChannels.Add(member);
                }
                visibleChannels.Add(channel);
            }
        }

        private static void SetTitle(object channel, IInternalChannelSettings settings)
        {
            SetValue(channel, "Description", settings.Description);
            SetValue(channel, "HasInputError", settings.IsError);
        }

        private static void SetValue(object target, string propertyName, object? value)
        {
            var property = target.GetType().GetProperty(propertyName);
            if (property?.CanWrite == true && property.SetMethod?.IsPublic == true)
                property.SetValue(target, value);
        }
    }
}
