/*
 * Code-behind for a WPF user control; InitializeComponent loads its layout from the paired XAML.
 */
namespace Belnetor.Excel.Modules.SelectSeriesBrowser
{
    using JetBrains.Annotations;

    using System.Windows.Controls;

    [UsedImplicitly]
    public partial class ProcessedModeView : UserControl
    {
        public ProcessedModeView()
        {
            InitializeComponent();
        }
    }
}
