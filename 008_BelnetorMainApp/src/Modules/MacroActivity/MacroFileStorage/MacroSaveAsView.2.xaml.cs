/*
 * Dialog code-behind whose view model lives in the WPF DataContext, the object its markup bindings
 * resolve against.
 */
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Controls;

namespace Belnetor.MainApp.Modules.MacroActivity.MacroFileStorage
{
    public partial class MacroSaveAsView : Dialog, IDialogView<MacroSaveAsViewModel>
    {
        public MacroSaveAsView()
        {
            InitializeComponent();
        }

        public MacroSaveAsViewModel Model
        {
            // The as cast gives null when DataContext is another type.
            get => DataContext as MacroSaveAsViewModel;

            set => DataContext = value;
        }
    }
}
