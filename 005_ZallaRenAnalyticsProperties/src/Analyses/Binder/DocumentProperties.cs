/*
 * Holds a document's list of block channels and raises one DocumentChanged event per batch of
 * edits. The constructor hooks HandleChange into change listening. Between BeginChange and
 * EndChange, changes only set a flag, and EndChange raises the event once if that flag is set.
 * ApplyTo copies the channel list into another instance. LoadRecordFromStoreGenerated reconciles
 * the live list with the store's channels by id, then sorts it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.Binder
{
    public class DocumentProperties : PropertyChangedBase, IGeneratedApplyProperties<DocumentProperties>, IGeneratedApplyProperties, IGeneratedLoadRecord
    {
        /// <summary>
        /// True between BeginChange and EndChange; while set, HandleChange records changes instead
        /// of raising them.
        /// </summary>
        private bool m_changing;
        /// <summary>
        /// Set when a change arrives during a batch; EndChange reads it to decide whether to raise
        /// a single event.
        /// </summary>
        private bool m_anyChanges;

        public DocumentProperties()
        {
            // Registers HandleChange as the callback for change notifications reported for this
            // instance.
            PropertyChangeListener.Listen(this, HandleChange);
        }

        [ManuscriptChannelsProperty]
        public ObservableCollection<BlockProperties> Channels { get; } = new ObservableCollection<BlockProperties>();

        /// <summary>
        /// The flag is one bool, so batches don't nest: the first EndChange ends batching no matter
        /// how many BeginChange calls came before it.
        /// </summary>
        public void BeginChange()
        {
            m_changing = true;
            m_anyChanges = false;
        }

        /// <summary>
        /// For example, three property changes inside a batch yield one DocumentChanged here, and
        /// an empty batch yields none.
        /// </summary>
        public void EndChange()
        {
            m_changing = false;

            if (m_anyChanges)
            {
                OnDocumentChanged();
            }

            m_anyChanges = false;
        }

        public bool IsEmpty => Channels.Count == 0;

        public event EventHandler<EventArgs> DocumentChanged;

        protected virtual void OnDocumentChanged()
        {
            DocumentChanged?.Invoke(this, EventArgs.Empty);
            // IsEmpty is computed from Channels.Count and has no setter, so it is announced here
            // on every document change, batched or not.
            OnPropertyChanged(nameof(IsEmpty));
        }

        private void HandleChange(
            IReadOnlyCollection<string> path,
            IReadOnlyCollection<object> itemsInPath,
            string propertyName,
            object source)
        {
            // The path, items, name and source are ignored; any change counts the same.
            if (m_changing)
            {
                m_anyChanges = true;
                return;
            }

            OnDocumentChanged();
        }

        static DocumentProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<DocumentProperties>(ApplyVariablesGenerated);
        }

        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            // A target that isn't a DocumentProperties throws InvalidCastException here; a null
            // target passes the cast and is rejected in ApplyTo.
            ApplyTo((DocumentProperties)target, recordFactory, filter);
        }

        public virtual void ApplyTo(DocumentProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // A null filter copies everything; otherwise the filter is asked with this instance
            // and the property name.
            if (filter == null || filter(this, nameof(Channels)))
            {
                ObservableCollection<BlockProperties> sourceChannels = Channels;
                ObservableCollection<BlockProperties> targetChannels = target.Channels;

                if (sourceChannels == null)
                {
                    throw new ArgumentException("Channel source list 'Channels' must not be null.");
                }

                if (targetChannels == null)
                {
                    throw new ArgumentException("Channel target list 'Channels' must not be null.");
                }

                ManuscriptUtilities.ForEachIndex<BlockProperties>(sourceChannels, targetChannels, recordFactory, filter);
            }
        }

        private static void ApplyVariablesGenerated(
            ManuscriptPropertiesBase store,
            IReadOnlyDictionary<string, DocumentVariable> variables,
            IConverter converter)
        {
            // Each stored channel gets variables applied as BlockProperties and is then written
            // back to the store.
            foreach (AnalysisChannelProperties channel in store.Channels)
            {
                channel.ApplyVariables(typeof(BlockProperties), variables, converter);
                store.StoreChannelProperties(channel);
            }
        }

        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase store, IConverter converter, IRecordFactory factory)
        {
            LoadRecordFromStoreGenerated(store, converter, factory);
        }

        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase store, IConverter converter, IRecordFactory factory)
        {
            ObservableCollection<BlockProperties> channels = Channels;

            if (channels != null)
            {
                // Maps id to live channel. Channels with a null id are left out, so they are
                // neither matched nor removed below; with duplicate ids the later channel takes
                // the key.
                Dictionary<string, BlockProperties> existing = new Dictionary<string, BlockProperties>();

                foreach (BlockProperties channel in channels)
                {
                    string id = channel.AnalysisChannelId;
                    if (id != null)
                    {
                        existing[id] = channel;
                    }
                }

                foreach (AnalysisChannelProperties stored in store.Channels)
                {
                    string id = stored.Id;

                    if (existing.TryGetValue(id, out BlockProperties match))
                    {
                        stored.LoadRecord<BlockProperties>(match, converter, factory);
                        // Removing the match marks it as kept; whatever stays in the map has no
                        // stored counterpart.
                        existing.Remove(id);
                    }
                    else
                    {
                        // Example: live A,B and stored B,C. B is reloaded in place, C is created
                        // here and added if ShouldAdd allows, and A stays in the map for deletion.
                        BlockProperties created = (BlockProperties)factory.Create(typeof(BlockProperties), id, stored);
                        if (created != null)
                        {
                            stored.LoadRecord<BlockProperties>(created, converter, factory);
                            created.AnalysisChannelId = id;

                            // A null ShouldAdd means always add; a created channel refused here is
                            // dropped.
                            if (factory.ShouldAdd == null || factory.ShouldAdd(id, created))
                            {
                                channels.Add(created);
                            }
                        }
                    }
                }

                foreach (BlockProperties removed in existing.Values)
                {
                    // A null ShouldDelete removes every unmatched channel.
                    if (factory.ShouldDelete == null || factory.ShouldDelete(removed))
                    {
                        channels.Remove(removed);
                    }
                }

                OrderedChannelSorter.Sort<BlockProperties>(channels);
            }

            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
