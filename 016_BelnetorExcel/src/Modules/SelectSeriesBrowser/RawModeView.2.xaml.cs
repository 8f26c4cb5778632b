using System.Windows.Controls;

namespace Belnetor.Excel.Modules.SelectSeriesBrowser;

/// <summary>
/// Interaction logic for RawModeView.xaml
/// </summary>
public partial class RawModeView : UserControl
{
    public RawModeView()
    {
        // Builds the controls declared in RawModeView.xaml, including the automatic check box.
        this.InitializeComponent();
    }
}
