using System.Windows.Controls;
using ZallaRen.WpfClient;
using Belnetor.MainApp.Modules.MySeriesActivity.ViewModels;

namespace Belnetor.MainApp.Modules.MySeriesActivity.Views;

/// <summary>
/// The my series activity: the view of its series provider.
/// </summary>
public sealed partial class MySeriesView : UserControl, IView<MySeriesActivityViewModel>
{
    public MySeriesView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Model is DataContext; the getter returns null when DataContext holds another type.
    /// </summary>
    public MySeriesActivityViewModel? Model
    {
        get => DataContext as MySeriesActivityViewModel;
        set => DataContext = value;
    }
}
