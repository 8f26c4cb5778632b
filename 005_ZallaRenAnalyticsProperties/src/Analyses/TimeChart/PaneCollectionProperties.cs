/*
 * Copies pane channels from one instance to another and keeps a pane collection in step with a
 * store's channel records. A static constructor registers a variable-applying routine that passes
 * variables through each stored channel and writes the result back to the store. ApplyTo hands the
 * source and target Channels lists to a shared per-item routine, gated by an optional filter.
 * Loading matches existing panes to store records by channel id, updates them in place, creates
 * panes for new ids and drops panes the store no longer has.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Xml.Linq;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.Common;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
    public class PaneCollectionProperties : PropertyChangedBase, IGeneratedApplyProperties<PaneCollectionProperties>, IGeneratedApplyProperties, IGeneratedLoadRecord
    {
        /// <summary>
        /// Runs once per type before first use, so the routine is registered before any instance is
        /// created or a static member is touched.
        /// </summary>
        static PaneCollectionProperties()
        { 
            ManuscriptUtilities.RegisterApplyVariables<PaneCollectionProperties>(ApplyVariablesGenerated);
        }

        #region Merge From

        #region Apply Properties To Target

        /// <summary>
        /// The cast throws InvalidCastException for a target of another type; a null target passes
        /// the cast and is rejected by ApplyTo.
        /// </summary>
        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            this.ApplyTo((PaneCollectionProperties)target, recordFactory, filter);
        }

        public virtual void ApplyTo(PaneCollectionProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            // A null filter copies everything; otherwise the filter gets this instance and the
            // property name, and a false result leaves the target untouched.
            if (filter == null || filter.Invoke(this, "Channels"))
            {
                var sourceCollection = this.Channels;
                var targetCollection = target.Channels;

                // Both lists are checked before any item is copied, so a failure leaves the target
                // unchanged.
                if (sourceCollection == null)
                {
                    throw new ArgumentException("Channel source list 'Channels' must not be null.");
                }

                if (targetCollection == null)
                {
                    throw new ArgumentException("Channel target list 'Channels' must not be null.");
                }
                
                ManuscriptUtilities.ForEach<PaneProperties>(sourceCollection, targetCollection, recordFactory, filter);
            }
        }

        #endregion //Apply Properties To Target

        #region Apply Variables

        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            // Each store channel is cast to AnalysisChannelProperties, given the variables for the
            // pane type, then written back to the store.
            foreach (AnalysisChannelProperties ___prop in __store.Channels)
            {
                ___prop.ApplyVariables(typeof(PaneProperties), __variables, __converter);
                __store.StoreChannelProperties(___prop);
            }
        }

        #endregion //Apply Variables


        #endregion // Merge From

        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store,  IConverter __converter, IRecordFactory __factory)
        {
            this.LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }

        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            var existingChannels = this.Channels;

            if (existingChannels != null)
            {
                // Panes with a null id are left out, so they are never updated or deleted; with
                // duplicate ids the last pane wins and earlier ones are skipped.
                var map = new Dictionary<string, PaneProperties>();
                
                foreach (var item in existingChannels)
                {
                    var channelId = item.ChannelId;

                    if (channelId != null)
                    {
                        map[channelId] = item;
                    }
                }

                foreach (var channelRecord in __store.Channels)
                {
                    var channelId = channelRecord.Id;

                    // A matched pane leaves the map, so whatever remains afterwards has no record
                    // in the store.
                    if (map.TryGetValue(channelId, out var channel))
                    {
                        channelRecord.LoadRecord<PaneProperties>(channel, __converter,  __factory);
                        map.Remove(channelId);
                    }
                    else
                    {
                        // The factory may return null, in which case that record is skipped; the
                        // id is set after loading so the record cannot overwrite it.
                        var createdChannel = (PaneProperties)__factory.Create(typeof(PaneProperties), channelId, channelRecord);

                        if (createdChannel != null)
                        {
                            channelRecord.LoadRecord<PaneProperties>(createdChannel, __converter,  __factory);
                            createdChannel.ChannelId = channelId;

                            // With no ShouldAdd callback every created pane is added.
                            if (__factory.ShouldAdd == null || __factory.ShouldAdd(channelId, createdChannel))
                            {
                                existingChannels.Add(createdChannel);
                            }
                        }
                    }
                }

                // Example: existing ids A and B, store records B and C; B is reloaded, C is
                // created, and A is removed unless ShouldDelete returns false.
                foreach (var channel in map.Values)
                {
                    if (__factory.ShouldDelete == null || __factory.ShouldDelete(channel))
                    {
                        existingChannels.Remove(channel);
                    }
                }
            }

            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
        
        /// <summary>
        /// The getter-only list is never replaced; loading and applying only change its contents,
        /// and each Add or Remove raises a change notification.
        /// </summary>
        [ManuscriptChannelsProperty]
        public System.Collections.ObjectModel.ObservableCollection<PaneProperties> Channels { get; } = new System.Collections.ObjectModel.ObservableCollection<PaneProperties>();
    }
}
