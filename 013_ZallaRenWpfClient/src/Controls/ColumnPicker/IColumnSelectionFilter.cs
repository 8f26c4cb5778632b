/*
 * Decides for each column header whether the column is included.
 */
namespace ZallaRen.WpfClient.Controls.ColumnPicker;

public interface IColumnSelectionFilter
{
	bool IsIncluded(string columnHeader);
}
