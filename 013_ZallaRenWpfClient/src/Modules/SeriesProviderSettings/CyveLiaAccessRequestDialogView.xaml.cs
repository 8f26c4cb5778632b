/*
 * Dialog view code-behind whose Model property is the DataContext, so assigning Model is what
 * gives the XAML bindings their view model.
 */
using ZallaRen.WpfClient.Controls;

namespace ZallaRen.WpfClient.Modules.SeriesProviderSettings
{
    /// <summary>
    /// Interaction logic for CyveLiaAccessRequestDialogView.xaml
    /// </summary>
    public sealed partial class CyveLiaAccessRequestDialogView : Dialog, IDialogView<CyveLiaAccessRequestDialogViewModel>
    {
        public CyveLiaAccessRequestDialogView()
        {
            InitializeComponent();
        }

        public CyveLiaAccessRequestDialogViewModel Model
        {
            // Yields null if the DataContext holds another type.
            get => DataContext as CyveLiaAccessRequestDialogViewModel;
            set => DataContext = value;
        }
    }
}
