using System.Windows.Controls;
using ZallaRen.WpfClient;
using Belnetor.MainApp.Modules.MySeriesActivity.ViewModels;

namespace Belnetor.MainApp.Modules.MySeriesActivity.Views;

/// <summary>
/// The in-house series of the provider, in its browse tree.
/// </summary>
public sealed partial class SeriesProviderView : UserControl, IView<SeriesProviderViewModel>
{
    public SeriesProviderView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Model is DataContext; the getter returns null when DataContext holds another type.
    /// </summary>
    public SeriesProviderViewModel? Model
    {
        get => DataContext as SeriesProviderViewModel;
        set => DataContext = value;
    }
}
