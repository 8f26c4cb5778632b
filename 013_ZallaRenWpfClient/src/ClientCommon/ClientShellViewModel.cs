using System.Windows.Input;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.ClientCommon
{
	/// <summary>
	/// View model of a client program's shell. The shell window forwards to it the routed commands
	/// that no element handled, the files dropped on it, and when it is shown or hidden. A program
	/// started as an embedded server (COM's "-Embedding") starts with the shell hidden.
	/// </summary>
	public abstract class ClientShellViewModel<TView> : WindowViewModelBase<TView>
		where TView : IWindowView
	{
		private bool m_isShown;
		private bool m_isEmbedded;

		protected ClientShellViewModel(TView view, IResolver resolver, IResetManager resetManager)
			: base(view, "Shell")
		{
			Resolver = resolver;
			ResetManager = resetManager;
		}

		public IResolver Resolver { get; }

		protected IResetManager ResetManager { get; }

		/// <summary>
		/// Whether the shell window is visible.
		/// </summary>
		public bool IsShown
		{
			get => m_isShown;
			private set => UpdateProperty(ref m_isShown, value);
		}

		/// <summary>
		/// Whether the program was started as an embedded server, with the shell hidden.
		/// </summary>
		public bool IsEmbedded
		{
			get => m_isEmbedded;
			private set => UpdateProperty(ref m_isEmbedded, value);
		}

		public void StartEmbedded()
		{
			IsEmbedded = true;
		}

		public void Shown()
		{
			IsShown = true;
		}

		public void Hidden()
		{
			IsShown = false;
		}

		public virtual void PreviewExecute(ExecutedRoutedEventArgs e)
		{
		}

		public virtual void Execute(ExecutedRoutedEventArgs e)
		{
		}

		public virtual void CanExecute(CanExecuteRoutedEventArgs e)
		{
		}

		/// <summary>
		/// Opens the files dropped on the shell, given as file links.
		/// </summary>
		public virtual void Open(string[] files)
		{
		}
	}
}
