/*
 * A WPF user control whose view model lives in DataContext, so its XAML bindings resolve against
 * whatever object is assigned through Model.
 */
using System.Windows.Controls;
using ZallaRen.WpfClient;
using Belnetor.MainApp.Modules.MacroActivity.ViewModels;

namespace Belnetor.MainApp.Modules.MacroActivity.Views
{
    /// <summary>
    /// Interaction logic for MacroActivityView.xaml
    /// </summary>
    public sealed partial class MacroActivityView : UserControl, IView<MacroActivityViewModel>
    {
        public MacroActivityView()
        {
            InitializeComponent();
        }

        public MacroActivityViewModel? Model
        {
            // Yields null when DataContext is unset or holds an object of another type.
            get => DataContext as MacroActivityViewModel;
            set => DataContext = value;
        }
    }
}
