using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using ZallaRen.AnalyticsProperties;
using ZallaRen.WpfClient.Modules.SearchFiltering.ViewModel;

namespace ZallaRen.WpfClient.Modules.EntityBrowser
{
	/// <summary>
	/// Provides filtration features to the entity browse panel.
	/// </summary>
	public interface IEntityBrowseRegionFilterProvider : ITreeFilter, INotifyPropertyChanged
	{
		/// <summary>
		/// Command for opening filter.
		/// </summary>
		ICommand OpenFilterCommand { get; }

		/// <summary>
		/// Command for editing filters.
		/// </summary>
		ICommand EditFilterCommand { get; }

		/// <summary>
		/// Commant for creating new filter.
		/// </summary>
		ICommand NewFilterCommand { get; }

		/// <summary>
		/// Command for toggling the filters default value.
		/// </summary>
		ICommand ToggleDefaultFilterCommand { get; }

		/// <summary>
		/// Filter options.
		/// </summary>
		ObservableCollection<BaseSearchFilterOptionViewModel> Options { get; }

		/// <summary>
		/// Gets whether there are any MRU saved for the filters.
		/// </summary>
		bool HasMruList { get; }

		/// <summary>
		/// Gets the text of the filter.
		/// </summary>
		string Text { get; }

		/// <summary>
		/// Force the filter provider to initialize the filters.
		/// </summary>
		void InitializeFilters();

		/// <summary>
		/// Refreshes result of the query within filter provider.
		/// </summary>
		void Refresh();

		/// <summary>
		/// Removes all filters.
		/// </summary>
		void RemoveAllFilters();
	}
}
