/*
 * Code-behind for a WPF user control bound to a MyTemplatesStoreViewModel through its DataContext,
 * exposed as Model for IView.
 */
using ZallaRen.WpfClient;
using Belnetor.MainApp.Modules.MyTemplatesActivity.ViewModels;
using System.Windows.Controls;

namespace Belnetor.MainApp.Modules.MyTemplatesActivity.Views
{
    /// <summary>
    /// Interaction logic for MyTemplatesStoreView.xaml
    /// </summary>
    public partial class MyTemplatesStoreView : UserControl, IView<MyTemplatesStoreViewModel>
    {
        public MyTemplatesStoreView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Until Model is set, the getter casts whatever DataContext the control inherits from a
        /// parent element.
        /// </summary>
        public MyTemplatesStoreViewModel Model { get => (MyTemplatesStoreViewModel)DataContext; set => DataContext = value; }
    }
}
