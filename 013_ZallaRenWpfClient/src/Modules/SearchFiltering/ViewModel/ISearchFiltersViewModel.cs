/*
 * View model contract for a set of search filters. Filters is the observable list the UI binds to,
 * and TemporaryFilters and PinnedFilters are two further enumerations of filters. AttachFilter
 * adds a filter asynchronously with its MRU provider, while ApplyDefaultFilters and
 * LoadExplicitFilterSet fill the set. Events report value changes, clears and loads.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

using ZallaRen.Common;
using ZallaRen.EntityList;

namespace ZallaRen.WpfClient.Modules.SearchFiltering.ViewModel
{
    public interface ISearchFiltersViewModel : INotifyPropertyChanged
	{
		event EventHandler AnyFilterValueChangedEvent;
		event EventHandler FiltersCleared;
		event EventHandler FiltersLoaded;

		bool IsSearchDirty { get; set; }
		
		/// <summary>
		/// Each entity list is paired with an allowFilter flag.
		/// </summary>
		IEnumerable<(IEntityList entityList, bool allowFilter)> GetEntityLists();
		/// <summary>
		/// canBeRemoved defaults to true when a caller omits it.
		/// </summary>
		Task<SearchFilterViewModel> AttachFilter(ISearchFilterDataModel filter, ITypedFilterMruProvider provider, bool canBeRemoved = true);
	    Task ApplyDefaultFilters();

        IEnumerable<SearchFilterViewModel> TemporaryFilters { get; }
		IEnumerable<SearchFilterViewModel> PinnedFilters { get; }
		ObservableCollection<SearchFilterViewModel> Filters { get; }

		ICommand ClearCommand { get; }
		ICommand LoadCommand { get; }
		ICommand SaveCommand { get; }

	    Task LoadExplicitFilterSet(Mri mru);

	    bool IsInitialized { get; }
	}
}
