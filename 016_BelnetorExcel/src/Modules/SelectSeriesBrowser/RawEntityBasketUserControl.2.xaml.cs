using System.Windows.Controls;

namespace Belnetor.Excel.Modules.SelectSeriesBrowser;

/// <summary>
/// Interaction logic for RawEntityBasketUserControl.xaml
/// </summary>
public partial class RawEntityBasketUserControl : UserControl
{
    /// <summary>
    /// Loads the XAML layout that holds the RawBasket grid.
    /// </summary>
    public RawEntityBasketUserControl()
    {
        InitializeComponent();
    }
}
