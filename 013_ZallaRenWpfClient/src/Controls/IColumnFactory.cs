/*
 * Builds a Telerik GridViewColumn from an arbitrary item object.
 */
using Telerik.Windows.Controls;

namespace ZallaRen.WpfClient.Controls;

public interface IColumnFactory
{
	GridViewColumn CreateColumn(object item);
}
