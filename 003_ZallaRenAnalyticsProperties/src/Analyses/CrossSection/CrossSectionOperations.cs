/*
 * Keeps the observable list of cross-section operations for one analysis in step with a property
 * store whose channels each carry one operation, matched by ChannelId. ApplyTo passes the list,
 * with the same name filter, to ManuscriptUtilities.ForEach to copy it into another instance.
 * LoadRecordFromStoreGenerated reloads matching operations in place, creates missing ones through
 * the record factory and drops those that have no channel. The registered ApplyVariablesGenerated
 * applies variables to each stored channel as a CrossSectionOperation and writes it back.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Linq;


namespace ZallaRen.AnalyticsProperties.Analyses.CrossSection
{
    [Manuscript(Description = "Defines cross section operations")]
    public class CrossSectionOperations: PropertyChangedBase, IGeneratedApplyProperties<CrossSectionOperations>, IGeneratedApplyProperties, IGeneratedLoadRecord
    {
        public CrossSectionOperations()
        {
            // The list is created once here and the property has no setter, so every caller,
            // including ApplyTo on a target, works on this same instance.
            Operations = new ObservableCollection<CrossSectionOperation>();
        }

        [ManuscriptChannelsProperty]
        public ObservableCollection<CrossSectionOperation> Operations { get; }

        static CrossSectionOperations()
        {
            ManuscriptUtilities.RegisterApplyVariables<CrossSectionOperations>(ApplyVariablesGenerated);
        }

        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            ApplyTo((CrossSectionOperations)target, recordFactory, filter);
        }

        public virtual void ApplyTo(CrossSectionOperations target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null)            
                throw new ArgumentNullException(nameof(target));
              
            // Both lists are checked before ForEach runs; a null one throws ArgumentException
            // naming the list.
            if (filter == null || filter(this, nameof(global::ZallaRen.AnalyticsProperties.Analyses.CrossSection.CrossSectionOperations.Operations)))
            {
                var __source_Operations = Operations;
                var __target_Operations = target.Operations;
                if (__source_Operations == null)
                    throw new ArgumentException("Channel source list 'Operations' must not be null.");

                if (__target_Operations == null)
                    throw new ArgumentException("Channel target list 'Operations' must not be null.");

                ManuscriptUtilities.ForEach(__source_Operations, __target_Operations, recordFactory, filter);
            }

        }
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
        {
            // Each channel is written back into the store right after its variables are applied.
            foreach (var __channel in __store.Channels)
            {
                __channel.ApplyVariables(typeof(global::ZallaRen.AnalyticsProperties.Analyses.CrossSection.CrossSectionOperation), __variables, __converter);
                __store.StoreChannelProperties(__channel);
            }
        }

        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
        {
            LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }

        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
        {
            var __source_Operations = Operations;
            if (__source_Operations != null)
            {
                // The lookup is keyed by ChannelId with case-sensitive ordinal comparison.
                // Children with a null id are left out, so they are never reloaded or removed. Of
                // two children sharing an id, only the later one is matched.
                var __lookup_Operations = new Dictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.CrossSection.CrossSectionOperation>();
                foreach (var __child in __source_Operations)
                {
                    var _chid = __child.ChannelId;
                    if (_chid != null)
                        __lookup_Operations[_chid] = __child;
                }

                foreach (var __channel in __store.Channels)
                {
                    var _id = __channel.Id;
                    if (__lookup_Operations.TryGetValue(_id, out var __child))
                    {
                        __channel.LoadRecord<global::ZallaRen.AnalyticsProperties.Analyses.CrossSection.CrossSectionOperation>(__child, __converter, __factory);
                        // Removing the matched id means that, after the loop, the lookup holds
                        // only children that have no channel in the store.
                        __lookup_Operations.Remove(_id);
                    }
                    else
                    {
                        // Example: with operations A and B and store channels B and C, B is
                        // reloaded in place, C is created here and added, and A is left for the
                        // removal loop below. A null result from the factory skips the channel.
                        var __newChild = (global::ZallaRen.AnalyticsProperties.Analyses.CrossSection.CrossSectionOperation)__factory.Create(typeof(global::ZallaRen.AnalyticsProperties.Analyses.CrossSection.CrossSectionOperation), _id, __channel);
                        if (__newChild != null)
                        {
                            __channel.LoadRecord<global::ZallaRen.AnalyticsProperties.Analyses.CrossSection.CrossSectionOperation>(__newChild, __converter, __factory);
                            // The id is assigned after loading, so it equals the channel id
                            // whatever the load wrote, and ShouldAdd sees the finished operation.
                            __newChild.ChannelId = _id;
                            if (__factory.ShouldAdd == null || __factory.ShouldAdd(_id, __newChild))
                                __source_Operations.Add(__newChild);
                        }

                    }
                }

                foreach (var __child in __lookup_Operations.Values)
                {
                    // A factory without ShouldDelete removes every unmatched operation.
                    if (__factory.ShouldDelete == null || __factory.ShouldDelete(__child))
                        __source_Operations.Remove(__child);
                }
            }

            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }

    }
}
