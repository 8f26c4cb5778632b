using ZallaRen.WpfClient.Modules.SearchFiltering.ViewModel;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Modules.CalendarRelease;

/// <summary>
/// The release calendar of the releases activity: its search filters, which the activity's filter
/// set commands load, save and clear.
/// </summary>
public sealed class CalendarReleaseViewModel : ViewModelBase
{
    public CalendarReleaseViewModel(SearchFiltersViewModel filtering)
    {
        Filtering = filtering;
    }

    public SearchFiltersViewModel Filtering { get; }
}
