using System.Windows.Controls;
using System.Windows.Input;

namespace ZallaRen.WpfClient.Controls
{
	/// <summary>
	/// A tab control that keeps the keyboard focus inside it when the selected tab changes: the
	/// plain tab control leaves the focus on the tab header (or on the removed content).
	/// </summary>
	public class TabControlWithFocusFix : TabControl
	{
		protected override void OnSelectionChanged(SelectionChangedEventArgs e)
		{
			bool hadFocus = IsKeyboardFocusWithin;
			base.OnSelectionChanged(e);
			if (hadFocus && e.OriginalSource == this)
			{
				Dispatcher.BeginInvoke(() => MoveFocus(new TraversalRequest(FocusNavigationDirection.First)));
			}
		}
	}
}
