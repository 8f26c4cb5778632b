using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.Excel.Modules.SelectSeriesBrowser;

/// <summary>
/// Stores one activity of the GenericSearch control or the View within the TabControl
/// </summary>
/// <param name="HeaderInfo">Header of the tab item.</param>
/// <param name="ViewModel">Result of the search in the control</param>
public record SearchActivity(string HeaderInfo, GenericSearchActivityViewModel ViewModel)
{
}

/// <summary>
/// Stores one activity of the GenericSearch control or the View within the TabControl
/// </summary>
/// <param name="DataContext">Mock view in the TabControl</param>
public record MockView( SearchActivity DataContext )
{
}
