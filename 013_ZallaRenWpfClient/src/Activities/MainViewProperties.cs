using CommunityToolkit.Mvvm.ComponentModel;

namespace ZallaRen.WpfClient.Activities
{
	/// <summary>
	/// Properties of the main view that its parts bind to; the program gives whether the command bar
	/// shows at first.
	/// </summary>
	public sealed class MainViewProperties : ObservableObject, IMainViewProperties
	{
		private bool m_commandBarVisible;

		public MainViewProperties(bool commandBarVisible)
		{
			m_commandBarVisible = commandBarVisible;
		}

		public bool CommandBarVisible
		{
			get => m_commandBarVisible;
			set => SetProperty(ref m_commandBarVisible, value);
		}
	}
}
