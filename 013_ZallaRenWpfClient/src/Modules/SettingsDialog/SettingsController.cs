/*
 * Shows the settings dialog modally and remembers whether a logon error has been reported. Each
 * showing builds a child region manager and a child container, resolves the view model from them,
 * binds the regions to the view, and disposes the container after the dialog closes. A logon error
 * that appears while the dialog is open invalidates its login at once. One seen earlier is applied
 * when the next dialog opens, and closing with true clears it.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using Prism.Regions;
using Unity;
using ZallaRen.Communication.PasswordReset;
using ZallaRen.Logging;
using ZallaRen.Services.Events;
using ZallaRen.Unity;
using ZallaRen.WpfClient.Infrastructure;

namespace ZallaRen.WpfClient.Modules.SettingsDialog;

public sealed class SettingsController : ISettingsController
{
    private readonly IUnityContainer m_container;
    private readonly IRegionManager m_regionManager;
    private readonly IModalDialogHost m_host;
    private readonly IErrorsService m_errorsService;
    /// <summary>
    /// Last value seen of the errors service's logon-error flag, used to detect a change from false
    /// to true.
    /// </summary>
    private bool m_loginErrorPresent;
    private SettingsViewModel? m_settingsViewModel;

    public SettingsController(IUnityContainer container, IRegionManager regionManager, IModalDialogHost host, IEventAgency events, IErrorsService errorsService)
    {
        m_container = container;
        m_regionManager = regionManager;
        m_host = host;
        events.GetEvent<ErrorEvent, object?>().Subscribe(this.HandleErrorsChanged, ThreadingMethod.Foreground);
        m_errorsService = errorsService;
    }

    /// <summary>
    /// Only a rising edge reaches the open dialog. A false-to-true change calls InvalidateLogin
    /// once; later events while the error persists only store true again.
    /// </summary>
    private Task HandleErrorsChanged(object arg)
    {
        bool newLoginError = m_errorsService.HasLogonError;
        if (m_settingsViewModel != null && newLoginError && !m_loginErrorPresent)
            m_settingsViewModel.InvalidateLogin();
        m_loginErrorPresent = newLoginError;
        return Task.CompletedTask;
    }

   
    bool? ISettingsController.ShowSettings(SavableContext context)
    {
        return ShowSettings(context);
    }

    bool? ISettingsController.ShowSettings()
    {
        return ShowSettings(null);
    }

    private bool? ShowSettings(SavableContext? context)
    {
        var regionManager = m_regionManager.CreateRegionManager();
        var container = m_container.CreateChildContainer();

        try
        {
            // These registrations exist only in the child container, so the resolver, region
            // manager and password reset handler belong to this one dialog and go away with the
            // Dispose in finally.
            container.RegisterType<IResolver, UnityContainerAdapter>(TypeLifetime.Singleton);
            container.RegisterInstance(regionManager);
            container.RegisterSingleton<IPasswordResetHandler, PasswordResetHandler>();

            m_settingsViewModel = container.Resolve<SettingsViewModel>();

            RegionManager.SetRegionManager((DependencyObject)m_settingsViewModel.View, regionManager);
            RegionManager.UpdateRegions();

            m_settingsViewModel.Initialize(context);
            if (m_loginErrorPresent)
                m_settingsViewModel.InvalidateLogin();
            bool? ret = m_host.ShowDialog((Window)m_settingsViewModel.View);
            if (ret == true)
                m_loginErrorPresent = false;
            return ret;
        }
        finally
        {
            // Clearing the view model makes IsDialogOpen false and stops error events from
            // reaching a closed dialog.
            m_settingsViewModel = null;
            container.Dispose();
        }
    }

    public bool IsDialogOpen => m_settingsViewModel != null;
}
