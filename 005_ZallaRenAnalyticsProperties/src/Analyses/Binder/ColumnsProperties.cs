/*
 * Holds a list of TableColumnProperties children and keeps it in step with the channel list of a
 * store. Variable resolution runs for each child in the store and writes that child back. Loading
 * reconciles the live list against the store by analysis channel id: it reuses, creates and
 * removes children through the record factory, then sorts the list. ApplyTo hands the source and
 * target lists to ManuscriptUtilities.ForEachIndex.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;

namespace ZallaRen.AnalyticsProperties.Analyses.Binder
{
    public class ColumnsProperties : ZallaRen.AnalyticsProperties.PropertyChangedBase, IGeneratedApplyProperties<ColumnsProperties>, IGeneratedApplyProperties, IGeneratedLoadRecord
    {
        static ColumnsProperties()
        {
            ZallaRen.AnalyticsProperties.ManuscriptUtilities.RegisterApplyVariables<global::ZallaRen.AnalyticsProperties.Analyses.Binder.ColumnsProperties>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Get-only and initialized here, so the list object is never replaced; the load edits it
        /// in place.
        /// </summary>
        [ManuscriptChannelsProperty()]
        public ObservableCollection<global::ZallaRen.AnalyticsProperties.Analyses.Binder.TableColumnProperties> Channels { get; } = new ObservableCollection<global::ZallaRen.AnalyticsProperties.Analyses.Binder.TableColumnProperties>();

        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            ApplyTo((global::ZallaRen.AnalyticsProperties.Analyses.Binder.ColumnsProperties)target, recordFactory, filter);
        }

        /// <summary>
        /// The filter is checked once for "Channels" as a whole and then passed on to ForEachIndex
        /// together with the factory. Both lists must be non-null, otherwise ArgumentException is
        /// thrown.
        /// </summary>
        public virtual void ApplyTo(global::ZallaRen.AnalyticsProperties.Analyses.Binder.ColumnsProperties target, global::ZallaRen.AnalyticsProperties.IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            if (filter == null || filter(this, "Channels"))
            {
                ObservableCollection<global::ZallaRen.AnalyticsProperties.Analyses.Binder.TableColumnProperties> sourceChannels = Channels;
                ObservableCollection<global::ZallaRen.AnalyticsProperties.Analyses.Binder.TableColumnProperties> targetChannels = target.Channels;
                if (sourceChannels == null)
                {
                    throw new ArgumentException("Channel source list 'Channels' must not be null.");
                }
                if (targetChannels == null)
                {
                    throw new ArgumentException("Channel target list 'Channels' must not be null.");
                }
                ManuscriptUtilities.ForEachIndex(sourceChannels, targetChannels, recordFactory, filter);
            }
        }

        /// <summary>
        /// Each store child has variables applied under the column type and is then written back
        /// with StoreChannelProperties, so resolved values are in the store before a load reads
        /// them.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
        {
            foreach (var child in __store.Channels)
            {
                child.ApplyVariables(typeof(global::ZallaRen.AnalyticsProperties.Analyses.Binder.TableColumnProperties), __variables, __converter);
                __store.StoreChannelProperties(child);
            }
        }

        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
        {
            LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }

        /// <summary>
        /// Reconciles the list by id. Example: with live children A and B and store channels B and
        /// C, B is reloaded in place, and C is created by the factory, loaded, given id C and added
        /// if ShouldAdd allows. A is removed if ShouldDelete allows, and then the list is sorted.
        /// </summary>
        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
        {
            {
                ObservableCollection<global::ZallaRen.AnalyticsProperties.Analyses.Binder.TableColumnProperties> sourceChannels = Channels;
                if (sourceChannels != null)
                {
                    // Children with a null id are not tracked, so they are neither reloaded nor
                    // removed. With duplicate ids the later child takes the slot, and the earlier
                    // ones are likewise left alone.
                    Dictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.Binder.TableColumnProperties> toRemove = new Dictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.Binder.TableColumnProperties>();
                    foreach (var child in sourceChannels)
                    {
                        string childId = ((global::ZallaRen.AnalyticsProperties.ChannelPropertiesBase)child).AnalysisChannelId;
                        if (childId != null)
                        {
                            toRemove[childId] = child;
                        }
                    }
                    foreach (var child in __store.Channels)
                    {
                        // Used as a dictionary key, so a store channel id must not be null.
                        string childId = child.Id;
                        global::ZallaRen.AnalyticsProperties.Analyses.Binder.TableColumnProperties found;
                        if (toRemove.TryGetValue(childId, out found))
                        {
                            child.LoadRecord(found, __converter, __factory);
                            // Removing the matched id means that a second store channel with the
                            // same id gets a newly created child.
                            toRemove.Remove(childId);
                        }
                        else 
                        {
                            TableColumnProperties toAdd = (TableColumnProperties)__factory.Create(typeof(global::ZallaRen.AnalyticsProperties.Analyses.Binder.TableColumnProperties), childId, child);
                            // A null result from the factory skips this channel.
                            if (toAdd != null)
                            {
                                child.LoadRecord(toAdd, __converter, __factory);
                                ((global::ZallaRen.AnalyticsProperties.ChannelPropertiesBase)toAdd).AnalysisChannelId = childId;
                                // The id is set before ShouldAdd runs, so the callback can read
                                // it; a child that the callback rejects is dropped.
                                if (__factory.ShouldAdd == null || __factory.ShouldAdd(childId, toAdd))
                                {
                                    sourceChannels.Add(toAdd);
                                }
                            }
                        }
                    }
                    // Whatever remains had no matching store channel; a ShouldDelete that returns
                    // false keeps that child in the list.
                    foreach (var removeMe in toRemove.Values)
                    {
                        if (__factory.ShouldDelete == null || __factory.ShouldDelete(removeMe))
                        {
                            sourceChannels.Remove(removeMe);
                        }
                    }
                    // Runs after the adds and removals, so children appended during this load are
                    // placed by the sorter together with the existing ones.
                    global::ZallaRen.AnalyticsProperties.OrderedChannelSorter.Sort<global::ZallaRen.AnalyticsProperties.Analyses.Binder.TableColumnProperties>(sourceChannels);
                }
            }
    
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
