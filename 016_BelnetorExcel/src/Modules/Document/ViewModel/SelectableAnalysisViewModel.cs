/*
 * A node in a selectable tree of analyses, holding a name, an analysis Guid, its parent and its
 * child nodes. The root node has a null Parent. The children are also exposed through ITreeItem as
 * a read-only collection of objects. IsSelected raises a change notification only when its value
 * actually changes. IsExpanded defaults to true and raises no notification.
 */
using ZallaRen.WpfClient.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Belnetor.Excel.Modules.Document.ViewModel
{
    public sealed class SelectableAnalysisViewModel : ViewModelBase, ITreeItem
    {
        public SelectableAnalysisViewModel(SelectableAnalysisViewModel parent, string name, Guid analysisId)
        {
            // A name is required, and null throws ArgumentNullException. The parent may be null
            // for a root node.
            Name = name ?? throw new ArgumentNullException("name");
            Parent = parent;
            AnalysisId = analysisId;
        }

        public string Name { get; }

        public Guid AnalysisId { get; }

        public ObservableCollection<SelectableAnalysisViewModel> Children { get; } = new ObservableCollection<SelectableAnalysisViewModel>();

        public bool IsSelected
        {
            get
            {
                return m_isSelected;
            }
            set
            {
                if (value != m_isSelected)
                {
                    m_isSelected = value;
                    OnPropertyChanged("IsSelected");
                }
            }
        }

        public bool IsExpanded { get; set; } = true;

        public SelectableAnalysisViewModel Parent { get; }

        /// <summary>
        /// Returns the same observable collection, so additions to Children show through this view.
        /// </summary>
        IReadOnlyCollection<object> ITreeItem.Children
        {
            get
            {
                return Children;
            }
        }

        private bool m_isSelected;
    }
}
