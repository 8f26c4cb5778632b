/*
 * Listens for notification events from a list of servers and feeds them through a batching
 * pipeline into the derived class's ActBatch. Configuration payloads supply the session id,
 * machine id and server list. TryStart runs from the constructor or once important initialization
 * completes, on every configuration reload and on every update; it cancels any running listener
 * and starts Listen on a fresh token against the first server. Records pass through a BatchBlock
 * of up to 100 records, linked to an ActionBlock that runs up to two batches at once. Connection
 * changes are published as events, and GetNextServer rotates through the server list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.FileStorage.Remote;
using ZallaRen.Services.Events;
using ZallaRen.Settings2;
using ZallaRen.UsageStatistics;

namespace ZallaRen.AnalyticsProperties.Services.EventSubscription;

public abstract partial class EventSubscriptionListenerBase
{
    private readonly TimeSpan m_errorDelay = TimeSpan.FromSeconds(30);
    private readonly IProviderConfigurationSource m_providerConfigurationSource;
    private readonly IWebConnector m_webConnector;
    private readonly TimeSpan m_postLoginDelay = TimeSpan.FromSeconds(5);

    private readonly IResetManager m_resetManager;
    protected readonly IEventAgency m_events;
    private readonly IUsageCounter m_usageCounter;
    protected readonly ILogger m_logger;
    private readonly IWebConnectorProxySelector m_webProxySelector;
    protected readonly ISettingsRepository m_settings;

    /// <summary>
    /// Groups records into arrays of up to 100 before handing them to m_workBlock.
    /// </summary>
    private readonly BatchBlock<NotificationRecord> m_batchBlock;
    private readonly ActionBlock<NotificationRecord[]> m_workBlock;

    /// <summary>
    /// Guards m_cts and m_lastTrigger, so restarts and batch triggers from different threads don't
    /// interleave.
    /// </summary>
    private readonly object m_lock = new();
    private CancellationTokenSource? m_cts;
    private DateTime? m_lastTrigger;
    /// <summary>
    /// Server addresses with "all/" appended by OnUpdate; a start always begins at the first entry.
    /// </summary>
    private List<string> m_servers = [];
    protected string? m_currentServer;
    private string? m_sessionId;
    protected string? m_machineId;
    protected DateTimeOffset? m_startUpTime;
    protected bool m_connectionLost;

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
        // The subscription is made before the first start attempt. A start without a session id or
        // servers returns early, so listening only begins once OnUpdate has supplied them.
        m_events.GetEvent<EventSubscriptionConfigurationEvent, EventSubscriptionConfigurationEventPayload>()
            .Subscribe(OnUpdate);
        if (resetManager.IsImportantInitializationCompleted)
            TryStart();
        else
            resetManager.ImportantInitializationCompleted += (o, e) => TryStart();
        resetManager.ReloadConfiguration += (o, e) => TryStart();
        m_providerConfigurationSource = providerConfigurationSource;
        // A capacity of 101 buffers one full batch of 100 plus one record; further offers wait
        // until space frees up.
        m_batchBlock = new BatchBlock<NotificationRecord>(100, new GroupingDataflowBlockOptions
        {
            BoundedCapacity = 101
        });
        // At most two batches run concurrently and five are buffered, so a slow ActBatch holds
        // back the batch block.
        m_workBlock = new ActionBlock<NotificationRecord[]>(
            ActBatch,
            new ExecutionDataflowBlockOptions
            {
                MaxDegreeOfParallelism = 2,
                BoundedCapacity = 5
            }
        );
        // Completing the batch block then also completes the work block after its pending batches.
        m_batchBlock.LinkTo(m_workBlock, new DataflowLinkOptions { PropagateCompletion = true });
    }

    /// <summary>
    /// Cancels the previous run, then starts Listen on a new token only if a session id and at
    /// least one server are known.
    /// </summary>
    private void TryStart()
    {
        if (!m_resetManager.IsImportantInitializationCompleted)
            return;

        lock (m_lock)
        {
            // Cancelling before the checks stops an old listener even when the new configuration
            // cannot start one.
            m_cts?.Cancel();

            if (m_sessionId is null)
                return;
            if (m_servers.Count == 0)
                return;
            m_cts = new CancellationTokenSource();
            m_currentServer = m_servers[0];
            var token = m_cts.Token;
            // Listen runs on the thread pool, so the lock is released at once; its task is passed
            // to IgnoreExceptions with the logger.
            Task.Run(() => Listen(token)).IgnoreExceptions(m_logger);
        }
    }

    private sealed class Data
    {
        public NotificationEvent? Body { get; set; }
    }

    protected sealed class NotificationEvent
    {
        public string? Payload { get; set; }
        public string? AssetId { get; set; }
        public string? Destination { get; set; }
        public string? DestinationAssetId { get; set; }
        public string? EventType { get; set; }
        public string? Offsets { get; set; }
        public int GkUserId { get; set; }
        public string? MessageUuid { get; set; }
        public string? MachineId { get; set; }
        public DateTimeOffset Timestamp { get; set; }
    }

    /// <summary>
    /// One queued notification with its resolved paths, update kind, subscription path and a
    /// cancellation token.
    /// </summary>
    protected record NotificationRecord(
        // ReSharper disable NotAccessedPositionalProperty.Local
        NotificationEvent Notification,
        bool IsOld,
        Mri Path,
        Mri? NewPath,
        UpdateType UpdateType,
        Mri? SubscriptionPath,
        CancellationToken Token
    );

    /// <summary>
    /// Each server gets "all/" appended; for example, "s1/" becomes "s1/all/".
    /// </summary>
    private Task OnUpdate(EventSubscriptionConfigurationEventPayload arg)
    {
        m_sessionId = arg.SessionId;
        m_machineId = arg.MachineId;
        m_servers = arg.ServerList.Select(s => s + "all/").ToList();
        TryStart();
        return Task.CompletedTask;
    }

    /// <summary>
    /// Makes up to ServerRetryCount (10) load attempts, pausing 200 ms after each failure, so about
    /// 2 seconds of retries pass before it throws.
    /// </summary>
    private async Task<ICommunicationState> LoadCommunicationState()
    {
        var attempts = 0;
        while (attempts < ServerRetryCount)
        {
            try
            {
                return await m_settings.Load<ICommunicationState>().ConfigureAwait(false);
            }
            catch
            {
                attempts++;
            }

            await Task.Delay(TimeSpan.FromMilliseconds(200)).ConfigureAwait(false);
        }

        throw new InvalidOperationException("Failed to load CommunicationState for SSE");
    }

    /// <summary>
    /// Unlike TryStart, this restarts without checking initialization, session or servers, and
    /// leaves m_currentServer unchanged.
    /// </summary>
    public void ReloadAllEvents()
    {
        lock (m_lock)
        {
            m_cts?.Cancel();
            m_cts = new CancellationTokenSource();
            var token = m_cts.Token;
            Task.Run(() => Listen(token)).IgnoreExceptions(m_logger);
        }
    }

    private const int ServerRetryCount = 10;

    public Task TriggerLogin(CancellationToken cancellationToken)
    {
        return m_webConnector.CallWithoutResponse("GetUserSettings", XmlRequestData.Get(), cancellationToken);
    }

    /// <summary>
    /// A call within 990 ms of the last accepted one returns at once. Otherwise it waits 1000 ms
    /// and forces the batch block to emit what it holds, even fewer than 100 records. For example,
    /// calls at 0, 500 and 1200 ms give flushes near 1000 and 2200 ms.
    /// </summary>
    private async void TriggerBatchAfterDelay()
    {
        lock (m_lock)
        {
            DateTime now = DateTime.Now;
            if (m_lastTrigger is { } lastTrigger && (now - lastTrigger).TotalMilliseconds < 990)
            {
                return;
            }

            m_lastTrigger = now;
        }

        await Task.Delay(1000).ConfigureAwait(false);
        m_batchBlock.TriggerBatch();
    }

    protected abstract Task ActBatch(NotificationRecord[] records);

    /// <summary>
    /// DELETE without a new path is a hard delete, and RENAME within the same parent is a rename,
    /// otherwise a move. RENAME requires a non-null newPath, and unknown strings map to
    /// Unspecified.
    /// </summary>
    protected static UpdateType GetUpdateType(string update, Mri path, Mri? newPath) =>
        update switch
        {
            "UPDATE" => UpdateType.Update,
            "ADD" => UpdateType.Add,
            "DELETE" when newPath is null => UpdateType.HardDelete,
            "DELETE" => UpdateType.Delete,
            "COPY" => UpdateType.Copy,
            "RENAME" when path.ParentPath() == newPath!.ParentPath() => UpdateType.Rename,
            "RENAME" => UpdateType.Move,
            _ => UpdateType.Unspecified
        };

    /// <summary>
    /// Publishes Connected only on the change from lost to ok, so repeated successes publish
    /// nothing.
    /// </summary>
    private void NotifyConnectionOk()
    {
        if (m_connectionLost)
        {
            m_connectionLost = false;
            m_events.GetEvent<EventSubscriptionConnectionStateEvent, EventSubscriptionConnectionStatePayload>()
                .Publish(EventSubscriptionConnectionStateEvent.Connected).IgnoreExceptions();
        }
    }

    /// <summary>
    /// Every error is published with its exception and marks the connection lost, so the next
    /// success reports Connected.
    /// </summary>
    private void NotifyConnectionError(Exception ex)
    {
        m_connectionLost = true;
        m_events.GetEvent<EventSubscriptionConnectionStateEvent, EventSubscriptionConnectionStatePayload>()
            .Publish(new EventSubscriptionConnectionStatePayload(ex)).IgnoreExceptions();
    }

    /// <summary>
    /// Returns the server after m_currentServer, wrapping to the first; an unknown current server
    /// also yields the first. For example, with [a,b,c] the server after c is a; with no servers
    /// the result is null.
    /// </summary>
    private string? GetNextServer()
    {
        int index = m_servers.IndexOf(m_currentServer!);
        if (index == -1 && m_servers.Count == 0)
            return null;
        if (index + 1 >= m_servers.Count)
            return m_servers[0];
        return m_servers[index + 1];
    }
}
