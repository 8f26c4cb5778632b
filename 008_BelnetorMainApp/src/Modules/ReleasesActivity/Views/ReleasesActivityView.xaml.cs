using System.Windows.Controls;
using ZallaRen.WpfClient;
using Belnetor.MainApp.Modules.ReleasesActivity.ViewModels;

namespace Belnetor.MainApp.Modules.ReleasesActivity.Views;

/// <summary>
/// The releases activity: the release calendar of its model.
/// </summary>
public sealed partial class ReleasesActivityView : UserControl, IView<ReleasesActivityViewModel>
{
    public ReleasesActivityView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Model is DataContext; the getter returns null when DataContext holds another type.
    /// </summary>
    public ReleasesActivityViewModel? Model
    {
        get => DataContext as ReleasesActivityViewModel;
        set => DataContext = value;
    }
}
