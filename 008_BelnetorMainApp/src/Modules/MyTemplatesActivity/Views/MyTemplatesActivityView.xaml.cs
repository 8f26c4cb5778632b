/*
 * Code-behind for a WPF user control whose view model lives in its DataContext and is exposed as a
 * typed Model for IView.
 */
using ZallaRen.WpfClient;
using Belnetor.MainApp.Modules.MyTemplatesActivity.ViewModels;
using System.Windows.Controls;

namespace Belnetor.MainApp.Modules.MyTemplatesActivity.Views
{
    /// <summary>
    /// Interaction logic for MyTemplatesActivityView.xaml
    /// </summary>
    public partial class MyTemplatesActivityView : UserControl, IView<MyTemplatesActivityViewModel>
    {
        public MyTemplatesActivityView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The getter casts DataContext, so a context of another type, including one inherited from
        /// a parent, throws InvalidCastException.
        /// </summary>
        public MyTemplatesActivityViewModel Model { get => (MyTemplatesActivityViewModel)this.DataContext; set => this.DataContext = value; }

    }
}
