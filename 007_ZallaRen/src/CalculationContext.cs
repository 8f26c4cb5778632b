using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;

namespace ZallaRen;

/// <summary>
/// What one calculation runs under: how it may use the cache, why its entities are downloaded,
/// which analyses it targets and how far it goes, and, for a calculation nested in another (a
/// document or macro series), the document and revision it reads.
/// </summary>
public sealed class CalculationContext
{
    /// <summary>
    /// The context of a calculation that nothing started: no cache preference, no target.
    /// </summary>
    public static CalculationContext RootInstance { get; } = new();

    public CalculationContext()
    {
    }

    public CalculationContext(CachePreference? cachePreference, EntityDownloadReason? downloadReason = null, Guid? targetAnalysis = null)
    {
        CachePreference = cachePreference;
        DownloadReason = downloadReason;
        TargetAnalysis = targetAnalysis;
    }

    public CalculationContext(Guid targetAnalysis, EntityDownloadReason downloadReason, CachePreference? cachePreference)
        : this(cachePreference, downloadReason, targetAnalysis)
    {
    }

    /// <summary>
    /// A calculation nested in parent that reads documentName at revision; it keeps the parent's
    /// cache preference and download reason.
    /// </summary>
    public CalculationContext(CalculationContext parent, string documentName, Revision? revision = null)
        : this(parent, revision)
    {
        DocumentName = documentName;
    }

    public CalculationContext(CalculationContext parent, Revision? revision)
    {
        Parent = parent;
        CachePreference = parent?.CachePreference;
        DownloadReason = parent?.DownloadReason;
        CalculationType = parent?.CalculationType ?? CalculationKind.CalculateAll;
        Revision = revision;
    }

    public CachePreference? CachePreference { get; set; }

    public EntityDownloadReason? DownloadReason { get; }

    public Guid? TargetAnalysis { get; }

    /// <summary>
    /// Further analyses that the calculation must reach; null when there are none.
    /// </summary>
    public HashSet<Guid> TargetAnalyses { get; set; }

    public CalculationKind CalculationType { get; set; } = CalculationKind.CalculateAll;

    /// <summary>
    /// True when only the target analyses, not the whole document, are to be handled.
    /// </summary>
    public bool OnlyToTarget => CalculationType is CalculationKind.AnnounceToTarget or CalculationKind.CalculateToTarget;

    /// <summary>
    /// True when the analyses only announce their outputs and calculate nothing.
    /// </summary>
    public bool OnlyAnnounce => CalculationType is CalculationKind.AnnounceAll or CalculationKind.AnnounceToTarget;

    public CalculationContext Parent { get; }

    public string DocumentName { get; }

    public Revision? Revision { get; }

    /// <summary>
    /// The time that relative revisions are resolved against; null means the current time.
    /// </summary>
    public DateTimeOffset? Now { get; set; }

    /// <summary>
    /// Adds amount to the named counter. A nested calculation counts into the context that
    /// started it, so the root's counters hold the whole calculation.
    /// </summary>
    public void IncrementCounter(string name, int amount)
    {
        var root = this;
        while (root.Parent != null)
        {
            root = root.Parent;
        }

        root.m_counters.AddOrUpdate(name, amount, (_, value) => value + amount);
    }

    /// <summary>
    /// Writes the counters, by name, to the log.
    /// </summary>
    public void LogCounters(ILogger logger)
    {
        if (!logger.IsInfoEnabled)
        {
            return;
        }

        foreach (var counter in m_counters.OrderBy(c => c.Key, StringComparer.Ordinal))
        {
            logger.LogInfo($"{counter.Key}: {counter.Value}");
        }
    }

    private readonly ConcurrentDictionary<string, int> m_counters = new();
}

public static class CalculationContextExtensions
{
    /// <summary>
    /// The context's cache preference; DownloadIfExpired when it has none, or when there is no
    /// context (the providers are called with none).
    /// </summary>
    public static CachePreference CachePreferenceOrDownloadIfExpired(this CalculationContext? calculationContext) =>
        calculationContext?.CachePreference ?? Communication.CachePreference.DownloadIfExpired;
}
