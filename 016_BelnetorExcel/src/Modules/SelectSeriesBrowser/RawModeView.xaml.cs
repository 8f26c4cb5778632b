using System.Windows;
using System.Windows.Controls;
using Belnetor.Excel.Core.EmbeddedDataStore.SeriesData;

namespace Belnetor.Excel.Modules.SelectSeriesBrowser;

/// <summary>
/// Interaction logic for RawModeView.xaml
/// </summary>
public partial class RawModeView
{
	public RawModeView()
	{
		// InitializeComponent loads the XAML, creating the automatic check box field.
		InitializeComponent();
	}
}
