/*
 * Contract for the filter source of the entity browse region, exposing commands to open, edit,
 * create and toggle a default filter, option view models, and methods to initialize, refresh and
 * clear filters.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using ZallaRen.WpfClient.Modules.SearchFiltering.ViewModel;

namespace ZallaRen.WpfClient.Modules.EntityBrowser
{
    public interface IEntityBrowseRegionFilterProvider : ITreeFilter, INotifyPropertyChanged
    {
        ICommand OpenFilterCommand { get; }
        ICommand EditFilterCommand { get; }
        ICommand NewFilterCommand { get; }
        ICommand ToggleDefaultFilterCommand { get; }
        ObservableCollection<BaseSearchFilterOptionViewModel> Options { get; }
        bool HasMruList { get; }
        /// <summary>
        /// Null is allowed, so bindings and callers must handle a missing text.
        /// </summary>
        string? Text { get; }

        void InitializeFilters();
        void Refresh();
        void RemoveAllFilters();
    }
}
