/*
 * Keeps an observable list of RegressionModelDefinition items in step with a property store's
 * channels and with another instance of this class. ApplyTo pairs source and target items through
 * ManuscriptUtilities.ForEach. The static constructor registers a handler that applies document
 * variables to every channel of a store. LoadRecordFromStoreGenerated reconciles the list with the
 * store by ChannelId: it updates matching items, creates missing ones through the record factory,
 * and removes items left without a channel, subject to the factory's ShouldAdd and ShouldDelete
 * hooks.
 */
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.AnalyticsProperties.Analyses.Regression;
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using ZallaRen.AnalyticsProperties;

namespace ZallaRen.AnalyticsProperties.Analyses.Regression
{
    public class RegressionModelDefinitions : PropertyChangedBase, IGeneratedApplyProperties<RegressionModelDefinitions>, IGeneratedLoadRecord
    {
        /// <summary>
        /// The interface entry casts the untyped target to this class, so a target of any other
        /// type throws InvalidCastException before ApplyTo runs.
        /// </summary>
        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, System.Func<object, string, bool> filter)
        {
            ApplyTo((RegressionModelDefinitions)target, recordFactory, filter);
        }

        public virtual void ApplyTo(RegressionModelDefinitions target, IRecordFactory recordFactory, System.Func<object, string, bool> filter = null)
        {
            if (target == null)
                throw new System.ArgumentNullException("target");

            // The filter gets this instance and the property name; a null filter copies
            // everything.
            if (filter == null || filter(this, "RegressionModels"))
            {
                var sources = RegressionModels;
                var targets = target.RegressionModels;
                // The exception message says which side, source or target, held no list.
                if (sources == null)
                    throw new System.ArgumentException("Channel source list 'RegressionModels' must not be null.");
                else if (targets == null)
                    throw new System.ArgumentException("Channel target list 'RegressionModels' must not be null.");
                // Matching, creating and copying the individual items is left to
                // ManuscriptUtilities.ForEach, which receives the same factory and filter.
                ManuscriptUtilities.ForEach(sources, targets, recordFactory, filter);
            }
        }

        /// <summary>
        /// The runtime runs this once, before the type is first used, so the variable handler is
        /// registered before any store of this type is processed.
        /// </summary>
        static RegressionModelDefinitions()
        {
            ManuscriptUtilities.RegisterApplyVariables<RegressionModelDefinitions>(ApplyVariablesGenerated);
        }

        [ManuscriptChannelsProperty]
        public ObservableCollection<RegressionModelDefinition> RegressionModels { get; } = new();

        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
        {
            // Each channel is processed as a RegressionModelDefinition and then written back into
            // the store with StoreChannelProperties.
            foreach (var channel in __store.Channels)
            {
                channel.ApplyVariables(typeof(RegressionModelDefinition), __variables, __converter);
                __store.StoreChannelProperties(channel);
            }
        }

        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
        {
            LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }

        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
        {
            var list = RegressionModels;
            if (list != null)
            {
                // Items are indexed by ChannelId, and an item with a null id is never matched or
                // removed. With duplicate ids only the last item stays in the index, so earlier
                // duplicates are neither reloaded nor removed.
                var existing = new Dictionary<string, RegressionModelDefinition>();
                foreach (var item in list)
                {
                    var id = item.ChannelId;
                    if (id != null)
                        existing[id] = item;
                }

                foreach (var channel in __store.Channels)
                {
                    var id = channel.Id;
                    // A matched item is reloaded in place and dropped from the index so the
                    // removal pass below keeps it.
                    if (existing.TryGetValue(id, out var existingItem))
                    {
                        channel.LoadRecord(existingItem, __converter, __factory);
                        existing.Remove(id);
                    }
                    else
                    {
                        // A null result from the factory skips the channel. ChannelId is assigned
                        // after LoadRecord, so the new item always carries the store's id whatever
                        // the load set.
                        var newItem = (RegressionModelDefinition?)__factory.Create(typeof(RegressionModelDefinition), id, channel);
                        if (newItem != null)
                        {
                            channel.LoadRecord(newItem, __converter, __factory);
                            newItem.ChannelId = id;
                            // With no ShouldAdd hook, every created item is added.
                            if (__factory.ShouldAdd == null || __factory.ShouldAdd(id, newItem))
                                list.Add(newItem);
                        }
                    }
                }

                // The items left here have no channel in the store. For example, items A and B
                // against channels B and C: B is reloaded, C is created and added, and A is
                // removed unless ShouldDelete returns false.
                foreach (var item in existing.Values)
                    if (__factory.ShouldDelete == null || __factory.ShouldDelete(item))
                        list.Remove(item);
            }

            // Marks the end of loading for instances that track property-setting state.
            if (this is IManuscriptPropertiesState st)
                st.DoneSettingPropertiesFromSet();
        }
    }
}
