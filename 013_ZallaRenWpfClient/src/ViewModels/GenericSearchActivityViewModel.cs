using ZallaRen.WpfClient.Modules.SearchFiltering;
using ZallaRen.WpfClient.Modules.SearchFiltering.ViewModel;

namespace ZallaRen.WpfClient.ViewModels
{
	/// <summary>
	/// A free-text search view with its filters, as the Search activity's tabs and the search panes
	/// of other activities and of the add-ins show it. A program registers its search view model
	/// for this type; it is resolved with the <see cref="DefaultFilterOption"/> that its filters
	/// start from.
	/// </summary>
	public abstract class GenericSearchActivityViewModel : ViewModelBase
	{
		public abstract SearchFiltersViewModel Filtering { get; }

		public abstract SearchSuggestionViewModel SearchSuggestion { get; }

		/// <summary>
		/// The number of the search among the tabs, from 1.
		/// </summary>
		public abstract int SearchItemNumber { get; set; }

		/// <summary>
		/// Whether series may be added with their revisions.
		/// </summary>
		public abstract bool CanAddWithRevisions { get; set; }

		/// <summary>
		/// Sets the payload's filters and text and searches.
		/// </summary>
		public abstract void HandleSearchForEntitySeries(PerformTextSearchPayload payload);

		/// <summary>
		/// Shows code that makes the current search through the web API.
		/// </summary>
		public abstract void HandleGenerateCodeSample(object arg);
	}
}
