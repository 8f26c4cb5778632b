/*
 * Code-behind of the information dialog, whose Model is its data context; Model reads as null
 * while the data context holds anything else.
 */
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Modules.EntityInformation.ViewModel;

namespace ZallaRen.WpfClient.Modules.EntityInformation.View
{
    public partial class EntityInformationView : Dialog, IEntityInformationView
    {
        public EntityInformationView()
        {
            InitializeComponent();
        }

        public EntityInformationViewModel Model
        {
            get => DataContext as EntityInformationViewModel;
            set => DataContext = value;
        }
    }
}
