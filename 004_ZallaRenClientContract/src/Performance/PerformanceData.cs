/*
 * Declares an immutable positional record that carries totals, tags and two lists of
 * StatisticsEntry for one published item.
 */
using System;
using System.Collections.Generic;

namespace ZallaRen.ClientContract.Performance;

/// <summary>
/// Generated record equality compares Tags and both lists by reference, not by their contents.
/// </summary>
public sealed record PerformanceData(
    string Id,
    string Title,
    string Publisher,
    DateTime PublishDate,
    int TotalOpens,
    int TotalInteractions,
    string[] Tags,
    List<StatisticsEntry> UsagePerConsumer,
    List<StatisticsEntry> UsageByChart);
