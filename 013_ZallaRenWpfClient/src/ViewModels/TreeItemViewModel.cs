using System.Collections.Generic;
using System.Collections.Specialized;
using ZallaRen.Common.Collections;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.Modules.FileStore.ViewModels;

namespace ZallaRen.WpfClient.ViewModels
{
	/// <summary>
	/// A node of a tree view: its name, its children (each child added takes this node as its
	/// <see cref="Parent"/>) and whether it is expanded and selected.
	/// </summary>
	public abstract class TreeItemViewModel : PropertyChangedBase
	{
		private bool m_isExpanded;
		private bool m_isSelected;

		protected TreeItemViewModel(IEnumerable<TreeItemViewModel> children)
		{
			Children = new MultipleChangeObservableCollection<TreeItemViewModel>();
			Children.CollectionChanged += OnChildrenChanged;
			foreach (var child in children)
				Children.Add(child);
		}

		public abstract string Name { get; }

		/// <summary>
		/// The name, ordered with the numbers in it compared by value.
		/// </summary>
		public NumericallyOrderedString NumericallyOrderableName => new NumericallyOrderedString(Name);

		public TreeItemViewModel? Parent { get; private set; }

		public MultipleChangeObservableCollection<TreeItemViewModel> Children { get; }

		public bool IsExpanded
		{
			get => m_isExpanded;
			set
			{
				if (UpdateProperty(ref m_isExpanded, value))
					OnIsExpandedChanged();
			}
		}

		public bool IsSelected
		{
			get => m_isSelected;
			set => UpdateProperty(ref m_isSelected, value);
		}

		protected virtual void OnIsExpandedChanged()
		{
		}

		private void OnChildrenChanged(object? sender, NotifyCollectionChangedEventArgs e)
		{
			if (e.OldItems != null)
			{
				foreach (TreeItemViewModel child in e.OldItems)
				{
					if (child.Parent == this)
						child.Parent = null;
				}
			}

			// A reset (many changes at once) names no items: every child takes this parent.
			var added = e.Action == NotifyCollectionChangedAction.Reset ? Children : e.NewItems;
			if (added != null)
			{
				foreach (TreeItemViewModel child in added)
					child.Parent = this;
			}
		}
	}
}
