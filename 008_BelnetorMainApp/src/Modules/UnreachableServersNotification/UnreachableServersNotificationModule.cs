/*
 * On each hourly task event, the check for unreachable servers runs on the UI thread through a
 * singleton controller.
 */
using System;
using ZallaRen.WpfClient;
using Prism.Events;
using Prism.Ioc;
using Prism.Modularity;
using Unity;

namespace Belnetor.MainApp.Modules.UnreachableServersNotification
{
  public class UnreachableServersNotificationModule : IModule
  {
    private readonly IUnityContainer m_container;
    private readonly IEventAggregator m_eventAggregator;

    public UnreachableServersNotificationModule(IUnityContainer container,
      IEventAggregator eventAggregator)
    {
      m_container = container;
      m_eventAggregator = eventAggregator;
    }

    public void OnInitialized(IContainerProvider containerProvider)
    {
      // keepSubscriberReferenceAlive is true, so Prism holds this lambda strongly and the
      // subscription stays for the app's lifetime. UIThread satisfies the controller's
      // VerifyAccess check.
      m_eventAggregator.GetEvent<HourlyTaskEvent>().Subscribe(() =>
        m_container.Resolve<UnreachableServersNotificationController>().CheckAnyServersUnreachable(),
        ThreadOption.UIThread, true);
    }

    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
      // A singleton, so each hourly check uses the same controller instance.
      m_container.RegisterSingleton<UnreachableServersNotificationController>();
    }
  }
}
