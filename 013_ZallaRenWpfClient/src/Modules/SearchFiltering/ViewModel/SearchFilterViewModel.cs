using System;
using System.Windows.Input;

using Prism.Commands;

using ZallaRen.EntityList;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Modules.SearchFiltering.ViewModel
{
	/// <summary>
	/// One filter of a search: its stored form, its entity list, whether it includes or excludes
	/// what the list holds, and whether it is pinned (kept when the search text changes). Removing
	/// it is asked of the filters that hold it.
	/// </summary>
	public sealed class SearchFilterViewModel : ViewModelBase
	{
		private bool m_isPinned;

		public SearchFilterViewModel(ISearchFilterDataModel filter, IEntityListViewModel entityListViewModel, ITypedFilterMruProvider? mruProvider, bool canBeRemoved, Action<SearchFilterViewModel> remove)
		{
			Filter = filter;
			EntityListViewModel = entityListViewModel;
			MruProvider = mruProvider;
			CanBeRemoved = canBeRemoved;
			RemoveCommand = new DelegateCommand(() => remove(this), () => CanBeRemoved);
		}

		public ISearchFilterDataModel Filter { get; }

		public IEntityListViewModel EntityListViewModel { get; }

		public ITypedFilterMruProvider? MruProvider { get; }

		public bool CanBeRemoved { get; }

		public ICommand RemoveCommand { get; }

		public bool IsPinned
		{
			get => m_isPinned;
			set => UpdateProperty(ref m_isPinned, value);
		}

		public bool IsExclude
		{
			get => !Filter.IsInclude;
			set
			{
				if (Filter.IsInclude == value)
				{
					Filter.IsInclude = !value;
					OnPropertyChanged(nameof(IsExclude));
					EntityListViewModel.IsSearchDirty = true;
				}
			}
		}

		public bool IsDisabled
		{
			get => Filter.IsDisabled;
			set
			{
				if (Filter.IsDisabled != value)
				{
					Filter.IsDisabled = value;
					OnPropertyChanged(nameof(IsDisabled));
					EntityListViewModel.IsSearchDirty = true;
				}
			}
		}
	}
}
