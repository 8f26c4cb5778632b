/*
 * Code-behind of the discontinued series dialog; Model reads and writes the DataContext, and gives
 * null when the DataContext holds something other than that view model.
 */
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Modules.DiscontinuedEntities.ViewModels;

namespace ZallaRen.WpfClient.Modules.DiscontinuedEntities.Views
{
    public partial class DiscontinuedEntityInformationView : Dialog, IDialogView<DiscontinuedEntityInformationViewModel>
    {
        public DiscontinuedEntityInformationView()
        {
            InitializeComponent();
        }

        public DiscontinuedEntityInformationViewModel Model
        {
            get => DataContext as DiscontinuedEntityInformationViewModel;
            set => DataContext = value;
        }
    }
}
