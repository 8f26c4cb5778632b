using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common;
using ZallaRen.Common.Entities;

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

        /// <summary>
        /// The analyses text ("AnalysesDescription" of the series' meta) of each channel by its id,
        /// and of each list by its list id where all its channels have the same text.
        /// </summary>
        public static IReadOnlyDictionary<string, string> FindAnalysisTexts(IEnumerable<IInternalChannelSettings> channelSettings)
        {
            var texts = new Dictionary<string, string>();
            var listTexts = new Dictionary<string, string?>();
            foreach (var settings in channelSettings)
            {
                if (settings.IsList)
                    continue;
                string? text = null;
                settings.MetaAttributes?.TryGetFirstValue("AnalysesDescription", out text);
                if (!string.IsNullOrEmpty(text))
                    texts[settings.Id] = text;
                if (settings.ListId != null)
                    listTexts[settings.ListId] = listTexts.TryGetValue(settings.ListId, out var listText) && listText != text ? null : text;
            }
            foreach (var (listId, text) in listTexts)
            {
                if (!string.IsNullOrEmpty(text))
                    texts[listId] = text;
            }
            return texts;
        }

        /// <summary>
        /// The description with the channel's (or list's) analyses text in brackets after it, as
        /// "Revenue [Quarterly]"; without a text the description as it is.
        /// </summary>
        public static string? AppendAnalysisText(IReadOnlyDictionary<string, string> analysisTexts, IInternalChannelSettings? settings, string? description)
        {
            var key = settings == null ? null : settings.IsList ? settings.ListId : settings.Id;
            if (key == null || !analysisTexts.TryGetValue(key, out var text))
                return description;
            return description + " [" + text + "]";
        }

        /// <summary>
        /// Whether an edit of this property on a channel of a list makes the channel custom, so that
        /// the list's settings no longer overwrite it: a stored setting of the channel's own
        /// analysis, not the list bookkeeping (custom, expanded) nor the ids that tie it to its input.
        /// </summary>
        public static bool ShouldSetCustom(object channel, string? propertyName)
        {
            if (propertyName == null || propertyName == nameof(IChannelItem.AnalysisChannelId) || propertyName == "Tag" || propertyName.EndsWith("ChannelId", StringComparison.Ordinal))
                return false;
            var property = channel.GetType().GetProperty(propertyName);
            return property?.DeclaringType is { } declaringType && declaringType != typeof(ListChannelBase)
                && typeof(ListChannelBase).IsAssignableFrom(declaringType)
                && property.GetCustomAttribute<ManuscriptPropertyAttribute>() != null;
        }

        /// <summary>
        /// Sets each property marked <see cref="MetaPropertyAttribute"/> from the first value of
        /// that meta attribute of the channel's series.
        /// </summary>
        public static void LoadPropertiesFromMeta(object channel, MetaAttributeCollection? metaAttributes)
        {
            if (metaAttributes == null)
                return;
            foreach (var property in channel.GetType().GetProperties())
            {
                if (property.GetCustomAttribute<MetaPropertyAttribute>() is { } meta && metaAttributes.TryGetFirstValue<object>(meta.Name, out var value))
                {
                    if (property.PropertyType.IsInstanceOfType(value))
                        SetValue(channel, property.Name, value);
                    else if (property.PropertyType == typeof(string))
                        SetValue(channel, property.Name, value.ToString());
                }
            }
        }

        private static void SetTitle(object channel, IInternalChannelSettings settings)
        {
            SetValue(channel, "Description", settings.Description);
            SetValue(channel, "HasInputError", settings.IsError);
            LoadPropertiesFromMeta(channel, settings.MetaAttributes);
        }

        private static void SetValue(object target, string propertyName, object? value)
        {
            var property = target.GetType().GetProperty(propertyName);
            if (property?.CanWrite == true && property.SetMethod?.IsPublic == true)
                property.SetValue(target, value);
        }

        /// <summary>
        /// The inputs of an analysis that a chart element can be given: each input series, or, for
        /// series that are members of a list, the list once in their place.
        /// </summary>
        public static List<object> PrepareInputs(ReadOnlyCalculationResult result, IReadOnlyDictionary<string, ReadOnlyListChannelCalculationResult> lists)
        {
            var inputs = new List<object>();
            var channels = (result.TimeSeries?.ChannelCalculationResults ?? Enumerable.Empty<ReadOnlyChannelCalculationResult>())
                .Concat(result.OrdinalSeries?.ChannelCalculationResults ?? Enumerable.Empty<ReadOnlyChannelCalculationResult>());
            foreach (var channel in channels)
            {
                if (channel.ListId != null && lists.TryGetValue(channel.ListId, out var list))
                {
                    if (!inputs.Contains(list))
                        inputs.Add(list);
                }
                else
                {
                    inputs.Add(channel);
                }
            }
            return inputs;
        }
    }
}
