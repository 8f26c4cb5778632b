/*
 * WPF window for the about box, with its view model as the data context. Close(bool) sets
 * DialogResult before closing, which WPF allows only when the window was shown as a dialog.
 */
using System.Windows;
using ZallaRen.WpfClient;

namespace Belnetor.Excel.Modules.AboutBox
{
    /// <summary>
    /// Interaction logic for ExcelAboutBoxView.xaml
    /// </summary>
    public partial class ExcelAboutBoxView : Window, IAboutBoxView
    {
        public ExcelAboutBoxView()
        {
            InitializeComponent();
        }

        public void Close(bool result)
        {
            DialogResult = result;
            Close();
        }

        public AboutBoxViewModel Model
        {
            // Returns null when the data context is not an AboutBoxViewModel.
            get => DataContext as AboutBoxViewModel;
            set => DataContext = value;
        }
    }
}
