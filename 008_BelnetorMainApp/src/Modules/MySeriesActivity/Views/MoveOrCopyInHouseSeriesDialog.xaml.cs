using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Controls;
using Belnetor.MainApp.Modules.MySeriesActivity.ViewModels;

namespace Belnetor.MainApp.Modules.MySeriesActivity.Views;

/// <summary>
/// Asks whether the listed in-house series are copied or moved.
/// </summary>
public sealed partial class MoveOrCopyInHouseSeriesDialog : Dialog, IDialogView<MoveOrCopyInHouseSeriesViewModel>
{
    public MoveOrCopyInHouseSeriesDialog()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Model is DataContext; the getter returns null when DataContext holds another type.
    /// </summary>
    public MoveOrCopyInHouseSeriesViewModel? Model
    {
        get => DataContext as MoveOrCopyInHouseSeriesViewModel;
        set => DataContext = value;
    }
}
