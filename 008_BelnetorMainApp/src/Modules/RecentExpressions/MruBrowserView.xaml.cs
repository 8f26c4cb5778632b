/*
 * WPF user control code-behind that loads its markup and exposes its DataContext as a typed view
 * model.
 */
using System.Windows;
using System.Windows.Controls;
using ZallaRen.WpfClient;

namespace Belnetor.MainApp.Modules.RecentExpressions
{
    public partial class MruBrowserView : UserControl, IView<MruBrowserViewModel>
    {
        public MruBrowserView()
        {
            InitializeComponent();
        }

        public MruBrowserViewModel Model
        {
            // Yields null when DataContext is unset or holds another type.
            get => DataContext as MruBrowserViewModel;
            set => DataContext = value;
        }
    }
}
