/*
 * Holds the channel results that one parent CalculationResult owns, keyed by Id and guarded by a
 * single lock. Stores, removes and clears go through VerifyState first, so they work only while
 * the parent is in the NoAnnounceData state and not read-only. Storing also sets the result's
 * Owner to the parent. Lookups and enumerations read under the same lock and return copied lists,
 * so later changes do not affect what callers already hold.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace ZallaRen.Analytics.Analyses;

public sealed class CalculationResultGroup
{
    public CalculationResultGroup(
        CalculationResult parentCalculationResult)
    {
        m_parentCalculationResult = parentCalculationResult
                                    ?? throw new ArgumentNullException(nameof(parentCalculationResult));
    }

    [return: MaybeNull]
    public ChannelCalculationResult
        FindChannelCalculationResult(
            string channelId)
    {
        lock (m_lock)
        {
            // An unknown channelId leaves the out value at its default, so the method returns
            // null.
            m_channelResultsByOutputChannelId.TryGetValue(key: channelId,
                out var channelCalculationResult);
            return channelCalculationResult;
        }
    }

    public IEnumerable<ChannelCalculationResult>
        GetCalculationResultsForSettingsChannel(string settingsId)
    {
        // The filter runs once, on the dictionary as it is when called.
        lock (m_lock)
        {
            // ToList runs inside the lock, so the filtered result is a separate list that later
            // stores and removes cannot change.
            return m_channelResultsByOutputChannelId.Values
                .Where(x =>
                {
                    var value = x.SettingsId;
                    return value == settingsId;
                }).ToList();
        }
    }

    public void
        StoreChannelCalculationResult(
            ChannelCalculationResult result)
    {
        ArgumentNullExceptionEx.ThrowIfNull(result);

        VerifyState();

        // A result is rejected only when its Owner belongs to a different AnalysisId, so a result
        // with no owner, or one owned under the same analysis, is accepted.
        if (result.Owner is not null && result.Owner.AnalysisId != m_parentCalculationResult.AnalysisId)
            throw new ArgumentException(
                "Cannot store ChannelCalculationResult that already belong to another CalculationResultGroup.",
                nameof(result));

        result.Owner = m_parentCalculationResult;
        lock (m_lock)
        {
            // The indexer replaces any earlier result that has the same Id instead of throwing.
            m_channelResultsByOutputChannelId[result.Id] = result;
        }
    }

    public void
        RemoveChannelCalculationResult(
            ChannelCalculationResult channelResult)
    {
        ArgumentNullExceptionEx.ThrowIfNull(channelResult);
        VerifyState();
        lock (m_lock)
        {
            // Removal is by Id only, and an Id that is not present is ignored.
            m_channelResultsByOutputChannelId.Remove(channelResult.Id);
        }
    }

    public void ClearCalculationResult()
    {
        VerifyState();
        lock (m_lock)
        {
            m_channelResultsByOutputChannelId.Clear();
        }
    }

    public IReadOnlyCollection<ChannelCalculationResult> ChannelCalculationResults
    {
        get
        {
            lock (m_lock)
            {
                // Copies the values under the lock, so callers can enumerate the result while the
                // group is being changed.
                return m_channelResultsByOutputChannelId.Values.ToList();
            }
        }
    }

    private void VerifyState()
    {
        // Modification is allowed only before data is announced; any other state throws, even if
        // the parent is not read-only.
        if (m_parentCalculationResult.CalculationResultState != CalculationResult.State.NoAnnounceData)
            throw new InvalidOperationException("Channel results cannot be modified after the data is announced.");
        if (m_parentCalculationResult.IsReadOnly)
            throw new InvalidOperationException(
                "Channel results can only be modified during the owning analysis announce or calculate. ");
    }

    private readonly CalculationResult m_parentCalculationResult;

    private readonly Dictionary<string, ChannelCalculationResult>
        m_channelResultsByOutputChannelId = [];

    private readonly object m_lock = new();
}
