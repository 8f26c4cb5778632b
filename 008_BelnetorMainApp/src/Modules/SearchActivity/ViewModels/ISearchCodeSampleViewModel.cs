using System.Windows;
using ZallaRen.Settings2;
using ZallaRen.WpfClient.Modules.SearchFiltering.ViewModel;
using JetBrains.Annotations;

namespace Belnetor.MainApp.Modules.SearchActivity.ViewModels;

/// <summary>
/// Supplies the window, settings repository and configuration name for the search code sample
/// dialog.
/// </summary>
public interface ISearchCodeSampleViewModel
{
    Window? Window { get; }
    ISettingsRepository SettingsRepository { get; }
    string ConfigurationName { get; }

    /// <summary>
    /// Setup the view model.
    /// </summary>
    /// <param name="filtering">Search filters sent from search engine.</param>
    /// <param name="searchSuggestion">Search suggestion as a fall back when none of the filters are checked.</param>
    Task Initialize(SearchFiltersViewModel filtering, SearchSuggestionViewModel searchSuggestion);
}
