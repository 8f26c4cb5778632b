/*
 * A WPF user control for a macro document; Model reads and writes DataContext, so the bindings in
 * its XAML follow the assigned view model.
 */
using System.Windows;
using System.Windows.Controls;
using ZallaRen.WpfClient;
using Belnetor.MainApp.Modules.MacroActivity.ViewModels;

namespace Belnetor.MainApp.Modules.MacroActivity.Views
{
    /// <summary>
    /// Interaction logic for MacroDocumentView.xaml
    /// </summary>
    public sealed partial class MacroDocumentView : UserControl, IView<MacroDocumentViewModel>
    {
        public MacroDocumentView()
        {
            InitializeComponent();
        }

        public MacroDocumentViewModel? Model
        {
            // The as-cast returns null instead of throwing when DataContext is missing or
            // inherited from a parent with another type.
            get => DataContext as MacroDocumentViewModel;
            set => DataContext = value;
        }
    }
}
