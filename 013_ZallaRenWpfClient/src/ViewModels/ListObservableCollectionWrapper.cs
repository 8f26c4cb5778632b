/*
 * Presents a flat row list for a channel grid, built from a source channel collection and a
 * callback that gives the current list layout. The constructor subscribes to the source collection
 * and to each channel's property changes. An add, remove or reset, or an expand or collapse of a
 * list row, calls Rebuild, which refills the inherited Items directly and then raises one Reset. A
 * list's members are placed after their list row only while that row is expanded, sorted by the
 * list's channel order.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using ZallaRen.AnalyticsProperties.Analyses;

namespace ZallaRen.WpfClient.ViewModels
{
    /// <summary>
    /// The rows of a channel grid over the channels of an analysis: every channel outside a list
    /// and every list row, and after an expanded list row the channels of that list (in the list's
    /// order). Follows the channels as they are added, removed or expanded; <see cref="TriggerReset"/>
    /// rebuilds the rows after the channels were changed in place.
    /// </summary>
    public sealed class ListObservableCollectionWrapper<T> : ObservableCollection<T>
        where T : class, IListChannel
    {
        private readonly ObservableCollection<T> m_channels;
        private readonly Func<ReadOnlyListCalculationResult?> m_listInfo;

        /// <summary>
        /// listInfo is called on every rebuild, so it must return the list layout current at that
        /// moment; null leaves members in channel order.
        /// </summary>
        public ListObservableCollectionWrapper(ObservableCollection<T> channels, Func<ReadOnlyListCalculationResult?> listInfo)
        {
            m_channels = channels;
            m_listInfo = listInfo;
            foreach (var channel in channels)
                channel.PropertyChanged += OnChannelPropertyChanged;
            channels.CollectionChanged += OnChannelsChanged;
            Rebuild();
        }

        public void TriggerReset()
        {
            Rebuild();
        }

        private void OnChannelsChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
                foreach (T channel in e.OldItems)
                    channel.PropertyChanged -= OnChannelPropertyChanged;
            if (e.NewItems != null)
                foreach (T channel in e.NewItems)
                    channel.PropertyChanged += OnChannelPropertyChanged;
            // On Reset, OldItems and NewItems are null, so every current channel is re-subscribed
            // here; removing the handler first keeps a channel that is already subscribed from
            // getting it twice.
            if (e.Action == NotifyCollectionChangedAction.Reset)
                foreach (var channel in m_channels)
                {
                    channel.PropertyChanged -= OnChannelPropertyChanged;
                    channel.PropertyChanged += OnChannelPropertyChanged;
                }
            Rebuild();
        }

        private void OnChannelPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // Only a list row's expansion matters; a null or empty property name means all
            // properties changed.
            if (sender is T { IsList: true } && e.PropertyName is nameof(IListChannel.IsExpanded) or null or "")
                Rebuild();
        }

        private void Rebuild()
        {
            var lists = m_listInfo();
            // Items is edited directly, so no per-item notifications are raised; the Reset at the
            // end tells bound views once.
            Items.Clear();
            foreach (var channel in m_channels)
            {
                // A member is skipped here when a list row for its ListId exists, because it
                // appears only under that row; a member whose list has no row is shown as a plain
                // row.
                if (channel is { IsList: false, ListId: { } listId } && m_channels.Any(c => c.IsList && c.ListId == listId))
                    continue;
                Items.Add(channel);
                // When two list rows share a ListId, only the first one added gets the members, so
                // none is listed twice.
                if (!channel.IsList || !channel.IsExpanded || Items.Count(c => c.IsList && c.ListId == channel.ListId) > 1)
                    continue;
                var members = m_channels.Where(c => !c.IsList && c.ListId == channel.ListId);
                var order = channel.ListId == null ? null : lists?.ListFromListId(channel.ListId)?.ChannelIds.ToList();
                if (order != null)
                    members = members.OrderBy(c => order.IndexOf(c.AnalysisChannelId) is var i && i < 0 ? int.MaxValue : i);
                foreach (var member in members.ToList())
                    Items.Add(member);
            }
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
