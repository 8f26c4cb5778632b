/*
 * Keeps an observable list of RegressionSeriesDefinition items in step with a store's channels and
 * with another instance. ApplyTo hands item pairing to ManuscriptUtilities.ForEach. The registered
 * variable handler processes every channel as a series definition and stores it back. The load
 * matches store channels to items by ChannelId, reloading matches, creating and adding new items,
 * and removing items left unmatched, subject to the record factory's hooks.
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
    public class RegressionSeriesDefinitions : PropertyChangedBase, IGeneratedApplyProperties<RegressionSeriesDefinitions>, IGeneratedLoadRecord
    {
        /// <summary>
        /// The cast throws InvalidCastException for targets of any other type.
        /// </summary>
        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, System.Func<object, string, bool> filter)
        {
            ApplyTo((RegressionSeriesDefinitions)target, recordFactory, filter);
        }

        public virtual void ApplyTo(RegressionSeriesDefinitions target, IRecordFactory recordFactory, System.Func<object, string, bool> filter = null)
        {
            if (target == null)
                throw new System.ArgumentNullException("target");

            // A null filter copies the list; otherwise the filter decides for the name
            // "Definitions".
            if (filter == null || filter(this, "Definitions"))
            {
                var sources = Definitions;
                var targets = target.Definitions;
                if (sources == null)
                    throw new System.ArgumentException("Channel source list 'Definitions' must not be null.");
                else if (targets == null)
                    throw new System.ArgumentException("Channel target list 'Definitions' must not be null.");
                // Per-item copying, including creation through the factory, is done by
                // ManuscriptUtilities.ForEach.
                ManuscriptUtilities.ForEach(sources, targets, recordFactory, filter);
            }
        }

        [ManuscriptChannelsProperty]
        public ObservableCollection<RegressionSeriesDefinition> Definitions { get; } = new();

        static RegressionSeriesDefinitions()
        {
            ManuscriptUtilities.RegisterApplyVariables<RegressionSeriesDefinitions>(ApplyVariablesGenerated);
        }

        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
        {
            // Each channel is processed as a RegressionSeriesDefinition and written back into the
            // store.
            foreach (var channel in __store.Channels)
            {
                channel.ApplyVariables(typeof(RegressionSeriesDefinition), __variables, __converter);
                __store.StoreChannelProperties(channel);
            }
        }

        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
        {
            LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }

        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
        {
            var list = Definitions;
            if (list != null)
            {
                // Items with a null ChannelId stay out of the index and are never removed. For a
                // duplicate id the later item wins, and earlier duplicates are never reloaded or
                // removed.
                var existing = new Dictionary<string, RegressionSeriesDefinition>();
                foreach (var item in list)
                {
                    var id = item.ChannelId;
                    if (id != null)
                        existing[id] = item;
                }

                foreach (var channel in __store.Channels)
                {
                    var id = channel.Id;
                    // Removing a matched id keeps that item out of the removal pass.
                    if (existing.TryGetValue(id, out var existingItem))
                    {
                        channel.LoadRecord(existingItem, __converter, __factory);
                        existing.Remove(id);
                    }
                    else
                    {
                        // When the factory returns null, no item is made for the channel.
                        // Otherwise the id is set after loading, so it always equals the channel
                        // id.
                        var newItem = (RegressionSeriesDefinition?)__factory.Create(typeof(RegressionSeriesDefinition), id, channel);
                        if (newItem != null)
                        {
                            channel.LoadRecord(newItem, __converter, __factory);
                            newItem.ChannelId = id;
                            // A missing ShouldAdd hook adds every created item.
                            if (__factory.ShouldAdd == null || __factory.ShouldAdd(id, newItem))
                                list.Add(newItem);
                        }
                    }
                }

                // Example: items X and Y against channels Y and Z. Y is reloaded, Z is added, and
                // X is removed unless ShouldDelete returns false.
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
