/*
 * Base for binder items that contain other binder items. It holds the children in Channels and
 * extends the inherited copy, variable and load steps to cover them. Each step runs the base
 * class's work first and then handles Channels. ApplyTo pairs source and target children, the
 * variable hook processes the store and then each child channel, and loading merges children by
 * AnalysisChannelId and finally sorts them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.Binder
{
    // Base properties for composite (multi-element) binder items.
    public abstract class BinderItemGroupPropertiesBase : BinderItemPropertiesBase
    {
        protected BinderItemGroupPropertiesBase()
        {
            // The collection receives this instance as its owner argument. Channels has no setter,
            // so the children can only be changed through this collection.
            Channels = new ParentChildObservableCollection<BinderItemGroupPropertiesBase, BinderItemPropertiesBase, BinderItemPropertiesBase>(this);
        }

        [ManuscriptChannelsProperty]
        public ObservableCollection<BinderItemPropertiesBase> Channels { get; }

        static BinderItemGroupPropertiesBase()
        {
            ManuscriptUtilities.RegisterApplyVariables<BinderItemGroupPropertiesBase>(ApplyVariablesGenerated);
        }

        public override void ApplyTo(OrderedChannelPropertiesBase target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null)
                throw new ArgumentNullException(nameof(target));

            base.ApplyTo(target, recordFactory, filter);

            // A target that is not a group receives only the inherited properties copied above.
            if (!(target is BinderItemGroupPropertiesBase binderItemGroup))
                return;

            if (filter == null || filter(this, "Channels"))
            {
                var source = Channels;
                var targetList = binderItemGroup.Channels;
                if (source == null)
                    throw new ArgumentException("Channel source list 'Channels' must not be null.");
                if (targetList == null)
                    throw new ArgumentException("Channel target list 'Channels' must not be null.");

                // Children are paired with ForEachIndex, not the ForEach used for the Bento
                // layout's boxes.
                ManuscriptUtilities.ForEachIndex<BinderItemPropertiesBase>(source, targetList, recordFactory, filter);
            }
        }

        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            // The group's own inherited properties are resolved first. Then every child channel is
            // processed as BinderItemPropertiesBase, whatever its concrete type, and stored back.
            ManuscriptUtilities.ApplyVariables(typeof(BinderItemPropertiesBase), __store, __variables, __converter);
            foreach (var channelProperties in __store.Channels)
            {
                channelProperties.ApplyVariables(typeof(BinderItemPropertiesBase), __variables, __converter);
                __store.StoreChannelProperties(channelProperties);
            }
        }

        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
            {
                var __collection = Channels;
                if (__collection != null)
                {
                    // Children are keyed by AnalysisChannelId and matched against store channel
                    // Ids. A child with a null key is never reloaded or removed, and for a
                    // duplicate key only the later child stays in the map.
                    var __existingItems = new Dictionary<string, BinderItemPropertiesBase>();
                    foreach (var __channelProperties in __collection)
                    {
                        var __key = __channelProperties.AnalysisChannelId;
                        if (__key != null)
                            __existingItems[__key] = __channelProperties;
                    }

                    foreach (var __channelId in __store.Channels)
                    {
                        var __channelKey = __channelId.Id;

                        if (__existingItems.TryGetValue(__channelKey, out var __existingProperties))
                        {
                            __channelId.LoadRecord(__existingProperties, __converter, __factory);
                            __existingItems.Remove(__channelKey);
                        }
                        else
                        {
                            // The factory is asked for the base item type, so it chooses which
                            // concrete item to build for the key and channel. A null result skips
                            // that channel.
                            var __newProperties = (BinderItemPropertiesBase)__factory.Create(typeof(BinderItemPropertiesBase), __channelKey, __channelId);
                            if (__newProperties != null)
                            {
                                __channelId.LoadRecord(__newProperties, __converter, __factory);
                                // The key is assigned after LoadRecord, so it overrides any
                                // AnalysisChannelId that the record loaded.
                                __newProperties.AnalysisChannelId = __channelKey;
                                if (__factory.ShouldAdd == null || __factory.ShouldAdd(__channelKey, __newProperties))
                                    __collection.Add(__newProperties);
                            }
                        }
                    }

                    // Remove old records that are not in the current channel list
                    foreach (var __obsoleteRecord in __existingItems.Values)
                    {
                        if (__factory.ShouldDelete == null || __factory.ShouldDelete(__obsoleteRecord))
                            __collection.Remove(__obsoleteRecord);
                    }

                    // Sorting runs after all additions and removals, so newly appended children
                    // also end up in the sorter's order rather than in store order.
                    OrderedChannelSorter.Sort(__collection);
                }
            }
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
