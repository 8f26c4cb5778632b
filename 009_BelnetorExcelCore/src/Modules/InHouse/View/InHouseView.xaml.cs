/*
 * Code-behind for a dialog that shows in-house series; it exposes the view model through
 * DataContext and turns off the dialog's error notification.
 */
using Belnetor.Excel.Core.Modules.InHouse.ViewModel;
using ZallaRen.WpfClient.Controls;
using System.Windows;
using System.Windows.Controls;

namespace Belnetor.Excel.Core.Modules.InHouse.View
{
    public partial class InHouseView : Dialog, IInHouseView
    {
        public InHouseView()
        {
            InitializeComponent();
        }

        public InHouseSeriesViewModel Model
        {
            // Returns null when DataContext holds some other type.
            get { return DataContext as InHouseSeriesViewModel; }
            set { DataContext = value; }
        }

        public override bool AllowErrorNotification => false;
    }
}
