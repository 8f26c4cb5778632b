using System.Windows.Controls;

namespace ZallaRen.WpfClient.Resources
{
	/// <summary>
	/// The list of series rows of a browser (the recent expressions): rows are picked with the mouse,
	/// several at once with Shift and Ctrl.
	/// </summary>
	public class TimeSeriesMouseDownList : ListBox
	{
		public TimeSeriesMouseDownList()
		{
			SelectionMode = SelectionMode.Extended;
			DisplayMemberPath = "Description";
		}
	}
}
