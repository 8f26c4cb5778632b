/*
 * WPF dialog view whose Model is simply its DataContext cast to the dialog view model, which
 * assigns itself from its own constructor.
 */
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Controls;
using Belnetor.MainApp.Modules.DiscontinuedEntities.ViewModels;

namespace Belnetor.MainApp.Modules.DiscontinuedEntities.Views;

public partial class DiscontinuedEntityInformationView : Dialog, IDialogView<DiscontinuedEntityInformationViewModel>
{
    public DiscontinuedEntityInformationView()
    {
        InitializeComponent();
    }

    public DiscontinuedEntityInformationViewModel? Model
    {
        get => DataContext as DiscontinuedEntityInformationViewModel;
        set => DataContext = value;
    }
}
