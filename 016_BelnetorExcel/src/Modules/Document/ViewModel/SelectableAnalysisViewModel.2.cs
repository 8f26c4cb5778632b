using ZallaRen.WpfClient.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

#nullable enable

namespace Belnetor.Excel.Modules.Document.ViewModel
{
    /// <summary> YWeights view or class analysis. </summary>
    [SuppressMessage("Design", "MEN226:Use element initializers")]
    [DebuggerDisplay("{Name}")]
    public sealed class SelectableAnalysisViewModel : ViewModelBase, ITreeItem
    {
        /// <summary> Constructor. </summary>
        public SelectableAnalysisViewModel(SelectableAnalysisViewModel? parent, string name, Guid analysisId)
        {
            // Name is required; parent may be null for a root item.
            Name = name ?? throw new ArgumentNullException(nameof(name));
            Parent = parent;
            AnalysisId = analysisId;
        }

        /// <summary> Name of the view analysis or class definition. </summary>
        public string Name { get; }

        /// <summary> Unique ID of view or class analysis. </summary>
        public Guid AnalysisId { get; }

        /// <summary> Whether the item is selected. </summary>
        public bool IsSelected
        {
            get => m_isSelected;
            set
            {
                // Raising the notification only on a real change avoids redundant binding updates
                // and feedback loops between the tree and the model.
                if (value != m_isSelected)
                {
                    m_isSelected = value;
                    OnPropertyChanged(nameof(IsSelected));
                }
            }
        }

        /// <summary> Nested structures here. Only used for reports. </summary>
        public ObservableCollection<SelectableAnalysisViewModel> Children { get; } = new ObservableCollection<SelectableAnalysisViewModel>();

        /// <inheritdoc/>
        public SelectableAnalysisViewModel? Parent { get; }

        /// <inheritdoc/>
        public bool IsExpanded { get; set; } = true;

        /// <summary>
        /// Defaults to false, so new items start unselected.
        /// </summary>
        private bool m_isSelected;

        #region AS ITreeItem

        /// <inheritdoc/>
        IReadOnlyCollection<object> ITreeItem.Children => Children;

        #endregion
    }
}
