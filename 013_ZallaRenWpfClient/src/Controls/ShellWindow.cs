using System.Windows;

namespace ZallaRen.WpfClient.Controls
{
	/// <summary>
	/// Main window of a client program: its view model is its data context, and it closes with a
	/// result like the dialogs.
	/// </summary>
	public class ShellWindow<TViewModel, TView> : Window, IWindow, IWindowView, IView<TViewModel>
		where TView : IWindowView
	{
		public TViewModel Model
		{
			get => (TViewModel)DataContext;
			set => DataContext = value;
		}

		public virtual bool AllowErrorNotification => true;

		public virtual bool AllowUserErrorNotification => true;

		/// <summary>
		/// Setting DialogResult closes a window shown by ShowDialog; the shell is shown modelessly,
		/// so it is closed.
		/// </summary>
		public virtual void Close(bool result)
		{
			Close();
		}
	}
}
