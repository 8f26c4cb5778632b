/*
 * Keeps a list of channel items of type T and keeps it in step with the channel properties held in
 * a manuscript store. ApplyTo copies the channels to another instance, subject to an optional
 * filter. Loading from the store matches channels by id: existing items are updated, missing ones
 * are created through the record factory, and any left unmatched may be removed. The static
 * constructor registers an applier that pushes document variables into every stored channel and
 * writes each channel back to the store.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using System.Collections.Generic;
using ZallaRen.AnalyticsProperties.Analyses;

namespace ZallaRen.AnalyticsProperties
{
    public class ChannelsPropertiesBase<T> : PropertyChangedBase, IGeneratedApplyProperties<ChannelsPropertiesBase<T>>, IGeneratedApplyProperties, IGeneratedLoadRecord
         where T : IChannelItem
    {
        /// <summary>
        /// A static constructor runs once for each closed type, so every
        /// ChannelsPropertiesBase&lt;T&gt; registers its own applier when that type is first used.
        /// </summary>
        static ChannelsPropertiesBase()
        {
            // Needed to refresh calculated values
            ManuscriptUtilities.RegisterApplyVariables<ChannelsPropertiesBase<T>>(ApplyVariablesGenerated);
        }

        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            // Throws InvalidCastException if the target is not a ChannelsPropertiesBase<T> with
            // the same T.
            this.ApplyTo((ChannelsPropertiesBase<T>)target, recordFactory, filter);
        }

        /// <summary>
        /// Apply the observable collection to the target.
        /// </summary>
        public virtual void ApplyTo(ChannelsPropertiesBase<T> target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target is null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // A null filter copies the channels. Otherwise the filter is asked with this instance
            // and the name "Channels".
            if (filter == null || filter(this, "Channels"))
            {
                var sourceChannels = this.Channels;
                var targetChannels = target.Channels;

                if (sourceChannels == null)
                {
                    throw new ArgumentException("Channel source list 'Channels' must not be null.");
                }

                if (targetChannels == null)
                {
                    throw new ArgumentException("Channel target list 'Channels' must not be null.");
                }

                ManuscriptUtilities.ForEach<T>(sourceChannels, targetChannels, recordFactory, filter);
            }
        }
        
        /// <summary>
        /// This attribute indicates which property is used to store the list of all declared channels
        /// in the manuscript store.
        /// </summary>
        [ManuscriptChannelsProperty]
        public ObservableCollection<T> Channels { get; } = new ObservableCollection<T>();

        /// <summary>
        /// Apply the document variables to all channel properties in the store.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            var channels = __store.Channels;
            foreach (var analysisChannel in channels)
            {
                // Variables are applied as for type T, and then the changed channel is stored
                // again, because writing to the channel object alone does not update the store.
                analysisChannel.ApplyVariables(typeof(T), __variables, __converter);

                // Need to update the store to get the channel changes to take effect.
                __store.StoreChannelProperties(analysisChannel);
            }
        }

        /// <summary>
        /// Called when restoring the state from the backing store to update the
        /// properties.
        /// </summary>
        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }

        /// <summary>
        /// Used by descendants to override.
        /// </summary>
        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            // This holds whenever Channels is not null, and it binds the collection to a local
            // variable.
            if (this.Channels is ObservableCollection<T> targetChannels)
            {
                // Index the existing channels by id.
                var existingChannelsById = new Dictionary<string, T>();
                foreach (var targetChannelItem in targetChannels)
                {
                    // Items without an id are never indexed, so they are neither updated nor
                    // removed. For duplicate ids the last item wins, and an earlier duplicate
                    // stays untouched.
                    if (targetChannelItem.AnalysisChannelId is { } id)
                    {
                        existingChannelsById[id] = targetChannelItem;
                    }
                }

                // Update existing channels and create the missing ones.
                foreach (var analysisChannel in __store.Channels)
                {
                    // Example: the list holds A and B, and the store holds B and C. B is updated,
                    // C is created, and A is left over as a candidate for deletion.
                    if (existingChannelsById.TryGetValue(analysisChannel.Id, out var found))
                    {
                        analysisChannel.LoadRecord(found, __converter, __factory);
                        // Removing the match leaves only list items that have no channel in the
                        // store.
                        existingChannelsById.Remove(analysisChannel.Id);
                    }
                    else
                    {
                        // The factory may return null, and then no item is created for that
                        // channel.
                        var created = (T)__factory.Create(typeof(T), analysisChannel.Id, analysisChannel);
                        if (created != null)
                        {
                            analysisChannel.LoadRecord(created, __converter, __factory);
                            // The id is set after LoadRecord, so the new item always carries the
                            // store channel's id.
                            created.AnalysisChannelId = analysisChannel.Id;
                            // A null ShouldAdd adds every created item.
                            if (__factory.ShouldAdd == null || __factory.ShouldAdd(analysisChannel.Id, created))
                            {
                                targetChannels.Add(created);
                            }
                        }
                    }
                }

                // Every remaining entry matched no store channel, and it is removed unless
                // ShouldDelete returns false.
                foreach (var deletedChannel in existingChannelsById.Values)
                {
                    if (__factory.ShouldDelete == null || __factory.ShouldDelete(deletedChannel))
                    {
                        targetChannels.Remove(deletedChannel);
                    }
                }
            }

            // Support for reloading properties
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
