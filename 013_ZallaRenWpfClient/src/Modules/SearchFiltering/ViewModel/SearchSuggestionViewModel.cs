using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Modules.SearchFiltering.ViewModel
{
	/// <summary>
	/// The text of a search box and whether its drop-down of suggestions is open; a search that
	/// starts hides the drop-down.
	/// </summary>
	public sealed class SearchSuggestionViewModel : ViewModelBase
	{
		private string m_searchText = string.Empty;
		private bool m_isDropDownOpen;

		public string SearchText
		{
			get => m_searchText;
			set => UpdateProperty(ref m_searchText, value ?? string.Empty);
		}

		public bool IsDropDownOpen
		{
			get => m_isDropDownOpen;
			set => UpdateProperty(ref m_isDropDownOpen, value);
		}

		public void Hide() => IsDropDownOpen = false;
	}
}
