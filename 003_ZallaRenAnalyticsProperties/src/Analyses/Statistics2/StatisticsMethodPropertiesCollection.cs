/*
 * Keeps an observable list of StatisticsMethodProperties records in step with the channels of a
 * ManuscriptPropertiesBase store, matched by channel id. ApplyTo passes the source and target
 * lists to ManuscriptUtilities.ForEach when the filter allows the "Properties" name. The load
 * method reloads matched records in place and creates records for unmatched channels through the
 * factory. It removes records that have no channel, and the factory hooks ShouldAdd and
 * ShouldDelete can veto additions and removals. The static constructor registers a hook that
 * applies document variables to every stored channel.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using ZallaRen.Common;

namespace ZallaRen.AnalyticsProperties.Analyses.Statistics2
{
    /// <summary>
    /// Represents a collection of StatisticsMethodProperties.
    /// </summary>
    public class StatisticsMethodPropertiesCollection : PropertyChangedBase, IGeneratedApplyProperties<StatisticsMethodPropertiesCollection>, IGeneratedLoadRecord
    {
        static StatisticsMethodPropertiesCollection()
        {
            ManuscriptUtilities.RegisterApplyVariables<StatisticsMethodPropertiesCollection>(new Action<ManuscriptPropertiesBase, IReadOnlyDictionary<string, DocumentVariable>, IConverter>(ApplyVariablesGenerated));
        }

        /// <summary>
        /// Gets the channel properties.
        /// </summary>
        [ManuscriptChannelsProperty]
        public ObservableCollection<StatisticsMethodProperties> Properties { get; } = new ObservableCollection<StatisticsMethodProperties>();

        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            // A direct cast, so a target of another type throws here, while a null target reaches
            // the null check in ApplyTo.
            this.ApplyTo((StatisticsMethodPropertiesCollection)target, recordFactory, filter);
        }

        /// <summary>
        /// Apply properties in the current instance to the target instance.
        /// </summary>
        /// <param name="target">The target to which to write properties.</param>
        /// <param name="recordFactory">Factory to create records in the ManuscriptPropertiesBase.</param>
        /// <param name="filter">A function to filter properties that are written.</param>
        public virtual void ApplyTo(StatisticsMethodPropertiesCollection target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            // The whole list is copied or skipped as one unit under the name "Properties", and the
            // same filter is passed on to ForEach.
            if (filter == null || filter(this, "Properties"))
            {
                var __this = Properties;
                var __target = target.Properties;

                if (__this == null)
                {
                    throw new ArgumentException("Channel source list 'Properties' must not be null.");
                }

                if (__target == null)
                {
                    throw new ArgumentException("Channel target list 'Properties' must not be null.");
                }

                ManuscriptUtilities.ForEach(__this, __target, recordFactory, filter);
            }
        }

        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            // this channel property is a list
            foreach (var __channel in __store.Channels)
            {
                // Each channel has variables applied as for StatisticsMethodProperties and is then
                // handed back to the store through StoreChannelProperties.
                __channel.ApplyVariables(typeof(StatisticsMethodProperties), __variables, __converter);
                __store.StoreChannelProperties(__channel);
            }
        }

        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            this.LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }

        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            var __collection = Properties;
            if (__collection != null)
            {
                // Indexes the existing records by ChannelId. A record with a null id is left out,
                // so it is never matched or removed. With duplicate ids the later record wins, and
                // the earlier one is neither reloaded nor removed.
                var __list = new Dictionary<string, StatisticsMethodProperties>();

                foreach (var __record in __collection)
                {
                    var __recordChannelId = __record.ChannelId;
                    if (__recordChannelId != null)
                    {
                        __list[__recordChannelId] = __record;
                    }
                }

                foreach (var __channel in __store.Channels)
                {
                    var __channelId = __channel.Id;
                    StatisticsMethodProperties __existing;
                    // A matched record is reloaded from its channel and dropped from the index, so
                    // the cleanup pass below does not treat it as orphaned.
                    if (__list.TryGetValue(__channelId, out __existing))
                    {
                        __channel.LoadRecord(__existing, __converter, __factory);
                        __list.Remove(__channelId);
                    }
                    else
                    {
                        // The factory receives the type, the channel id and the channel. A null
                        // result skips that channel.
                        var __new = (StatisticsMethodProperties)__factory.Create(typeof(StatisticsMethodProperties), __channelId, __channel);
                        if (__new != null)
                        {
                            __channel.LoadRecord(__new, __converter, __factory);
                            // The id is set after LoadRecord, so the channel's id replaces
                            // anything the load may have written.
                            __new.ChannelId = __channelId;

                            // A null ShouldAdd means every new record is added. A record the hook
                            // rejects is loaded and then discarded.
                            if (__factory.ShouldAdd == null || __factory.ShouldAdd(__channelId, __new))
                            {
                                __collection.Add(__new);
                            }
                        }
                    }
                }

                // What remains had no matching channel. For example, records A, B and C against
                // channels A and D leave B and C here, while D was created above.
                foreach (var __record in __list.Values)
                {
                    // Each leftover record is removed unless ShouldDelete exists and returns false
                    // for it.
                    if (__factory.ShouldDelete == null || __factory.ShouldDelete(__record))
                    {
                        __collection.Remove(__record);
                    }
                }
            }
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
