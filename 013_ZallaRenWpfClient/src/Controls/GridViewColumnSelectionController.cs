using System.Linq;
using System.Windows.Controls;
using ZallaRen.WpfClient.Controls.ColumnPicker;

namespace ZallaRen.WpfClient.Controls;

/// <summary>
/// Lets the user choose the columns of a list view in the column picker (without its
/// store-with-the-document choice): a column is known by its header text, and the current
/// selection is kept when the user cancels.
/// </summary>
public sealed class GridViewColumnSelectionController : IGridViewColumnSelectionController
{
	private readonly IModalDialogHost m_dialogHost;

	public GridViewColumnSelectionController(IModalDialogHost dialogHost)
	{
		m_dialogHost = dialogHost;
	}

	public IEnumerable<string> ShowDialog(GridViewColumn[] columns, IList<string> currentSelection)
	{
		var viewModel = new SelectColumnsViewModel(new SelectColumnsDialog(canStoreWithDocument: false));
		foreach (var name in columns.Select(c => c.Header?.ToString()).Where(n => !string.IsNullOrEmpty(n)))
			viewModel.Columns.Add(new SelectColumnsViewModel.ColumnItem(name!, name!, currentSelection.Contains(name!)));
		return m_dialogHost.ShowDialog(viewModel.View) == true ? viewModel.UserSelection : currentSelection;
	}
}
