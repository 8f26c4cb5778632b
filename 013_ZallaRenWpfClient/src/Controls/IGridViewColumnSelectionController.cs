/*
 * Shows a dialog over the given columns and current selection, and returns the result as strings.
 */
using System.Windows.Controls;

namespace ZallaRen.WpfClient.Controls;

public interface IGridViewColumnSelectionController
{
	IEnumerable<string> ShowDialog(GridViewColumn[] columns, IList<string> currentSelection);
}
