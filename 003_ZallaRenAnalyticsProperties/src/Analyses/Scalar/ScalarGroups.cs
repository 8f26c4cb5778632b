using System;
using System.Collections.ObjectModel;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.Scalar;
using ZallaRen.Common;

namespace ZallaRen.AnalyticsProperties.Analyses.Scalar
{
    /// <summary>
    /// Collection of scalar analysis groups.
    /// </summary>
    public class ScalarGroups : PropertyChangedBase, IGeneratedApplyProperties<ScalarGroups>, IGeneratedApplyProperties, IGeneratedLoadRecord
    {
        #region Properties

        /// <summary>
        /// Gets the scalar groups that apply to the analysis of the group with their associated properties.
        /// </summary>
        [ManuscriptChannelsProperty]
        public ObservableCollection<ScalarGroup> Groups { get; } = new ObservableCollection<ScalarGroup>();

        #endregion Properties

        /// <summary>
        /// Registers the channel properties so that the apply variables methods work.
        /// </summary>
        static ScalarGroups() => ManuscriptUtilities.RegisterApplyVariables<ScalarGroups>(ApplyVariablesGenerated);

        /// <summary>
        /// Copies all this channel collections properties into another.
        /// </summary>
        /// <param name="target">The target properties to change.</param>
        /// <param name="recordFactory">Used to create any new target channel instances.</param>
        /// <param name="filter">Optional filter that allows client code to decide whether the property should be set, should take the source channel item (target for this class) and the property name as parameters.</param>
        /// <exception cref="System.ArgumentNullException">target</exception>
        void global::ZallaRen.AnalyticsProperties.IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter) => ApplyTo((ScalarGroups)target, recordFactory, filter);
        public virtual void ApplyTo(ScalarGroups target, IRecordFactory recordFactory, Func<object, string, bool>? filter = null)
        {
            _ = target ?? throw new ArgumentNullException(nameof(target));

            // The filter is asked once for the whole Groups collection. False skips every group.
            if (filter is null || filter(this, nameof(Groups)))
            {
                var l1 = Groups;
                var l0 = target.Groups;
                if (l1 is null)
                {
                    throw new ArgumentException("Channel source list \'Groups\' must not be null.");
                }

                if (l0 is null)
                {
                    throw new ArgumentException("Channel target list \'Groups\' must not be null.");
                }

                // Matching, creating and copying the groups is left to
                // ManuscriptUtilities.ForEach, which gets the same recordFactory and filter.
                ManuscriptUtilities.ForEach(l1, l0, recordFactory, filter);
            }
        }

        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, System.Collections.Generic.IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
        {

            // Each stored channel has its variables applied against ScalarGroup's properties and
            // is then written back to the store.
            foreach (var channel in __store.Channels)
            {
                channel.ApplyVariables(typeof(ScalarGroup), __variables, __converter);
                __store.StoreChannelProperties(channel);
            }
        }

        void global::ZallaRen.AnalyticsProperties.IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory) => LoadRecordFromStoreGenerated(__store, __converter, __factory);
        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
        {
            var items = Groups;
            if (items != null)
            {
                // Groups with a null ChannelId are left out, so loading never updates or removes
                // them. With duplicate ids the later group wins, and the earlier one is left
                // untouched.
                var itemsDict = new System.Collections.Generic.Dictionary<string, ScalarGroup>(); // based on ids since they have to be unique in collections
                foreach (var ve in items)
                {
                    var vk = ve.ChannelId;
                    if (vk != null)
                    {
                        itemsDict[vk] = ve;
                    }
                }
                // Example: groups A and B with stored channels B and C. B is reloaded, C is
                // created and added, and A is left for the deletion pass.
                foreach (var channel in __store.Channels)
                {
                    var key = channel.Id;
                    ScalarGroup item;
                    // A null channel Id makes TryGetValue throw ArgumentNullException.
                    if (itemsDict.TryGetValue(key, out item))
                    {
                        channel.LoadRecord(item, __converter, __factory);
                        // Removing the match leaves only groups without a stored channel for the
                        // deletion pass. A repeated channel Id then creates a new group.
                        itemsDict.Remove(key);
                    }
                    else
                    {
                        var newItem = (ScalarGroup)__factory.Create(typeof(ScalarGroup), key, channel);
                        if (newItem is not null)
                        {
                            channel.LoadRecord(newItem, __converter, __factory);
                            // Set after LoadRecord, so the key wins over anything the load wrote.
                            newItem.ChannelId = key;
                            // With no ShouldAdd delegate, the new group is always added.
                            if (__factory.ShouldAdd?.Invoke(key, newItem) ?? true)
                            {
                                items.Add(newItem);
                            }
                        }
                    }
                }
                foreach (var item in itemsDict.Values)
                {
                    // With no ShouldDelete delegate, every unmatched group is removed.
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
