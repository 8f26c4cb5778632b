/*
 * Shows the about box modally. Each call resolves a new view model from a child container created
 * at construction, then hands its view, cast to a WPF Window, to the modal dialog host.
 */
using System.Windows;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Infrastructure;
using Unity;

namespace Belnetor.Excel.Modules.AboutBox
{
    public sealed class ExcelAboutBoxController : IAboutBoxController
    {
        private readonly IUnityContainer m_container;
        private readonly IModalDialogHost m_modalDialogHost;

        public ExcelAboutBoxController(IUnityContainer container, IModalDialogHost modalDialogHost)
        {
            m_modalDialogHost = modalDialogHost;
            m_container = container.CreateChildContainer();
        }

        void IAboutBoxController.ShowDialog()
        {
            var model = m_container.Resolve<ExcelAboutBoxViewModel>();
            // The cast throws InvalidCastException if the view is not a Window.
            m_modalDialogHost.ShowDialog((Window)model.View, null);
        }
    }
}
