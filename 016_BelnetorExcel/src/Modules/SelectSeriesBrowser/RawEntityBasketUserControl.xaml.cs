using System.Windows.Controls;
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

	/// <summary>
	/// The settings' commands that act on the selected rows are asked again whether they can run.
	/// </summary>
	private void OnBasketSelectionChanged(object sender, SelectionChangedEventArgs e)
	{
		if (DataContext is RawViewSettings settings)
		{
			settings.MoveEntityUpCommand.NotifyCanExecuteChanged();
			settings.MoveEntityDownCommand.NotifyCanExecuteChanged();
			settings.ShowRevisionHistoryCommand.NotifyCanExecuteChanged();
			settings.CopyCommand.NotifyCanExecuteChanged();
		}
	}
}
