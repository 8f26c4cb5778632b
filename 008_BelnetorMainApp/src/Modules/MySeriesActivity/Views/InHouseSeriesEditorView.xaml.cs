/*
 * Code-behind for the in-house series editor: it loads its markup and exposes DataContext as the
 * typed view model.
 */
using System.Windows.Controls;
using ZallaRen.WpfClient;
using Belnetor.MainApp.Modules.MySeriesActivity.ViewModels;

namespace Belnetor.MainApp.Modules.MySeriesActivity.Views;

/// <summary>
/// The in-house series picked in My series.
/// </summary>
public sealed partial class InHouseSeriesEditorView : UserControl, IView<InHouseSeriesEditorViewModel>
{
    public InHouseSeriesEditorView()
    {
        InitializeComponent();
    }

    public InHouseSeriesEditorViewModel? Model
    {
        // Null when DataContext holds another type.
        get => DataContext as InHouseSeriesEditorViewModel;
        set => DataContext = value;
    }
}
