using Telerik.Windows.Controls;

namespace ZallaRen.WpfClient.Controls.ColumnPicker;

/// <summary>
/// Lets the user choose the columns of a grid; state holds the names of the columns shown.
/// </summary>
public interface IColumnSelectionController
{
	bool ShowDialog(GridViewColumnCollection columns, IList<string> state);
}
