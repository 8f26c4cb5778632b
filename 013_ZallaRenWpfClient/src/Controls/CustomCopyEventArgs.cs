using System.Collections.Generic;
using System.ComponentModel;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace ZallaRen.WpfClient.Controls
{
	/// <summary>
	/// The command parameter of a grid's copy, paste or delete of its selected cells; a handler that
	/// does the work itself sets <see cref="CancelEventArgs.Cancel"/> so that the grid does not.
	/// </summary>
	public sealed class CustomCopyEventArgs : CancelEventArgs
	{
		public CustomCopyEventArgs(GridViewDataControl gridControl, IReadOnlyList<GridViewCellInfo> selection)
		{
			GridControl = gridControl;
			Selection = selection;
		}

		public GridViewDataControl GridControl { get; }

		public IReadOnlyList<GridViewCellInfo> Selection { get; }
	}
}
