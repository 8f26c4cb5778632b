/*
 * Keeps an ordered, observable list of StyleProperties channels in step with a property store.
 * ApplyTo pairs source and target channels through ManuscriptUtilities.ForEachIndex. The
 * registered variable resolver processes every stored channel. LoadRecordFromStoreGenerated
 * matches stored channels to existing ones by id, loads into the matches, creates missing channels
 * through the record factory, removes leftovers, and then sorts the list. The factory's ShouldAdd
 * and ShouldDelete hooks can veto additions and removals.
 */
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using System;
using System.Collections.Generic;

namespace ZallaRen.AnalyticsProperties.Analyses.Binder
{
    public class StyleSheetProperties : PropertyChangedBase, IGeneratedApplyProperties<StyleSheetProperties>, IGeneratedApplyProperties, IGeneratedLoadRecord
    {
        #region IGeneratedApplyProperties Members

        /// <summary>
        /// The cast throws InvalidCastException for a target of another type; a null target passes
        /// through the cast and reaches ApplyTo's null check.
        /// </summary>
        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
            => ApplyTo((StyleSheetProperties)target, recordFactory, filter);

        #endregion

        public virtual void ApplyTo(StyleSheetProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // A null channel list on either side throws instead of being skipped.
            if (filter == null || filter(this, "Channels"))
            {
                var sourceChannel = Channels;
                var targetChannel = target.Channels;
                if (sourceChannel == null)
                {
                    throw new ArgumentException("Channel source list 'Channels' must not be null.");
                }
                if (targetChannel == null)
                {
                    throw new ArgumentException("Channel target list 'Channels' must not be null.");
                }
                ManuscriptUtilities.ForEachIndex(sourceChannel, targetChannel, recordFactory, filter);
            }
        }

        [ManuscriptChannelsProperty]
        public ObservableItemCollection<StyleProperties> Channels { get; } = new ObservableItemCollection<StyleProperties>(false);

        static StyleSheetProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<StyleSheetProperties>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Each stored channel is resolved against the StyleProperties member definitions and then
        /// stored back into the parent store.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            foreach (AnalysisChannelProperties __channel in __store.Channels)
            {
                __channel.ApplyVariables(typeof(StyleProperties), __variables, __converter);
                __store.StoreChannelProperties(__channel);
            }
        }

        #region IGeneratedLoadRecord Members

        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
            => LoadRecordFromStoreGenerated(__store, __converter, __factory);

        #endregion

        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            if (Channels is ObservableItemCollection<StyleProperties> channelList)
            {
                // index existing channels by id
                var recordChannels = new Dictionary<string, StyleProperties>();
                foreach (var __channel in channelList)
                {
                    // Channels with a null id are never indexed, so they are neither reloaded nor
                    // removed. With duplicate ids, the last channel wins and the earlier one is
                    // left alone.
                    if (__channel.AnalysisChannelId is string channelId)
                    {
                        recordChannels[channelId] = __channel;
                    }
                }

                foreach (AnalysisChannelProperties __channel in __store.Channels)
                {
                    var id = __channel.Id;
                    if (recordChannels.TryGetValue(id, out var channel))
                    {
                        __channel.LoadRecord(channel, __converter, __factory);
                        // Removing each match means that only channels absent from the store reach
                        // the deletion pass. A store id that appears twice creates a new channel
                        // on its second occurrence.
                        recordChannels.Remove(id);
                    }
                    else 
                    {
                        // When the factory returns null, that stored channel is dropped; the id is
                        // assigned only after LoadRecord has run.
                        var newChannel = (StyleProperties)__factory.Create(typeof(StyleProperties), id, __channel);
                        if (newChannel != null)
                        {
                            __channel.LoadRecord(newChannel, __converter, __factory);
                            newChannel.AnalysisChannelId = id;
                            // A rejected channel has still been created and loaded, but it is not
                            // added to the list.
                            if (__factory.ShouldAdd == null || __factory.ShouldAdd(id, newChannel))
                            {
                                channelList.Add(newChannel);
                            }
                        }
                    }
                }
                // remove remaining channels
                foreach (var channel in recordChannels.Values)
                {
                    // With no ShouldDelete hook, every unmatched channel is removed.
                    if (__factory.ShouldDelete == null || __factory.ShouldDelete(channel))
                    {
                        channelList.Remove(channel);
                    }
                }

                // sort channel list
                OrderedChannelSorter.Sort(channelList as System.Collections.ObjectModel.ObservableCollection<StyleProperties>);
            }
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }

    }
}
