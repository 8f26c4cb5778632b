/*
 * Keeps a background listener for server-sent notification events in step with configuration and
 * reset signals. The constructor subscribes to configuration updates, which supply the session id,
 * machine id and server list. It also hooks initialization-completed and reload signals. Each of
 * these signals goes through TryStart, which cancels any running listen and, once a session and
 * servers exist, starts Listen on the first server under a fresh token. A lock serialises starts
 * so only the newest token source is kept. Connection-state events are published on the
 * transitions between lost and connected, and GetNextServer rotates through the server list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.AccountSettings;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.FileStorage.Remote;
using ZallaRen.Services.Events;
using ZallaRen.Settings2;
using ZallaRen.UsageStatistics;

namespace ZallaRen.AnalyticsProperties.Services.EventSubscription
{
  public abstract partial class EventSubscriptionListenerBase
  {
    /// <summary>
    /// Wrapper whose Body holds the NotificationEvent carried by a received message.
    /// </summary>
    private sealed class Data
    {
      public NotificationEvent Body { get; set; }
    }

    protected sealed class NotificationEvent
    {
      public string Payload { get; set; }

      public string AssetId { get; set; }

      public string Destination { get; set; }

      public string DestinationAssetId { get; set; }

      public string EventType { get; set; }

      public string Offsets { get; set; }

      public int GkUserId { get; set; }

      public string MessageUuid { get; set; }

      public string MachineId { get; set; }

      public DateTimeOffset Timestamp { get; set; }
    }

    /// <summary>
    /// Attempt limit used by LoadCommunicationState before it gives up.
    /// </summary>
    private const int ServerRetryCount = 10;

    private readonly IProviderConfigurationSource m_providerConfigurationSource;

    private readonly IWebConnector m_webConnector;

    private readonly IResetManager m_resetManager;
    protected readonly IEventAgency m_events;

    private readonly IUsageCounter m_usageCounter;

    /// <summary>
    /// Guards replacing m_cts and starting Listen, so that two concurrent starts cannot both leave
    /// a live listener.
    /// </summary>
    private readonly object m_lock = new object();
    protected readonly ILogger m_logger;

    private readonly IWebConnectorProxySelector m_webProxySelector;
    protected readonly ISettingsRepository m_settings;

    private readonly TimeSpan m_errorDelay = TimeSpan.FromSeconds(30.0);

    private readonly TimeSpan m_postLoginDelay = TimeSpan.FromSeconds(5.0);

    private CancellationTokenSource m_cts;

    private List<string> m_servers = new List<string>();

    protected string m_currentServer;

    private string m_sessionId;

    protected string m_machineId;

    protected DateTimeOffset? m_startUpTime;

    /// <summary>
    /// Set by every reported error and cleared only when NotifyConnectionOk publishes Connected, so
    /// the reconnect event fires once per outage.
    /// </summary>
    protected bool m_connectionLost;

    protected abstract Task Act(NotificationEvent notification, bool isOld, Mri path, Mri newPath, CancellationToken token);

    public EventSubscriptionListenerBase(
      IResetManager resetManager,
      IEventAgency events,
      IUsageCounter usageCounter,
      ILogger logger,
      IWebConnectorProxySelector webProxySelector,
      ISettingsRepository settings,
      IProviderConfigurationSource providerConfigurationSource,
      IWebConnector webConnector)
    {
      m_resetManager = resetManager;
      m_events = events;
      m_usageCounter = usageCounter;
      m_logger = logger;
      m_webProxySelector = webProxySelector;
      m_settings = settings;
      m_webConnector = webConnector;
      m_events.GetEvent<EventSubscriptionConfigurationEvent, EventSubscriptionConfigurationEventPayload>().Subscribe(OnUpdate, ThreadingMethod.PublisherThread, true);
      // If initialization has already finished, the listener starts now; otherwise it waits for
      // the completion event.
      if (resetManager.IsImportantInitializationCompleted)
      {
        TryStart();
      }
      else
      {
        resetManager.ImportantInitializationCompleted += delegate
        {
          TryStart();
        };
      }
      resetManager.ReloadConfiguration += delegate
      {
        TryStart();
      };
      m_providerConfigurationSource = providerConfigurationSource;
    }

    private void TryStart()
    {
      if (!m_resetManager.IsImportantInitializationCompleted)
      {
        return;
      }
      lock (m_lock)
      {
        // The current listener is cancelled before the checks, so a start without a session or
        // servers leaves nothing listening.
        m_cts?.Cancel();
        if (m_sessionId == null)
        {
          return;
        }
        if (m_servers.Count == 0)
        {
          return;
        }
        m_cts = new CancellationTokenSource();
        // A fresh start always begins at the head of the list, even if an earlier run had rotated
        // to another server.
        m_currentServer = m_servers[0];
        // The token is copied to a local so the task keeps its own token, even if m_cts is later
        // replaced by another start.
        CancellationToken token = m_cts.Token;
        Task.Run(() => Listen(token)).IgnoreExceptions(m_logger);
      }
    }

    private Task OnUpdate(EventSubscriptionConfigurationEventPayload arg)
    {
      m_sessionId = arg.SessionId;
      m_machineId = arg.MachineId;
      // The old list is replaced wholesale, and each entry gets "all/" appended: server "s"
      // becomes "s" + "all/".
      m_servers = arg.ServerList.Select(s => s + "all/").ToList();
      TryStart();
      return Task.CompletedTask;
    }

    private async Task<ICommunicationState> LoadCommunicationState()
    {
      int attempts = 0;
      ICommunicationState communicationStateSource;
      // Makes up to 10 attempts, 200 ms apart, so it waits about 2 seconds in total before
      // throwing. Any exception from Load counts as a failed attempt.
      while (attempts < ServerRetryCount)
      {
        try
        {
          communicationStateSource = await m_settings.Load<ICommunicationState>().ConfigureAwait(false);
        }
        catch
        {
          ++attempts;
          await Task.Delay(TimeSpan.FromMilliseconds(200)).ConfigureAwait(false);
          continue;
        }
        return communicationStateSource;
      }
      throw new InvalidOperationException("Failed to load CommunicationState for SSE");
    }

    /// <summary>
    /// Restarts listening under a new token on whatever m_currentServer holds, without the session
    /// and server checks that TryStart makes.
    /// </summary>
    public void ReloadAllEvents()
    {
      lock (m_lock)
      {
        m_cts?.Cancel();
        m_cts = new CancellationTokenSource();
        CancellationToken token = m_cts.Token;
        Task.Run(() => Listen(token)).IgnoreExceptions(m_logger);
      }
    }

    public Task TriggerLogin(CancellationToken cancellationToken)
    {
      return m_webConnector.CallWithoutResponse("GetUserSettings", XmlRequestData.Get(null), cancellationToken);
    }

    /// <summary>
    /// Maps the server's update verb to an UpdateType. For RENAME, moving from a/b/x to a/b/y keeps
    /// the parent and gives Rename, while moving to a/c/y gives Move. DELETE with a target path
    /// gives Delete; with a null newPath it gives HardDelete. Unknown verbs give Unspecified.
    /// </summary>
    protected static UpdateType GetUpdateType(string update, Mri path, Mri newPath)
    {
      switch (update)
      {
      case "UPDATE":
        return UpdateType.Update;
      case "ADD":
        return UpdateType.Add;
      case "COPY":
        return UpdateType.Copy;
      case "RENAME":
        if (path.ParentPath() == newPath.ParentPath())
        {
          return UpdateType.Rename;
        }
        return UpdateType.Move;
      case "DELETE":
        if (newPath != null)
        {
          return UpdateType.Delete;
        }
        return UpdateType.HardDelete;
      default:
        return UpdateType.Unspecified;
      }
    }

    private void NotifyConnectionOk()
    {
      if (m_connectionLost)
      {
        m_connectionLost = false;
        m_events.GetEvent<EventSubscriptionConnectionStateEvent, EventSubscriptionConnectionStatePayload>().Publish(EventSubscriptionConnectionStateEvent.Connected).IgnoreExceptions();
      }
    }

    private void NotifyConnectionError(Exception ex)
    {
      m_connectionLost = true;
      m_events.GetEvent<EventSubscriptionConnectionStateEvent, EventSubscriptionConnectionStatePayload>().Publish(new EventSubscriptionConnectionStatePayload(ex)).IgnoreExceptions();
    }

    /// <summary>
    /// Cycles through the list. With [A,B,C] and current C, the index is 2, and 3 &gt;= 3 wraps to
    /// A. A current server not in the list gives index -1 and so yields the first entry. An empty
    /// list yields null.
    /// </summary>
    private string GetNextServer()
    {
      int num = m_servers.IndexOf(m_currentServer);
      if (num == -1 && m_servers.Count == 0)
      {
        return null;
      }
      if (num + 1 >= m_servers.Count)
      {
        return m_servers[0];
      }
      return m_servers[num + 1];
    }
  }
}
