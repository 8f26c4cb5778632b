/*
 * Opens the profile management dialog. Each ShowDialog call resolves a ProfileManagementViewModel
 * from a child of the injected container. It then passes the model's View, cast to Window, to the
 * modal dialog host.
 */
using System.Windows;
using ZallaRen.WpfClient.Infrastructure;
using Unity;

namespace ZallaRen.WpfClient.Modules.ProfileManagement
{
	public sealed class ProfileManagementController : IProfileManagementController
	{
		private readonly IUnityContainer      m_container;
		private readonly IModalDialogHost     m_modalDialogHost;
	
		public ProfileManagementController( IUnityContainer container, IModalDialogHost modalDialogHost )
		{
			m_modalDialogHost = modalDialogHost;
			// Registrations made on the child container do not reach the parent container.
			m_container       = container.CreateChildContainer();
		}
	
		public void ShowDialog()
		{
			ProfileManagementViewModel viewModel = m_container.Resolve<ProfileManagementViewModel>();
			m_modalDialogHost.ShowDialog( (Window)viewModel.View, null );
		}
	}
}
