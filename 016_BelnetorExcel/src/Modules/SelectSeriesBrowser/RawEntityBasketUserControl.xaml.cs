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
		// The settings' commands act on the grid's own selection.
		DataContextChanged += (_, e) =>
		{
			if (e.NewValue is RawViewSettings settings)
			{
				settings.SelectedItems = RawBasket.SelectedItems;
			}
		};
	}
}
