using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

using Prism.Commands;

using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using ZallaRen.EntityList;
using ZallaRen.WpfClient.Modules.SearchFiltering;
using ZallaRen.WpfClient.Modules.SearchFiltering.ViewModel;

namespace ZallaRen.WpfClient.ViewModels
{
	/// <summary>
	/// A free-text search view with its filters, as the Search activity's tabs and the search panes
	/// of other activities and of the add-ins show it; it is resolved with the
	/// <see cref="DefaultFilterOption"/> that its filters start from. A search sends the text with
	/// the filters' entity lists (<see cref="CreateSearchList"/>) through the entity list manager
	/// and shows the processed result and the values that could narrow it further. A program
	/// registers its own derived view model, which shows the code sample dialog.
	/// </summary>
	public abstract class GenericSearchActivityViewModel : ViewModelBase
	{
		private readonly IEntityListManager m_entityListManager;
		private readonly ISearchResultProcessor m_processor;
		private readonly ISearchActivityViewState m_state;
		private readonly IResolver m_resolver;
		private readonly IErrorSink m_errorSink;
		private readonly InProgressFlag m_searchBlocker = new();
		private CancellationTokenSource? m_searchToken;
		private string? m_lastSearchQuery;
		private int m_searchItemNumber = 1;
		private bool m_canAddWithRevisions;
		private bool m_isSearching;
		private bool m_hasSearched;
		private bool m_isSearchResultTruncated;

		protected GenericSearchActivityViewModel(SearchFiltersViewModel filtering, SearchSuggestionViewModel searchSuggestion,
			IEntityListManager entityListManager, ISearchResultProcessor processor, ISearchActivityViewState state,
			IResolver resolver, IErrorSink errorSink)
		{
			Filtering = filtering;
			SearchSuggestion = searchSuggestion;
			m_entityListManager = entityListManager;
			m_processor = processor;
			m_state = state;
			m_resolver = resolver;
			m_errorSink = errorSink;
			SearchCommand = new DelegateCommand(() => ExecuteSearch(false), CanSearch);
			Filtering.Filters.CollectionChanged += HandleFiltersChanged;
			Filtering.PropertyChanged += (_, e) =>
			{
				if (e.PropertyName == nameof(SearchFiltersViewModel.IsSearchDirty))
					SearchCommand.RaiseCanExecuteChanged();
			};
			SearchSuggestion.PropertyChanged += (_, _) => SearchCommand.RaiseCanExecuteChanged();
			_ = ApplyDefaultFilters();
		}

		public SearchFiltersViewModel Filtering { get; }

		public SearchSuggestionViewModel SearchSuggestion { get; }

		public DelegateCommand SearchCommand { get; }

		public ObservableCollection<EntityGroupViewModel> SearchResults { get; } = new();

		public ObservableCollection<SearchSuggestionValueViewModel> FilterSuggestions { get; } = new();

		/// <summary>
		/// The number of the search among the tabs, from 1.
		/// </summary>
		public int SearchItemNumber
		{
			get => m_searchItemNumber;
			set => UpdateProperty(ref m_searchItemNumber, value);
		}

		/// <summary>
		/// Whether series may be added with their revisions.
		/// </summary>
		public bool CanAddWithRevisions
		{
			get => m_canAddWithRevisions;
			set => UpdateProperty(ref m_canAddWithRevisions, value);
		}

		public bool IsSearching
		{
			get => m_isSearching;
			private set => UpdateProperty(ref m_isSearching, value);
		}

		public bool HasSearched
		{
			get => m_hasSearched;
			private set => UpdateProperty(ref m_hasSearched, value);
		}

		public bool IsSearchResultTruncated
		{
			get => m_isSearchResultTruncated;
			private set => UpdateProperty(ref m_isSearchResultTruncated, value);
		}

		/// <summary>
		/// Shows code that makes the current search through the web API.
		/// </summary>
		public abstract void HandleGenerateCodeSample(object arg);

		/// <summary>
		/// Sets the payload's filters (replacing those on the same attributes) and its text, and
		/// searches once, even when neither changed.
		/// </summary>
		public async void HandleSearchForEntitySeries(PerformTextSearchPayload payload)
		{
			try
			{
				using (m_searchBlocker.Claim())
				{
					await Filtering.SetFilters(payload.AttributeFilters).ConfigureAwait(true);
				}

				SearchSuggestion.SearchText = payload.SearchText;
				await SearchAsync(SearchResultSource.Request).ConfigureAwait(true);
			}
			catch (Exception err)
			{
				m_errorSink.ReportError(err, "Failed to search for entity series");
			}
		}

		/// <summary>
		/// The list that a search resolves: the search text with the filters, or a list of series
		/// that a filter names. An EntityState filter says whether discontinued entities are
		/// included, EntityType filters (all included or all excluded) the types searched;
		/// attribute value filters narrow the search. A list of series stands alone: it can't be
		/// excluded or combined with a text or other filters.
		/// </summary>
		public static async Task<IEntityList> CreateSearchList(IEnumerable<(IEntityList List, bool Included)> filters, string? query,
			Func<IEntityList, Task<IReadOnlyList<object>>> values, IResolver? resolver)
		{
			var lists = new List<(IEntityList, bool)>();
			var types = new List<string>();
			IEntityList? seriesList = null;
			var discontinuedIncluded = false;
			bool? typesIncluded = null;
			foreach (var (list, included) in filters)
			{
				if (list.EntityType == "EntityState")
				{
					discontinuedIncluded = (await values(list).ConfigureAwait(false)).Any(v => (EntityState)v != EntityState.Active) && included;
				}
				else if (list.EntityType == "EntityType")
				{
					if (typesIncluded.HasValue && included != typesIncluded.Value)
						throw new UserErrorException("You cannot have both included and excluded entity types");

					typesIncluded = included;
					types.AddRange((await values(list).ConfigureAwait(false)).Cast<string>());
				}
				else if (list is IAttributeValueList)
				{
					if (seriesList != null)
						throw new UserErrorException("Lists of series cannot be combined with other filters or search queries");

					lists.Add((list, included));
				}
				else if (lists.Count > 0 || !string.IsNullOrWhiteSpace(query))
					throw new UserErrorException("Lists of series cannot be combined with other filters or search queries");
				else if (!included)
					throw new UserErrorException("Lists of series cannot be excluded");
				else
					seriesList = list;
			}

			return seriesList ?? new SearchEntityList(types, typesIncluded ?? true, query, null, null, lists, discontinuedIncluded) { Resolver = resolver };
		}

		private async Task ApplyDefaultFilters()
		{
			try
			{
				await Filtering.ApplyDefaultFilters().ConfigureAwait(true);
			}
			catch (Exception err)
			{
				m_errorSink.ReportWarning(err, "Unable to apply the default filters");
			}
		}

		/// <summary>
		/// A filter added or removed searches again, unless it is pinned or the change is part of a
		/// larger one that searches at its end.
		/// </summary>
		private void HandleFiltersChanged(object? sender, NotifyCollectionChangedEventArgs e)
		{
			if (m_searchBlocker.IsClaimed)
				return;

			var changed = e.Action switch
			{
				NotifyCollectionChangedAction.Add => e.NewItems?[0] as SearchFilterViewModel,
				NotifyCollectionChangedAction.Remove => e.OldItems?[0] as SearchFilterViewModel,
				_ => null,
			};
			if (changed is { IsPinned: false })
				ExecuteSearch(false);
		}

		private bool CanSearch() => m_lastSearchQuery != SearchSuggestion.SearchText || Filtering.IsSearchDirty;

		private void ExecuteSearch(bool force)
		{
			if (!force && !CanSearch())
				return;

			// A new text drops the temporary filters.
			if (SearchSuggestion.SearchText != m_lastSearchQuery)
			{
				using (m_searchBlocker.Claim())
				{
					Filtering.ClearTemporaryFilters();
				}
			}

			// No text and at most one filter: nothing is sent and the view returns to its
			// not-searched state.
			if (string.IsNullOrEmpty(SearchSuggestion.SearchText) && Filtering.Filters.Count <= 1)
			{
				SearchResults.Clear();
				FilterSuggestions.Clear();
				HasSearched = false;
				IsSearchResultTruncated = false;
				return;
			}

			SearchSuggestion.Hide();
			_ = SearchAsync(SearchResultSource.Query);
		}

		private async Task SearchAsync(SearchResultSource source)
		{
			m_searchToken?.Cancel();
			var tokenSource = new CancellationTokenSource();
			m_searchToken = tokenSource;
			var cancellationToken = tokenSource.Token;
			try
			{
				IsSearching = true;
				m_lastSearchQuery = SearchSuggestion.SearchText;
				Filtering.IsSearchDirty = false;
				SearchResults.Clear();
				FilterSuggestions.Clear();

				var list = await CreateSearchList(Filtering.GetEntityLists().ToList(), SearchSuggestion.SearchText, ResolveValues, m_resolver).ConfigureAwait(true);
				var found = await m_entityListManager.ResolveEntityList(list, CachePreference.DownloadIfExpired, cancellationToken).ConfigureAwait(true);
				var result = await m_processor.ProcessAsync(found, source, new SearchResultProcessingOptions(m_state, false, null, 0, true), cancellationToken).ConfigureAwait(true);

				// A newer search has started: its results fill the view.
				if (!ReferenceEquals(m_searchToken, tokenSource))
					return;

				foreach (var model in result.Models)
					SearchResults.Add(model);
				IsSearchResultTruncated = result.IsTruncated;

				var suggestions = await result.Suggestions.ConfigureAwait(true);
				if (suggestions != null && ReferenceEquals(m_searchToken, tokenSource))
				{
					// Attributes that already have a filter are not offered again.
					foreach (var suggestion in suggestions.Where(s => !Filtering.IsFilterDefined(s.Category)))
						FilterSuggestions.Add(suggestion);
				}
			}
			catch (UserErrorException err)
			{
				m_errorSink.ReportUserError(err, "Search failed.");
			}
			catch (Exception err) when (ReferenceEquals(m_searchToken, tokenSource) && !tokenSource.IsCancellationRequested)
			{
				m_errorSink.ReportError(err, "Search failed.");
			}
			catch (Exception)
			{
				// A search that a newer one replaced ends quietly.
				return;
			}
			finally
			{
				if (ReferenceEquals(m_searchToken, tokenSource))
					IsSearching = false;
			}

			HasSearched = true;
			SearchCommand.RaiseCanExecuteChanged();
		}

		private async Task<IReadOnlyList<object>> ResolveValues(IEntityList list)
		{
			var (values, _) = await m_entityListManager.ResolveAttributeValueList(list, CancellationToken.None).ConfigureAwait(false);
			return values.Select(v => v.Value).ToList();
		}
	}
}
