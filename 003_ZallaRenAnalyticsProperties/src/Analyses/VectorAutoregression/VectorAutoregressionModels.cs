using ZallaRen.AnalyticsProperties;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ZallaRen.AnalyticsProperties.Analyses.VectorAutoregression
{
    /// <summary>
    /// Implements a bunch of VAR models.
    /// </summary>
    public class VectorAutoregressionModels : PropertyChangedBase, IGeneratedApplyProperties<VectorAutoregressionModels>, IGeneratedLoadRecord
    {
        
        // Auto initialize channels property (if present), to ensure it is always non-null.
        [ManuscriptChannelsProperty]
        public ObservableCollection<VectorAutoregressionModel> Models { get; } = new ObservableCollection<VectorAutoregressionModel>();



        // Auto generated:
        // Register this type in the ManuscriptUtilities. For the property declaring type only!
        static VectorAutoregressionModels()
        {
            // Runs once per closed type, before first use, so variable application can find this
            // type's helper without reflection.
            ManuscriptUtilities.RegisterApplyVariables<VectorAutoregressionModels>(ApplyVariablesGenerated);
        }

        void IGeneratedApplyProperties.ApplyPropertiesToTarget(
            object target,
            IRecordFactory recordFactory,
            System.Func<object, string, bool> filter)
        {
            // A target of another type throws InvalidCastException here instead of being silently
            // ignored.
            this.ApplyTo((VectorAutoregressionModels) target, recordFactory, filter);
        }



        // Auto generated:
        // Implements the strongly typed interface IGenercicApplyProperties<T>.
        public virtual void ApplyTo(VectorAutoregressionModels target, IRecordFactory recordFactory, System.Func<object, string, bool> filter = null)
        {
            if (target == null)
                throw new System.ArgumentNullException("target");

            // The filter is asked once for the whole list; a false answer leaves the target list
            // untouched, including models the source lacks.
            if (filter == null || filter(this, "Models"))
            {
                var source_Models = Models;
                var target_Models = target.Models;
                // Models is get-only and initialised at construction, so these checks only fire if
                // a derived type overrides how the list is obtained.
                if (source_Models == null)
                    throw new System.ArgumentException("Channel source list \'" + "Models" + "\' must not be null.");
                if (target_Models == null)
                    throw new System.ArgumentException("Channel target list \'" + "Models" + "\' must not be null.");
                
                // Per-model copying, and whether target models get added or removed, is left to
                // ForEach; this method only guards the two lists.
                ManuscriptUtilities.ForEach<VectorAutoregressionModel>(source_Models, target_Models, recordFactory, filter);
            }
        }



        // Auto generated:
        // Variable definitions property helper.
        private static void ApplyVariablesGenerated(
            ManuscriptPropertiesBase __store,
            System.Collections.Generic.IReadOnlyDictionary<string, DocumentVariable> __variables,
            ZallaRen.Common.IConverter __converter)
        {

            // No non nested properties.

            // Channel list properties.
            foreach (var __channel in __store.Channels)
            {
                // Each stored channel is treated as a VectorAutoregressionModel, the element type
                // of Models, so variables resolve against that type's properties.
                __channel.ApplyVariables(typeof(VectorAutoregressionModel), __variables, __converter);
                // Write back changed channel
                __store.StoreChannelProperties(__channel);
            }

            // No nested properties.
        }


        // Auto generated: a virtual method to allow overriding.
        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
        {
            this.LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }



        /// <summary>
        /// Implements the IGeneratedLoadRecord protocol to read properties
        /// from store into record.
        /// Declared protected and virtual to allow for intercepting in derived classes.
        /// </summary>
        /// <param name="__store">Store to read from</param>
        /// <param name="__converter">Converter to use</param>
        /// <param name="__factory">Record factory to use</param>
        protected virtual void LoadRecordFromStoreGenerated(
            ManuscriptPropertiesBase __store,
            ZallaRen.Common.IConverter __converter,
            IRecordFactory __factory)
        {

            // No non nested, non channel properties.

            // Channel decorators.
            var __target_Models = this.Models;
            // Models is never null for this class, so the whole merge always runs unless a derived
            // type changes that.
            if (__target_Models != null)
            {
                // Build a dictionary of existing channels by id.
                // We need this to be able to detect which channels are new and which aren't.
                // Note that it's possible (albeit unlikely) that the same property content contains duplicate channel ids.
                // In that case, the last channel declaration wins.
                var __target_Models_by_id = new System.Collections.Generic.Dictionary<string, VectorAutoregressionModel>();

                // Indexes the current models by id so the store's channels can be matched to them;
                // a model with a null id cannot be matched and is never deleted below.
                foreach (var __record in __target_Models)
                {
                    var __channel_id = __record.ChannelId;
                    // A later record with the same id overwrites an earlier one in the index, so
                    // only the last of each id can be updated or removed.
                    if (__channel_id != null)
                        __target_Models_by_id[__channel_id] = __record;
                }

                // Next, enumerate the channels present in the property, and add/update them accordingly.
                foreach (var __channel in __store.Channels)
                {
                    // The store's id is the key on both sides; a null channel id would make
                    // TryGetValue throw ArgumentNullException.
                    var __channel_key = __channel.Id;
                    // Matched entries are taken out of the index, so whatever remains after this
                    // loop is exactly the set with no stored counterpart.
                    if (__target_Models_by_id.TryGetValue(__channel_key, out var __record))
                    {
                        // Existing channel. Update its properties.
                        __channel.LoadRecord<VectorAutoregressionModel>(__record, __converter, __factory);
                        // Removing here also means a second stored channel with the same id falls
                        // to the create branch and adds a new model.
                        __target_Models_by_id.Remove(__channel_key);
                    }
                    else
                    {
                        // This is a new channel. Ask for instantiation to factory to create it.
                        var __instance = (VectorAutoregressionModel)__factory.Create(typeof(VectorAutoregressionModel), __channel_key, __channel);
                        // A null from the factory skips the channel silently; nothing is added and
                        // no error is raised.
                        if (__instance != null)
                        {
                            // Load properties
                            __channel.LoadRecord<VectorAutoregressionModel>(__instance, __converter, __factory);
                            // Re-assert the channel id in case the __instance implements ChannelId (which is not recommended!)
                            __instance.ChannelId = __channel_key;
                            // Check the filter hook to ensure client allows the creation of this channel.
                            if (__factory.ShouldAdd == null || __factory.ShouldAdd(__channel_key, __instance))
                            {
                                // Add to target list
                                __target_Models.Add(__instance);
                            }
                        }
                    }
                }
                // At this end, any pre-existing channels that we didn't remove are no longer present in the property.
                // Check the filter hook to see if we are allowed to delete these channels.
                foreach (var __record in __target_Models_by_id.Values)
                {
                    // A null ShouldDelete hook means every unmatched model is removed, so a load
                    // mirrors the store by default.
                    if (__factory.ShouldDelete == null || __factory.ShouldDelete(__record))
                    {
                        // Delete the channels from the chache that no longer exist.
                        __target_Models.Remove(__record);
                    }
                }
            }

            // No nested properties.

            // Finally inform this instance that it has been initialized. We use the 'as' operator here in case
            // the client decides to override IManuscriptPropertiesState on a part of the type only.
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }

    }
}
