/*
 * Edits a custom weight definition for an index builder, where a string indexer reads and writes
 * the weight stored in CustomWeights for an analysis channel id. Any change to the weights
 * collection or to a weight item raises "Item[]" so indexer bindings refresh, and item weight
 * changes are also pushed to the index builder's list channels. IEditableObject tracks editing,
 * and a new item stops being new once an edit ends with a non-default start time or a nonzero
 * weight.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.IndexBuilder;
using ZallaRen.Common.Collections;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Documents
{
    public sealed class CustomWeightViewDefinition : CustomWeightDefinition, IViewModelNewItem, IEditableObject
    {
        private readonly IIndexBuilderChannelProperties m_indexBuilder;
        private bool m_isBeingEdited;
        private bool m_isNewItem;

        public CustomWeightViewDefinition(IIndexBuilderChannelProperties indexBuilder)
        {
            // Subscribed at construction, so weights added later, through SetWeight or directly,
            // are observed.
            CustomWeights.ItemChanged += HandleWeightItemChanged;
            CustomWeights.CollectionChanged += HandleWeightsChanged;
            m_indexBuilder = indexBuilder;
        }

        public double this[string analysisChannelId]
        {
            // An id with no entry reads as 0, so a missing weight and a zero weight look the same
            // to the view.
            get => CustomWeights.FirstOrDefault(item => item.WeightChannelId == analysisChannelId)?.Weight ?? 0;
            set
            {
                // Setting a weight for an id that matches none of the index builder's channels
                // does nothing and opens no undo transaction.
                var channel = m_indexBuilder.Channels.FirstOrDefault(c => c.AnalysisChannelId == analysisChannelId);
                if (channel != null)
                {
                    using var t = new ManuscriptViewModelUndoTransaction(m_indexBuilder.Document, "Changed weight.");
                    SetWeight(channel, value);
                    // A list member whose weight is edited directly is marked custom; list
                    // channels and channels outside any list are left as they are.
                    if (!channel.IsList && channel.ListId != null && !channel.IsCustom)
                        channel.IsCustom = true;

                    t.Commit();
                }
            }
        }

        public void SetWeight(IndexBuilderChannelViewProperties channel, double value)
        {
            var currentItem = CustomWeights.FirstOrDefault(item => item.WeightChannelId == channel.AnalysisChannelId);
            if (currentItem != null)
            {
                // An existing entry is changed in place; list channels are then updated from the
                // ItemChanged handler, not here.
                currentItem.Weight = value;
                return;
            }

            CustomWeights.Add(new CustomChannelWeight { WeightChannelId = channel.AnalysisChannelId, Weight = value });

            m_indexBuilder.UpdateListChannelsCustomWeight(channel.AnalysisChannelId, this, value);
        }

        private void HandleWeightItemChanged(object sender, NotifyCollectionItemChangedEventArgs<CustomChannelWeight> e)
        {
            m_indexBuilder.UpdateListChannelsCustomWeight(e.Item.WeightChannelId, this, e.Item.Weight);
            OnPropertyChanged("Item[]");
        }

        private void HandleWeightsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("Item[]");
        }

        public bool IsNewItem
        {
            get => m_isNewItem;
            set
            {
                if (value != m_isNewItem)
                {
                    m_isNewItem = value;
                    if (value)
                        StartTime = new DateTime(1900, 1, 1);

                    OnPropertyChanged(nameof(IsNewItem));
                }
            }
        }

        public bool IsBeingEdited
        {
            get => m_isBeingEdited;
            private set => UpdateProperty(ref m_isBeingEdited, value);
        }

        void IEditableObject.BeginEdit() => IsBeingEdited = true;
        void IEditableObject.CancelEdit() => IsBeingEdited = false;

        void IEditableObject.EndEdit()
        {
            IsBeingEdited = false;
            // Ending an edit clears IsNewItem only when something differs from the new-item
            // defaults.
            if (IsNewItem && HasChanges())
                IsNewItem = false;
        }

        private bool HasChanges()
        {
            if (StartTime != new DateTime(1900, 1, 1))
                return true;

            // Example: StartTime still 1 Jan 1900 and weights 0 and 0.5 gives true; all weights 0,
            // or no weights, gives false.
            return CustomWeights.Any(w => w.Weight != 0);
        }
    }
}
