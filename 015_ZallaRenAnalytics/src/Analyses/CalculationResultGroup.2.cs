/*
 * Holds the channel results of one parent calculation result in a dictionary keyed by each
 * result's Id, with a private lock around every dictionary access. Store, remove and clear first
 * check the parent's state and throw unless it is still unannounced and not read-only. Storing a
 * result also sets its Owner to the parent. Reads hand back copies taken under the lock, so
 * callers can enumerate them while other threads modify the group.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace ZallaRen.Analytics.Analyses
{
    public sealed class CalculationResultGroup
    {
        private readonly CalculationResult m_parentCalculationResult;

        private readonly object m_lock = new object();

        private readonly Dictionary<string, ChannelCalculationResult> m_channelResultsByOutputChannelId
            = new Dictionary<string, ChannelCalculationResult>();

        public CalculationResultGroup(CalculationResult parentCalculationResult)
        {
            m_parentCalculationResult = parentCalculationResult ?? throw new ArgumentNullException(nameof(parentCalculationResult));
        }

        [return: MaybeNull]
        public ChannelCalculationResult FindChannelCalculationResult(string channelId)
        {
            lock (m_lock)
            {
                // A missing Id leaves the out value at its default, so the method returns null
                // rather than throwing; a null channelId throws from the dictionary.
                m_channelResultsByOutputChannelId.TryGetValue(channelId, out var channelResult);
                return channelResult;
            }
        }

        public IEnumerable<ChannelCalculationResult> GetCalculationResultsForSettingsChannel(string settingsId)
        {
            // The filter runs once, under the lock, on the dictionary as it is when called.
            lock (m_lock)
            {
                return m_channelResultsByOutputChannelId.Values.Where(x => x.SettingsId == settingsId).ToList();
            }
        }

        public void StoreChannelCalculationResult(ChannelCalculationResult result)
        {
            ArgumentNullExceptionEx.ThrowIfNull(result, nameof(result));
            VerifyState();

            // Ownership is compared by AnalysisId, not by reference, so a result owned by another
            // parent with the same AnalysisId passes here and is re-owned.
            if (result.Owner != null && result.Owner.AnalysisId != m_parentCalculationResult.AnalysisId)
            {
                throw new ArgumentException("Cannot store ChannelCalculationResult that already belong to another CalculationResultGroup.", nameof(result));
            }

            // Owner is assigned outside the lock, before the result is inserted.
            result.Owner = m_parentCalculationResult;

            lock (m_lock)
            {
                // The indexer replaces any existing result with the same Id instead of throwing.
                m_channelResultsByOutputChannelId[result.Id] = result;
            }
        }

        public void RemoveChannelCalculationResult(ChannelCalculationResult channelResult)
        {
            ArgumentNullExceptionEx.ThrowIfNull(channelResult, nameof(channelResult));
            VerifyState();

            lock (m_lock)
            {
                // Removal is by Id, so any instance with that Id removes the stored one; an
                // unknown Id does nothing, and the removed result keeps its Owner.
                m_channelResultsByOutputChannelId.Remove(channelResult.Id);
            }
        }

        /// <summary>
        /// Removes all <see cref="ChannelCalculationResult"/> instances in this result set.
        /// </summary>
        public void ClearCalculationResult()
        {
            VerifyState();

            lock (m_lock)
            {
                m_channelResultsByOutputChannelId.Clear();
            }
        }

        /// <summary>
        /// Copy of the dictionary values, taken under the lock.
        /// </summary>
        public IReadOnlyCollection<ChannelCalculationResult> ChannelCalculationResults
        {
            get
            {
                lock (m_lock)
                {
                    return m_channelResultsByOutputChannelId.Values.ToList();
                }
            }
        }

        private void VerifyState()
        {
            // The announce check comes first, so an announced parent reports that error even when
            // it is also read-only.
            if (m_parentCalculationResult.CalculationResultState != CalculationResultState.Unannounced)
            {
                throw new InvalidOperationException("Channel results cannot be modified after the data is announced.");
            }

            if (m_parentCalculationResult.IsReadOnly)
            {
                throw new InvalidOperationException("Channel results can only be modified during the owning analysis announce or calculate. ");
            }
        }
    }
}
