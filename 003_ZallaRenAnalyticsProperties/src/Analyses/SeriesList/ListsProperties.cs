/*
 * Keeps the set of series lists as channels in a manuscript store and brings the in-memory
 * ObservableCollection in line with them. Loading matches current items to channels by Id. Matched
 * items are reloaded in place, unmatched channels get new items from the record factory, and items
 * left without a channel are removed. The factory's ShouldAdd and ShouldDelete hooks can veto each
 * addition or removal. ApplyTo passes the Lists collection to ManuscriptUtilities.ForEach, and the
 * registered variable callback applies document variables to every channel and writes each one
 * back to the store.
 */
using ZallaRen.Common;
using System.Collections.ObjectModel;
using System;
using System.Collections.Generic;

namespace ZallaRen.AnalyticsProperties.Analyses.SeriesList
{
    public class ListsProperties : PropertyChangedBase, IGeneratedApplyProperties<ListsProperties>, IGeneratedApplyProperties, IGeneratedLoadRecord
    {
        /// <summary>
        /// Get-only and created with the instance, so the collection object is never replaced;
        /// loading and ApplyTo change only its contents.
        /// </summary>
        [ManuscriptChannelsProperty] public ObservableCollection<ListProperties> Lists { get; } = new ObservableCollection<ListProperties>();

        #region Generated methods
#pragma warning disable 108,114

        static ListsProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<ListsProperties>(ApplyVariablesGenerated);
        }

        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            ApplyTo((ListsProperties)target, recordFactory, filter);
        }

        /// <summary>
        /// The whole Lists collection is either passed to ManuscriptUtilities.ForEach or skipped,
        /// depending on filter(this, "Lists"). The same filter is then passed on to ForEach.
        /// </summary>
        public virtual void ApplyTo(ListsProperties target, IRecordFactory recordFactory, System.Func<object, string, bool> filter = null)
        {
            if (target == null)
                throw new ArgumentNullException(nameof(target));

            if (filter == null || filter(this, "Lists")) 
            {
                var __source1 = this.Lists;
                var __target1 = target.Lists;
                if (__source1 == null) throw new ArgumentException("Channel source list 'Lists' must not be null.");
                if (__target1 == null) throw new ArgumentException("Channel target list 'Lists' must not be null.");
                ManuscriptUtilities.ForEach(__source1, __target1, recordFactory, filter);
            }
        }

        /// <summary>
        /// Applies variables to each channel as a ListProperties record and stores that channel
        /// right after, before moving to the next one.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
        {
            foreach (var __channel in __store.Channels)
            {
                __channel.ApplyVariables(typeof(ListProperties), __variables, __converter);
                __store.StoreChannelProperties(__channel);
            }
        }

        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
        {
            LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }

        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
        {
            {
                var __store2 = this.Lists;

                if (__store2 != null)
                {
                    // Starts with every current item that has a non-null Id. If two items share an
                    // Id, the later one takes the entry. Items with a null Id are never matched or
                    // removed.
                    var __unused = new Dictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.SeriesList.ListProperties>();

                    foreach (var __item in __store2)
                    {
                        var __channelId = __item.Id;
                        if (__channelId != null)
                        {
                            __unused[__channelId] = __item;
                        }
                    }

                    foreach (var __channel in __store.Channels)
                    {
                        var __channelId = __channel.Id;
                        var __item = default(global::ZallaRen.AnalyticsProperties.Analyses.SeriesList.ListProperties);
                        // A channel whose Id was already used by an earlier channel finds no entry
                        // and gets a new item. A null channel Id makes Dictionary.TryGetValue
                        // throw ArgumentNullException.
                        if (__unused.TryGetValue(__channelId, out __item))
                        {
                            __channel.LoadRecord<global::ZallaRen.AnalyticsProperties.Analyses.SeriesList.ListProperties>(__item, __converter, __factory);
                            __unused.Remove(__channelId);
                        }
                        else
                        {
                            var __item2 = (global::ZallaRen.AnalyticsProperties.Analyses.SeriesList.ListProperties)__factory.Create(typeof(global::ZallaRen.AnalyticsProperties.Analyses.SeriesList.ListProperties), __channelId, __channel);
                            if (__item2 != null)
                            {
                                __channel.LoadRecord<global::ZallaRen.AnalyticsProperties.Analyses.SeriesList.ListProperties>(__item2, __converter, __factory);
                                // Id is set after LoadRecord, so the new item ends with the
                                // channel's Id whatever the load left there.
                                __item2.Id = __channelId;
                                if (__factory.ShouldAdd == null || __factory.ShouldAdd(__channelId, __item2))
                                {
                                    __store2.Add(__item2);
                                }
                            }
                        }
                    }

                    // Anything still in the dictionary had no matching channel. Example: items A
                    // and B against channels B and C leaves B reloaded, C created and added, and A
                    // removed unless ShouldDelete returns false.
                    foreach (var __item in __unused.Values)
                    {
                        if (__factory.ShouldDelete == null || __factory.ShouldDelete(__item))
                        {
                            __store2.Remove(__item);
                        }
                    }
                }
            }
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
#pragma warning restore 108,114

        #endregion
    }
}
