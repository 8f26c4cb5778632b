/*
 * Holds a collection of per-series alias channels and keeps it in step with a property store's
 * channel list. ApplyTo pairs source and target aliases through ManuscriptUtilities.ForEach.
 * Variable application runs over each stored channel and writes it back. Loading matches stored
 * channels to existing items by channel id: it updates matches, creates missing items through the
 * record factory and removes items left without a stored channel. The factory's ShouldAdd and
 * ShouldDelete callbacks can veto each addition or removal.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using ZallaRen.Common;

namespace ZallaRen.AnalyticsProperties.Analyses.Formula
{
    public class FormulaAliasProperties : PropertyChangedBase, IGeneratedApplyProperties<FormulaAliasProperties>, IGeneratedLoadRecord
    {
        [ManuscriptChannelsProperty]
        public ObservableCollection<FormulaSeriesAliasProperties> Aliases { get; } = new ObservableCollection<FormulaSeriesAliasProperties>();

        static FormulaAliasProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<FormulaAliasProperties>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// The cast throws if the target is not a FormulaAliasProperties.
        /// </summary>
        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            ApplyTo((FormulaAliasProperties)target, recordFactory, filter);
        }

        public virtual void ApplyTo(FormulaAliasProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // Both collections must exist; the per-item pairing and copying is left to ForEach,
            // which receives the same filter.
            if (filter == null || filter(this, nameof(Aliases))) {
                var sourceCollection = this.Aliases;
                var targetCollection = target.Aliases;

                if (sourceCollection == null)
                {
                    throw new ArgumentException("Channel source list 'Aliases' must not be null.");
                }

                if (targetCollection == null)
                {
                    throw new ArgumentException("Channel target list 'Aliases' must not be null.");
                }

                ManuscriptUtilities.ForEach<FormulaSeriesAliasProperties>(sourceCollection, targetCollection, recordFactory, filter);
            }
        }

        /// <summary>
        /// Every stored channel gets the alias item type's variables and is stored back into the
        /// parent store.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            foreach (var channel in __store.Channels)
            {
                channel.ApplyVariables(typeof(FormulaSeriesAliasProperties), __variables, __converter);
                __store.StoreChannelProperties(channel);
            }
        }

        /// <summary>
        /// Forwards to the virtual method so that derived classes can extend the load.
        /// </summary>
        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }

        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            if (this.Aliases != null) {
                // Indexes current items by AnalysisChannelId. Items with a null id are not
                // indexed, so this load never updates or removes them. With duplicate ids, the
                // later item wins the slot, and the earlier one stays in the list untouched.
                var existingItems = new Dictionary<string, FormulaSeriesAliasProperties>();
                foreach (var existingItem in this.Aliases)
                {
                    var existingItemId = existingItem.AnalysisChannelId;
                    if (existingItemId != null)
                    {
                        existingItems[existingItemId] = existingItem;
                    }
                }

                foreach (var channel in __store.Channels)
                {
                    var channelId = channel.Id;

                    // A match is loaded in place and dropped from the index, so whatever is left
                    // in the index at the end has no stored channel.
                    if (existingItems.TryGetValue(channelId, out var item))
                    {
                        channel.LoadRecord(item, __converter, __factory);
                        existingItems.Remove(channelId);
                    }
                    else
                    {
                        // New items come from the factory. A null result means the channel is
                        // skipped, and nothing is added for it.
                        var obj = __factory.Create(typeof(FormulaSeriesAliasProperties), channelId, channel);
                        if (obj != null)
                        {
                            {
                                var value = (FormulaSeriesAliasProperties)obj;
                                channel.LoadRecord(value, __converter, __factory);
                                // The id is set after loading, so a later load can match this item
                                // to the same channel.
                                value.AnalysisChannelId = channelId;

                                // A null ShouldAdd means always add; otherwise the callback
                                // decides.
                                if (__factory.ShouldAdd == null || __factory.ShouldAdd(channelId, value))
                                {
                                    this.Aliases.Add(value);
                                }
                            }
                        }
                    }
                }
                // Removes stale items unless ShouldDelete returns false. For example, with
                // existing ids {a, b} and stored channels {b, c}, item b is reloaded, c is created
                // and added, and a is removed.
                foreach (var item in existingItems.Values)
                {
                    if (__factory.ShouldDelete == null || __factory.ShouldDelete(item))
                    {
                        this.Aliases.Remove(item);
                    }
                }
            }

            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
