using System;
using System.Collections.ObjectModel;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.Scalar;
using ZallaRen.Common;

namespace ZallaRen.AnalyticsProperties.Analyses.Scalar
{
    /// <summary>
    /// Collection of scalar label analyses.
    /// </summary>
    public class ScalarLabels : PropertyChangedBase, IGeneratedApplyProperties<ScalarLabels>, IGeneratedApplyProperties, IGeneratedLoadRecord
    {
        #region Properties

        /// <summary>
        /// Gets the scalar channel labels that apply to the analysis of the channel with their associated properties.
        /// </summary>
        [ManuscriptChannelsProperty]
        public ObservableCollection<ScalarLabel> Labels { get; } = new ObservableCollection<ScalarLabel>();

        #endregion Properties

        /// <summary>
        /// Registers the channel properties so that the apply variables methods work.
        /// </summary>
        static ScalarLabels() => ManuscriptUtilities.RegisterApplyVariables<ScalarLabels>(ApplyVariablesGenerated);

        /// <summary>
        /// Copies all this channel collections properties into another.
        /// </summary>
        /// <param name="target">The target properties to change.</param>
        /// <param name="recordFactory">Used to create any new target channel instances.</param>
        /// <param name="filter">Optional filter that allows client code to decide whether the property should be set, should take the source channel item (target for this class) and the property name as parameters.</param>
        /// <exception cref="System.ArgumentNullException">target</exception>
        void global::ZallaRen.AnalyticsProperties.IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter) => ApplyTo((ScalarLabels)target, recordFactory, filter);
        public virtual void ApplyTo(ScalarLabels target, IRecordFactory recordFactory, Func<object, string, bool>? filter = null)
        {
            _ = target ?? throw new ArgumentNullException(nameof(target));

            // The filter is asked once for the whole Labels collection. False skips every label.
            if (filter is null || filter(this, nameof(Labels)))
            {
                var l1 = Labels;
                var l0 = target.Labels;
                if (l1 is null)
                {
                    throw new ArgumentException("Channel source list \'Labels\' must not be null.");
                }

                if (l0 is null)
                {
                    throw new ArgumentException("Channel target list \'Labels\' must not be null.");
                }

                // Matching, creating and copying the labels is left to
                // ManuscriptUtilities.ForEach, which gets the same recordFactory and filter.
                ManuscriptUtilities.ForEach(l1, l0, recordFactory, filter);
            }
        }

        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, System.Collections.Generic.IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
        {

            // Each stored channel has its variables applied against ScalarLabel's properties and
            // is then written back to the store.
            foreach (var channel in __store.Channels)
            {
                channel.ApplyVariables(typeof(ScalarLabel), __variables, __converter);
                __store.StoreChannelProperties(channel);
            }
        }

        void global::ZallaRen.AnalyticsProperties.IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory) => LoadRecordFromStoreGenerated(__store, __converter, __factory);
        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
        {
            var items = Labels;
            if (items != null)
            {
                // Labels with a null Id are left out, so loading never updates or removes them.
                // With duplicate ids the later label wins.
                var itemsDict = new System.Collections.Generic.Dictionary<string, ScalarLabel>(); // based on ids since they have to be unique in collections
                foreach (var ve in items)
                {
                    var vk = ve.Id;
                    if (vk != null)
                    {
                        itemsDict[vk] = ve;
                    }
                }
                foreach (var channel in __store.Channels)
                {
                    // A null channel Id makes TryGetValue throw ArgumentNullException.
                    var key = channel.Id;
                    ScalarLabel item;
                    if (itemsDict.TryGetValue(key, out item))
                    {
                        channel.LoadRecord(item, __converter, __factory);
                        // Example: labels X and Y with stored channels Y and Z. Y is reloaded, Z
                        // is created and added, and X remains here for deletion.
                        itemsDict.Remove(key);
                    }
                    else
                    {
                        var newItem = (ScalarLabel)__factory.Create(typeof(ScalarLabel), key, channel);
                        if (newItem is not null)
                        {
                            channel.LoadRecord(newItem, __converter, __factory);
                            // Set after LoadRecord, so the key wins over anything the load wrote.
                            newItem.Id = key;
                            // With no ShouldAdd delegate, the new label is always added.
                            if (__factory.ShouldAdd?.Invoke(key, newItem) ?? true)
                            {
                                items.Add(newItem);
                            }
                        }
                    }
                }
                foreach (var item in itemsDict.Values)
                {
                    // With no ShouldDelete delegate, every unmatched label is removed.
                    if (__factory.ShouldDelete?.Invoke(item) ?? true)
                    {
                        items.Remove(item);
                    }
                }
            }
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
