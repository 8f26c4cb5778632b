/*
 * Owns the collection of filter view models for one search and turns it into the entity lists the
 * search sends. Every change to the collection, and every value change a filter reports through
 * its entity list's dirty event, marks the search dirty and raises AnyFilterValueChangedEvent.
 * Filters are added only through AttachFilter, which wires up that event; loaded and default
 * filters are pinned after they are attached. ApplyDefaultFilters sets IsInitialized even when
 * loading fails.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

using Prism.Commands;

using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.EntityList;
using ZallaRen.WpfClient.Modules.SearchFiltering.ViewModel.FilterStorage;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Modules.SearchFiltering.ViewModel
{
	/// <summary>
	/// The filters of one search view. Each filter that is switched on hands its entity list to the
	/// search with its include flag (<see cref="GetEntityLists"/>); the search narrows its request by
	/// them. Filters come from the defaults that the <see cref="DefaultFilterOption"/> names, from
	/// a stored filter set, from the search's suggestions (<see cref="SetFilters"/>) and from the
	/// selected entities (<see cref="FindFilterActions"/>, <see cref="CombineFilter"/>). Pinned
	/// filters stay when the search text changes; the others are temporary.
	/// </summary>
	public sealed class SearchFiltersViewModel : ViewModelBase, ISearchFiltersViewModel
	{
		private readonly DefaultFilterOption m_defaultFilterOption;
		private readonly IEntityListDirectory m_directory;
		private readonly ISearchFilterGroupSettings m_groupSettings;
		/// <summary>
		/// A factory, so a storage controller is created for each load or save dialog.
		/// </summary>
		private readonly Func<ISearchFilterStorageController> m_storage;
		private readonly IResolver m_resolver;
		private readonly IErrorSink m_errorSink;
		private bool m_isSearchDirty;

		public SearchFiltersViewModel(DefaultFilterOption defaultFilterOption, IEntityListDirectory directory, ISearchFilterGroupSettings groupSettings,
			Func<ISearchFilterStorageController> storage, IResolver resolver, IErrorSink errorSink)
		{
			m_defaultFilterOption = defaultFilterOption;
			m_directory = directory;
			m_groupSettings = groupSettings;
			m_storage = storage;
			m_resolver = resolver;
			m_errorSink = errorSink;
			// Subscribed before any filter exists, so every add, remove or clear marks the search
			// dirty.
			Filters.CollectionChanged += HandleFiltersChanged;
			ClearCommand = new DelegateCommand(Clear);
			LoadCommand = new DelegateCommand(Load);
			SaveCommand = new DelegateCommand(Save);
		}

		public event EventHandler? AnyFilterValueChangedEvent;
		public event EventHandler? FiltersCleared;
		public event EventHandler? FiltersLoaded;

		public ObservableCollection<SearchFilterViewModel> Filters { get; } = new();

		public IEnumerable<SearchFilterViewModel> TemporaryFilters => Filters.Where(f => !f.IsPinned);

		public IEnumerable<SearchFilterViewModel> PinnedFilters => Filters.Where(f => f.IsPinned);

		public ICommand ClearCommand { get; }
		public ICommand LoadCommand { get; }
		public ICommand SaveCommand { get; }

		public bool IsInitialized { get; private set; }

		public bool IsSearchDirty
		{
			get => m_isSearchDirty;
			set => UpdateProperty(ref m_isSearchDirty, value);
		}

		/// <summary>
		/// Disabled filters are left out; the flag is true for including filters and false for
		/// excluding ones. ToList takes a snapshot, so later collection changes do not alter the
		/// result.
		/// </summary>
		public IEnumerable<(IEntityList entityList, bool allowFilter)> GetEntityLists() =>
			Filters.Where(f => !f.IsDisabled)
				.Select(f => (f.EntityListViewModel.DataModel.EntityList, !f.IsExclude))
				.ToList();

		/// <summary>
		/// Matches on the list's name with an exact, case-sensitive comparison.
		/// </summary>
		public bool IsFilterDefined(string category) => Filters.Any(f => f.EntityListViewModel.DataModel.Name == category);

		public async Task<SearchFilterViewModel> AttachFilter(ISearchFilterDataModel filter, ITypedFilterMruProvider provider, bool canBeRemoved = true)
		{
			var entityList = new EntityListViewModel();
			await entityList.Initialize(filter.EntityList).ConfigureAwait(true);
			// Value changes inside the filter reach the search as a dirty mark, just like
			// collection changes do.
			entityList.OnSearchFilterDirtyEvent += (_, _) => MarkDirty();
			// The filter removes itself through this callback, and that removal marks the search
			// dirty through the collection event.
			var viewModel = new SearchFilterViewModel(filter, entityList, provider, canBeRemoved, f => Filters.Remove(f));
			Filters.Add(viewModel);
			return viewModel;
		}

		/// <summary>
		/// Sets a temporary filter per attribute to the given values, replacing a filter that the
		/// attribute already has; an empty value list stands for "any value". Gives false when there
		/// was nothing to set.
		/// </summary>
		public async Task<bool> SetFilters(IEnumerable<(string attribute, IReadOnlyList<string> values)>? filters)
		{
			if (filters == null)
				return false;

			var any = false;
			foreach (var (attribute, values) in filters)
			{
				// Existing filters on the attribute are removed whether or not they are pinned or
				// removable, and one new temporary filter takes their place.
				foreach (var existing in Filters.Where(f => f.EntityListViewModel.DataModel.Name == attribute).ToList())
					Filters.Remove(existing);

				var model = await m_directory.CreateNew(attribute, values).ConfigureAwait(true);
				// Attached with no MRU provider and removable by default.
				await AttachFilter(new SearchFilterDataModel(model), null!).ConfigureAwait(true);
				any = true;
			}
			return any;
		}

		/// <summary>
		/// Adds the values of a filter to the filter on the same attribute that includes (or
		/// excludes) as asked, or attaches it as a new filter.
		/// </summary>
		public async Task CombineFilter(IEntityListDataModel filter, bool including)
		{
			// IsExclude != including picks a filter of the wanted kind. Example: excluding
			// "Region" values adds them to an existing excluding Region filter; if only an
			// including Region filter exists, a new filter is attached instead. If Add throws, the
			// exception surfaces from this task.
			var existing = Filters.FirstOrDefault(f => f.EntityListViewModel.DataModel.Name == filter.Name && f.IsExclude != including);
			if (existing != null)
				await existing.EntityListViewModel.Add(filter).ConfigureAwait(true);
			else
				await AttachFilter(new SearchFilterDataModel(filter, including), null!).ConfigureAwait(true);
		}

		public async Task<IReadOnlyCollection<(string category, IEntityListDataModel attributeFilter)>> FindFilterActions(IReadOnlyCollection<IEntityContent> entities) =>
			await m_directory.FindFilterActions(entities).ConfigureAwait(false);

		public void ClearTemporaryFilters()
		{
			// Pinned filters and filters that cannot be removed are kept.
			foreach (var filter in TemporaryFilters.Where(f => f.CanBeRemoved).ToList())
				Filters.Remove(filter);
		}

		public async Task ApplyDefaultFilters()
		{
			try
			{
				switch (m_defaultFilterOption)
				{
					// Both options load the group's configured default filter set, if there is
					// one.
					case DefaultFilterOption.ApplyDefaults:
					case DefaultFilterOption.FilterGroups:
						if (m_groupSettings.DefaultSearchFilter is { } filterSet)
							await LoadExplicitFilterSet(filterSet).ConfigureAwait(true);
						break;
					case DefaultFilterOption.View:
					case DefaultFilterOption.SingleDefaultFilter:
						if (m_resolver.TryResolve<IInitialDefaultFilterRepository>(out var repository))
						{
							var defaults = await repository.GetDefaultFilters().ConfigureAwait(true);
							// The View option pins every default filter and leaves it removable;
							// SingleDefaultFilter takes only the first default and makes it
							// non-removable.
							foreach (var (_, mri) in m_defaultFilterOption == DefaultFilterOption.View ? defaults : defaults.Take(1))
							{
								var model = (await m_directory.Load(mri).ConfigureAwait(true)).Result();
								// The source of each default is recorded on its data model.
								var filter = await AttachFilter(new SearchFilterDataModel(model) { Source = mri }, null!, m_defaultFilterOption == DefaultFilterOption.View).ConfigureAwait(true);
								filter.IsPinned = true;
							}
						}
						break;
				}
			}
			finally
			{
				// Set in finally, so the view stops waiting for initialization even when a load
				// throws.
				IsInitialized = true;
				OnPropertyChanged(nameof(IsInitialized));
			}
		}

		public async Task LoadExplicitFilterSet(Mri mru)
		{
			var filters = (await m_directory.LoadAsGroup(mru).ConfigureAwait(true)).Result();
			// Removes all filters, removable or not, before the loaded set is attached and pinned.
			Filters.Clear();
			foreach (var filter in filters)
				(await AttachFilter(filter, null!).ConfigureAwait(true)).IsPinned = true;

			FiltersLoaded?.Invoke(this, EventArgs.Empty);
		}

		private void HandleFiltersChanged(object? sender, NotifyCollectionChangedEventArgs e)
		{
			// The pinned and temporary views are computed again on each read, so their change
			// notices are raised by hand.
			OnPropertyChanged(nameof(TemporaryFilters));
			OnPropertyChanged(nameof(PinnedFilters));
			MarkDirty();
		}

		private void MarkDirty()
		{
			IsSearchDirty = true;
			AnyFilterValueChangedEvent?.Invoke(this, EventArgs.Empty);
		}

		private void Clear()
		{
			// Filters that cannot be removed survive Clear, whether or not they are pinned.
			foreach (var filter in Filters.Where(f => f.CanBeRemoved).ToList())
				Filters.Remove(filter);

			FiltersCleared?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Errors from the dialog or the load are reported here instead of thrown, because an async
		/// void command has no caller that could catch them.
		/// </summary>
		private async void Load()
		{
			try
			{
				var (path, ok) = m_storage().ShowLoadGroupDialog();
				if (ok)
					await LoadExplicitFilterSet(path).ConfigureAwait(true);
			}
			catch (Exception e)
			{
				m_errorSink.ReportError(e, "Failed to load the search filters");
			}
		}

		private async void Save()
		{
			try
			{
				var (path, ok) = m_storage().ShowSaveGroupAsDialog();
				if (!ok)
					return;

				// Each stored filter first gets its current entity list, because combining or
				// removing values replaces the model only on the entity list view model.
				foreach (var filter in Filters)
					filter.Filter.EntityList = filter.EntityListViewModel.DataModel;

				await m_directory.SaveAsGroup(Filters.Select(f => f.Filter).ToList(), path).ConfigureAwait(true);
			}
			catch (Exception e)
			{
				m_errorSink.ReportError(e, "Failed to save the search filters");
			}
		}
	}
}
