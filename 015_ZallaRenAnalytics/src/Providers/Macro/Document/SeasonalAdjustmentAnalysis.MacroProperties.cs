/*
 * Defines the property holders behind the seasonal adjustment macro analysis: an outer object that
 * owns an observable list of per-channel settings, and the per-channel item keyed by its channel
 * id. Each type registers a static routine that substitutes document variables into stored
 * properties. Values move in three ways. ApplyTo copies the channel list onto another instance.
 * ApplyVariablesGenerated rewrites the channel records held in a store.
 * LoadRecordFromStoreGenerated reconciles the list with the store's channel records by id, adding
 * and removing items through the record factory.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment;

namespace ZallaRen.Analytics.Providers.Macro.Document
{
    partial class SeasonalAdjustmentAnalysis
    {
        /// <summary>
        /// Private to the analysis, which keeps one instance in m_properties and listens to it so
        /// that property changes are forwarded to the owning document builder.
        /// </summary>
        private sealed class SeasonalAdjustmentMacroProperties : ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentProperties, ZallaRen.AnalyticsProperties.IGeneratedApplyProperties<ZallaRen.Analytics.Providers.Macro.Document.SeasonalAdjustmentAnalysis.SeasonalAdjustmentMacroProperties>, ZallaRen.AnalyticsProperties.IGeneratedApplyProperties, ZallaRen.AnalyticsProperties.IGeneratedLoadRecord
        {
            /// <summary>
            /// A static constructor, so ApplyVariablesGenerated is tied to this type in
            /// ManuscriptUtilities once, before the type is first used.
            /// </summary>
            static SeasonalAdjustmentMacroProperties()
            {
                ZallaRen.AnalyticsProperties.ManuscriptUtilities.RegisterApplyVariables<ZallaRen.Analytics.Providers.Macro.Document.SeasonalAdjustmentAnalysis.SeasonalAdjustmentMacroProperties>(ApplyVariablesGenerated);
            }

            /// <summary>
            /// The list is created with the object and has no setter, so it is never replaced;
            /// callers change it only by adding and removing items, which is how GetChannel appends
            /// new channel settings and LoadRecordFromStoreGenerated reconciles it in place.
            /// </summary>
            [ManuscriptChannelsProperty]
            public System.Collections.ObjectModel.ObservableCollection<ZallaRen.Analytics.Providers.Macro.Document.SeasonalAdjustmentAnalysis.SeasonalAdjustmentChannelMacroProperties> Channels
            {
                get;
            } = new System.Collections.ObjectModel.ObservableCollection<ZallaRen.Analytics.Providers.Macro.Document.SeasonalAdjustmentAnalysis.SeasonalAdjustmentChannelMacroProperties>();

            /// <summary>
            /// Applies the properties to the target object.
            /// </summary>
            void global::ZallaRen.AnalyticsProperties.IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, ZallaRen.AnalyticsProperties.IRecordFactory recordFactory, System.Func<object, string, bool> filter)
            {
                // The cast throws InvalidCastException when the target is any other type; a null
                // target passes through to ApplyTo's own null check.
                ApplyTo((ZallaRen.Analytics.Providers.Macro.Document.SeasonalAdjustmentAnalysis.SeasonalAdjustmentMacroProperties)target, recordFactory, filter);
            }

            /// <summary>
            /// Applies the properties to the target object.
            /// </summary>
            /// <param name="target">The object whose properties are to be updated.</param>
            /// <param name="recordFactory">The factory creating missing channel records.</param>
            /// <param name="filter">An optional filter deciding which properties are applied.</param>
            public void ApplyTo(ZallaRen.Analytics.Providers.Macro.Document.SeasonalAdjustmentAnalysis.SeasonalAdjustmentMacroProperties target, ZallaRen.AnalyticsProperties.IRecordFactory recordFactory, System.Func<object, string, bool> filter = null)
            {
                if (target == null) throw new System.ArgumentNullException("target");
                // With no filter the channel list is always copied; otherwise the filter is asked
                // with this instance and the name "Channels", and a false answer leaves the
                // target's list untouched.
                if (filter == null || filter(this, "Channels"))
                {
                    var __source = Channels;
                    var __target = target.Channels;
                    if (__source == null) throw new System.ArgumentException("Channel source list 'Channels' must not be null.");
                    if (__target == null) throw new System.ArgumentException("Channel target list 'Channels' must not be null.");
                    // Matching and copying of the individual channel items happen inside
                    // ManuscriptUtilities.ForEach, which also receives recordFactory and the same
                    // filter.
                    ZallaRen.AnalyticsProperties.ManuscriptUtilities.ForEach<ZallaRen.Analytics.Providers.Macro.Document.SeasonalAdjustmentAnalysis.SeasonalAdjustmentChannelMacroProperties>(__source, __target, recordFactory, filter);
                }
            }

            /// <summary>
            /// Applies variable values to the properties.
            /// </summary>
            /// <param name="__store">The object whose properties are to be updated.</param>
            /// <param name="__variables">The dictionary of document variables.</param>
            /// <param name="__converter">The converter to post-process the variables.</param>
            private static void ApplyVariablesGenerated(ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __store, System.Collections.Generic.IReadOnlyDictionary<string, ZallaRen.AnalyticsProperties.Analyses.DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
            {
                // Each store record is cast to AnalysisChannelProperties as it is enumerated, so a
                // record of another type throws InvalidCastException here.
                foreach (ZallaRen.AnalyticsProperties.AnalysisChannelProperties record in __store.Channels)
                {
                    ((ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase)record).ApplyVariables(typeof(ZallaRen.Analytics.Providers.Macro.Document.SeasonalAdjustmentAnalysis.SeasonalAdjustmentChannelMacroProperties), __variables, __converter);
                    // Variables are applied using the registration of the channel macro type, and
                    // the record is then handed back to the store through StoreChannelProperties.
                    __store.StoreChannelProperties(record);
                }
            }

            /// <summary>
            /// Loads the shared properties of the component from a serialization record.
            /// </summary>
            void global::ZallaRen.AnalyticsProperties.IGeneratedLoadRecord.LoadRecordFromStore(ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, ZallaRen.AnalyticsProperties.IRecordFactory __factory)
            {
                LoadRecordFromStoreGenerated(__store, __converter, __factory);
            }

            /// <summary>
            /// Loads the shared properties of the component from a serialization record.
            /// </summary>
            private void LoadRecordFromStoreGenerated(ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, ZallaRen.AnalyticsProperties.IRecordFactory __factory)
            {
                // Reconciles Channels with the store. Items with matching ids are loaded in place,
                // ids found only in the store get new items, and items whose id is absent from the
                // store may be removed. Example: Channels holds A and B and the store holds B and
                // C; B is loaded, C is created and offered to ShouldAdd, and A is offered to
                // ShouldDelete.
                if (Channels != null)
                {
                    // Items with a null id are never put in this index, so they are neither loaded
                    // nor removed; with duplicate ids the later item takes the key and the earlier
                    // ones are likewise left alone.
                    var __existing = new System.Collections.Generic.Dictionary<string, ZallaRen.Analytics.Providers.Macro.Document.SeasonalAdjustmentAnalysis.SeasonalAdjustmentChannelMacroProperties>();
                    foreach (ZallaRen.Analytics.Providers.Macro.Document.SeasonalAdjustmentAnalysis.SeasonalAdjustmentChannelMacroProperties __item in Channels)
                    {
                        System.String __key = __item.AnalysisChannelId;
                        if (__key != null) __existing[__key] = __item;
                    }
                    foreach (ZallaRen.AnalyticsProperties.AnalysisChannelProperties __record in __store.Channels)
                    {
                        var __key = __record.Id;
                        ZallaRen.Analytics.Providers.Macro.Document.SeasonalAdjustmentAnalysis.SeasonalAdjustmentChannelMacroProperties __current;
                        // Removing a matched key means a second store record with the same id goes
                        // to the factory branch instead of loading the same item twice, and it
                        // leaves only unmatched items for the deletion pass.
                        if(__existing.TryGetValue(__key, out __current))
                        {
                            ((ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase)__record).LoadRecord(__current, __converter, __factory);
                            __existing.Remove(__key);
                        }
                        else
                        {
                            // A null result from the factory skips the record entirely, so nothing
                            // is added for that id.
                            var __value = (ZallaRen.Analytics.Providers.Macro.Document.SeasonalAdjustmentAnalysis.SeasonalAdjustmentChannelMacroProperties)__factory.Create(typeof(ZallaRen.Analytics.Providers.Macro.Document.SeasonalAdjustmentAnalysis.SeasonalAdjustmentChannelMacroProperties), __key, __record);
                            if (__value != null)
                            {
                                ((ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase)__record).LoadRecord(__value, __converter, __factory);
                                // The id is set after LoadRecord so the new item always carries
                                // the store key, whatever the factory or the load left in
                                // AnalysisChannelId.
                                __value.AnalysisChannelId = __key;
                                // A missing ShouldAdd means the item is added; the predicate sees
                                // the key and the already loaded item.
                                if ((__factory.ShouldAdd == null) || __factory.ShouldAdd(__key, __value))
                                {
                                    Channels.Add(__value);
                                }
                            }
                        }
                    }
                    // Removal changes Channels, not the dictionary being enumerated, so the loop
                    // stays valid; a missing ShouldDelete means every unmatched item is removed.
                    foreach (ZallaRen.Analytics.Providers.Macro.Document.SeasonalAdjustmentAnalysis.SeasonalAdjustmentChannelMacroProperties __value in __existing.Values)
                    {
                        if ((__factory.ShouldDelete == null) || __factory.ShouldDelete(__value))
                        {
                             Channels.Remove(__value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Per-channel settings addressed by AnalysisChannelId; the analysis creates one the first
        /// time a channel is requested, and its Channel and WeightChannel wrappers read and write
        /// it.
        /// </summary>
        internal sealed class SeasonalAdjustmentChannelMacroProperties : ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentChannelProperties, ZallaRen.AnalyticsProperties.IChannelItem
        {
            static SeasonalAdjustmentChannelMacroProperties()
            {
                ZallaRen.AnalyticsProperties.ManuscriptUtilities.RegisterApplyVariables<ZallaRen.Analytics.Providers.Macro.Document.SeasonalAdjustmentAnalysis.SeasonalAdjustmentChannelMacroProperties>(ApplyVariablesGenerated);
            }

            /// <summary>
            /// Key used to match items to store records when loading and to input channels in
            /// GetChannel; it can be null, in which case loading ignores the item.
            /// </summary>
            [ManuscriptChannelIdProperty]
            public string AnalysisChannelId
            {
                get;
                set;
            }

            /// <summary>
            /// Applies variable values to the properties.
            /// </summary>
            /// <param name="__store">The object whose properties are to be updated.</param>
            /// <param name="__variables">The dictionary of document variables.</param>
            /// <param name="__converter">The converter to post-process the variables.</param>
            private static void ApplyVariablesGenerated(ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __store, System.Collections.Generic.IReadOnlyDictionary<string, ZallaRen.AnalyticsProperties.Analyses.DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
            {
                // Variables are applied against the base SeasonalAdjustmentChannelProperties type,
                // while the outer routine passes the macro type when it handles each record.
                ZallaRen.AnalyticsProperties.ManuscriptUtilities.ApplyVariables(typeof(ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment.SeasonalAdjustmentChannelProperties), __store, __variables, __converter);
            }
        }
    }
}
