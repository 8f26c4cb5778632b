using ZallaRen.Common;
using ZallaRen.WpfClient;

namespace Belnetor.Excel.Modules.SelectSeriesBrowser;

/// <summary>
/// Interaction logic for RawEntityBasketUserControl.xaml
/// </summary>
public partial class RawEntityBasketUserControl
{
	public RawEntityBasketUserControl()
	{
		// InitializeComponent loads the XAML, creating the RawBasket grid field.
		InitializeComponent();
	}
}
