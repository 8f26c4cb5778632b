using System.Windows;
using Unity;
using ZallaRen.WpfClient.Infrastructure;

namespace ZallaRen.WpfClient.Modules.ErrorNotification
{
	/// <summary>
	/// Shows the errors dialog modally over the active window.
	/// </summary>
	public sealed class ErrorNotificationController : IErrorNotificationController
	{
		private readonly IUnityContainer m_container;
		private readonly IModalDialogHost m_dialogHost;

		public ErrorNotificationController(IUnityContainer container, IModalDialogHost dialogHost)
		{
			m_container = container;
			m_dialogHost = dialogHost;
		}

		public void ShowDialog()
		{
			var viewModel = m_container.Resolve<ErrorsDialogViewModel>();
			m_dialogHost.ShowDialog((Window)viewModel.View, nameof(ErrorsDialogViewModel));
		}
	}
}
