using Telerik.Windows.Controls;

namespace ZallaRen.WpfClient.Controls
{
	/// <summary>
	/// A column of a <see cref="BelnetorRadGridView"/> that shows its bound member as text and edits
	/// it in a text box.
	/// </summary>
	public class BelnetorRadGridViewTextColumn : GridViewDataColumn
	{
	}
}
