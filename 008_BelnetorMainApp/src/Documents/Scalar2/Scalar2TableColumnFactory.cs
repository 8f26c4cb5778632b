/*
 * Creates a read-only, unsortable grid column for each Scalar2 table channel. The column's key is
 * the channel's position in the table's channel list, and that key selects the saved width. The
 * width defaults to 150 when none is stored or when it is NaN. Cells bind to the row item's
 * indexer using the channel id.
 */
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Controls.ColumnPicker;
using System.Windows;
using System.Windows.Data;
using Telerik.Windows.Controls;

namespace Belnetor.MainApp.Documents.Scalar2
{
	public sealed class Scalar2TableColumnFactory : IColumnFactory
	{
		private readonly Scalar2TableViewProperties m_table;
		public Scalar2TableColumnFactory(Scalar2TableViewProperties table)
		{
			m_table = table;
		}

		public GridViewColumn CreateColumn(object item)
		{
			if (!(item is Scalar2TableChannelViewProperties c))
				return null;

			// Because the key is a position, a channel that moves picks up the width saved for its
			// new position.
			var key = m_table.Channels.Items.IndexOf(c).ToString();
			var width = m_table.ViewProperties.State.ColumnWidth.TryGetValue(key, out var outW) ? outW : 150;
			if (double.IsNaN(width)) width = 150;
			// The cell shows its Scalar2CellViewModel through that type's data template.
			var cell = new FrameworkElementFactory(typeof(System.Windows.Controls.ContentPresenter));
			cell.SetBinding(System.Windows.Controls.ContentPresenter.ContentProperty, new Binding("[" + c.ChannelId + "]"));
			var column = new GridViewDataColumn
			{
				DataMemberBinding = new Binding("[" + c.ChannelId + "]"),
				CellTemplate = new DataTemplate { VisualTree = cell },
				Header = new Scalar2TableColumnSpecification(c),
				IsSortable = false,
				IsReadOnly = true,
				MinWidth = 50,
				Width = width
			};
			column.SetResourceReference(GridViewColumn.HeaderCellStyleProperty, "FillDownHeaderStyle");
			// Registers the same position key that the width was read under.
			DynamicColumnGridView.SetColumnDescription(column, key);
			BelnetorRadGridView.SetBindWidth(column, true);
			return column;
		}
	}
}
