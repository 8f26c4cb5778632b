/*
 * Checks whether any data centers are unreachable and, if any are, posts an error notification. If
 * none are, it clears error notifications instead. Clicking the notification opens a dialog
 * listing the addresses. Choosing Dismiss there asks the performance controller to clear its list
 * of unreachable servers, without waiting for it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZallaRen;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Communication.PerformanceTest;
using ZallaRen.UsageStatistics;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Utilities;

namespace Belnetor.MainApp.Modules.UnreachableServersNotification
{
  public class UnreachableServersNotificationController
  {
    private const string DialogCaption = "One or more Quanovel data centers cannot be reached";

    private readonly INotificationService m_notificationService;

    private readonly IResolver m_resolver;

    private readonly ICommunicationPerformanceController m_communicationPerformanceController;
    private readonly ILogger m_logger;
    private readonly IUsageCounter m_usageCounter;

    public UnreachableServersNotificationController(INotificationService notificationService,
      IResolver resolver, ICommunicationPerformanceController communicationPerformanceController,
      ILogger logger, IUsageCounter usageCounter)
    {
      m_notificationService = notificationService;
      m_resolver = resolver;
      m_communicationPerformanceController = communicationPerformanceController;
      m_logger = logger;
      m_usageCounter = usageCounter;
    }

    /// <summary>
    /// async void, so every exception is caught here; one escaping would be rethrown on the UI
    /// synchronization context. VerifyAccess requires the call to start on the UI thread.
    /// </summary>
    async public void CheckAnyServersUnreachable()
    {
      TaskUtilities.VerifyAccess();

      try
      {
        // ConfigureAwait(true) resumes on the UI thread, so the notification service below is
        // touched there.
        var unreachableServers = await m_communicationPerformanceController.GetListOfUnreachableServers(false).ConfigureAwait(true);
        // With a null or empty list, every notification of type Error is removed, not only the one
        // added here.
        if (unreachableServers is not null && unreachableServers.Any())
        {
          ShowNotification(unreachableServers);
          return;
        }

        m_notificationService.RemoveType(NotificationType.Error);
      }
      catch (Exception exception)
      {
        m_logger.LogError(exception, "Exception while trying to show Unreachable Servers Notification.");
        m_usageCounter.IncrementError("Belnetor.MainApp.Modules.UnreachableServersNotification.UnreachableServersNotificationController.CheckAnyServersUnreachable");
      }
    }

    private void ShowNotification(IReadOnlyCollection<string> unreachableServers)
    {
      // The callback gets whether close was clicked; its bool result goes back to the
      // notification.
      var notification = new Notification(NotificationType.Error, DialogCaption,
        closeClicked => OpenDialog(unreachableServers, closeClicked));

      m_notificationService.Add(notification);
    }

    private bool OpenDialog(IReadOnlyCollection<string> unerachableServers,
      bool closeClicked)
    {
      // A close click skips the dialog and returns true straight away.
      if (closeClicked)
        return true;

      // The result is true only when Dismiss is chosen. Cancel, or closing the dialog, leaves the
      // server list untouched.
      var result = m_resolver.Resolve<IMessageBoxFacade>().ShowDialog(
        "One or more of the Quanovel data centers cannot be reached from your computer. " +
        "As a result, the redundancy is reduced and the service can be less reliable.\n" +
        "A common reason for this is that access is blocked by a firewall or proxy server. You should inform your it-department.\n" +
        $"The following addresses cannot be reached: {string.Join(", ", unerachableServers)}",
        DialogCaption,
        buttons: new[]
        {
          ("Dismiss", "dismiss"),
          ("Cancel", "cancel")
        },
        defaultButtonName: "dismiss",
        cancelButtonName: "cancel",
        icon: TaskDialogIcon.Warning) == "dismiss";

      if (result)
        m_communicationPerformanceController.ClearListOfUnreachableServers().IgnoreExceptions();

      return result;
    }
  }
}
