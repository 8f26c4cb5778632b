using System.Windows;

namespace ZallaRen.WpfClient.Utilities
{
	/// <summary>
	/// Tells the user something from code that has no message box service at hand: the message box
	/// owned by the active window (as <see cref="MessageBoxFacade"/> shows it).
	/// </summary>
	public static class UserNotification
	{
		public static MessageBoxResult Show(string text, string caption, MessageBoxButton button, MessageBoxImage icon)
		{
			return new MessageBoxFacade().ShowDialog(text, caption, button, icon);
		}
	}
}
