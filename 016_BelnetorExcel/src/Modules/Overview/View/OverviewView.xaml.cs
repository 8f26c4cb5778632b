using System.ComponentModel;
using Belnetor.Excel.Modules.Overview.ViewModel;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Controls;

namespace Belnetor.Excel.Modules.Overview.View
{
    public partial class OverviewView : Dialog, IOverviewView, IDialogView<OverviewViewModel>, IView<OverviewViewModel>, IWindowView
    {
        public OverviewView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// State is saved after the base handler runs, even if closing is cancelled.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            Model.SaveState();
        }

        public OverviewViewModel Model
        {
            get
            {
                return base.DataContext as OverviewViewModel;
            }
            set
            {
                base.DataContext = value;
                if (value != null)
                {
                    // The move commands read the basket grid's selection.
                    value.SelectedItems = Basket.SelectedItems;
                }
            }
        }

        /// <summary>
        /// Always false for this dialog.
        /// </summary>
        public override bool AllowErrorNotification
        {
            get
            {
                return false;
            }
        }
    }
}
