/*
 * Keeps the bar chart's row collection in step with the channel list of a ManuscriptPropertiesBase
 * store. Loading matches existing rows to store channels by id and reloads matched rows in place.
 * It creates rows for new channels through the record factory, removes rows whose channel is gone
 * when the factory allows, and then sorts the collection. ApplyTo copies rows pairwise by index
 * through ManuscriptUtilities.ForEachIndex. The variable step applies variables to each channel
 * using the RowProperties layout and writes each channel back to the store.
 */
namespace ZallaRen.AnalyticsProperties.Analyses.BarChart
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Common;
    using ZallaRen.Common;

    [ManuscriptGenerator]
    [CLSCompliant(false)]
    public class RowsProperties : PropertyChangedBase, IGeneratedApplyProperties<RowsProperties>, IGeneratedLoadRecord
    {
        static RowsProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<RowsProperties>(ApplyVariablesGenerated);
        }

        [ManuscriptChannelsProperty]
        public ObservableCollection<RowProperties> Channels { get; } = new ObservableCollection<RowProperties>();

        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            ApplyTo((RowsProperties)target, recordFactory, filter);
        }

        public virtual void ApplyTo(RowsProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null) throw new ArgumentNullException(nameof(target));

            if (filter == null || filter(this, nameof(Channels)))
            {
                var sourceProperties = Channels;
                var targetProperties = target.Channels;
                if (sourceProperties == null) throw new ArgumentException("Channel source list 'Channels' must not be null.");
                if (targetProperties == null) throw new ArgumentException("Channel target list 'Channels' must not be null.");
                // The filter is passed on as well, so per-property filtering can reach the rows
                // being copied.
                ManuscriptUtilities.ForEachIndex(sourceProperties, targetProperties, recordFactory, filter);
            }
        }

        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase store, IReadOnlyDictionary<string, DocumentVariable> variables, IConverter converter)
        {
            // Each channel is updated and stored back one at a time. The typed foreach casts each
            // item to AnalysisChannelProperties and throws if the store holds another type.
            foreach (AnalysisChannelProperties channel in store.Channels)
            {
                channel.ApplyVariables(typeof(RowProperties), variables, converter);
                store.StoreChannelProperties(channel);
            }
        }

        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase store, IConverter converter, IRecordFactory factory)
        {
            LoadRecordFromStoreGenerated(store, converter, factory);
        }

        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase store, IConverter converter, IRecordFactory factory)
        {
            var channels = Channels;
            if (channels != null)
            {
                // Maps channel id to the current row. Rows without an id are left out of the map,
                // so they are never matched or deleted as stale, stay in the collection, and are
                // still sorted. If two rows share an id, the later one wins and the earlier one is
                // left untouched.
                var existingRows = new Dictionary<string, RowProperties>();
                foreach (RowProperties row in channels)
                {
                    string rowId = row.AnalysisChannelId;
                    if (rowId != null)
                    {
                        existingRows[rowId] = row;
                    }
                }

                foreach (AnalysisChannelProperties channel in store.Channels)
                {
                    // A channel whose Id is null makes Dictionary.TryGetValue throw
                    // ArgumentNullException.
                    string channelId = channel.Id;
                    RowProperties existingRow;
                    if (existingRows.TryGetValue(channelId, out existingRow))
                    {
                        channel.LoadRecord<RowProperties>(existingRow, converter, factory);
                        // Removing the matched id leaves only stale rows in the map once the loop
                        // ends. A second channel with the same id then creates a new row instead
                        // of reloading this one.
                        existingRows.Remove(channelId);
                    }
                    else
                    {
                        // A null result from factory.Create skips the channel. The row is loaded
                        // before its id is set and before ShouldAdd runs, so the predicate sees a
                        // loaded row.
                        var createdRow = (RowProperties)factory.Create(typeof(RowProperties), channelId, channel);
                        if (createdRow != null)
                        {
                            channel.LoadRecord<RowProperties>(createdRow, converter, factory);
                            createdRow.AnalysisChannelId = channelId;
                            // A null ShouldAdd means every created row is added.
                            if (factory.ShouldAdd == null || factory.ShouldAdd(channelId, createdRow))
                            {
                                channels.Add(createdRow);
                            }
                        }
                    }
                }

                // Rows still in the map had no matching channel in the store. A null ShouldDelete
                // removes them all, while a false result keeps that row.
                foreach (RowProperties staleRow in existingRows.Values)
                {
                    if (factory.ShouldDelete == null || factory.ShouldDelete(staleRow))
                    {
                        channels.Remove(staleRow);
                    }
                }

                // Sorting after all additions and removals means newly appended rows are placed by
                // OrderedChannelSorter instead of staying at the end.
                OrderedChannelSorter.Sort(channels);
            }

            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
