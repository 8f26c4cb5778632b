using System;
using System.Collections.Generic;

namespace ZallaRen.Analytics.Analyses
{
    /// <summary>
    /// Holds the list channel results of one analysis. The results can only be changed while the
    /// owning result is Announced and not read-only.
    /// </summary>
    public sealed class ListCalculationResult
    {
        private readonly CalculationResult m_parentCalculationResult;
        private readonly object m_lock = new object();

        /// <summary>
        /// Map of <see cref="ListChannelCalculationResult.Id"/> to the calculation result
        /// </summary>
        private readonly Dictionary<string, ListChannelCalculationResult> m_lists = new Dictionary<string, ListChannelCalculationResult>();

        public ListCalculationResult(CalculationResult parentCalculationResult)
        {
            this.m_parentCalculationResult = parentCalculationResult ?? throw new ArgumentNullException(nameof(parentCalculationResult));
        }

        /// <summary>
        /// A null id returns null instead of throwing on the dictionary lookup.
        /// </summary>
        public ListChannelCalculationResult? ListFromListId(string? listId)
        {
            if (listId == null)
            {
                return null;
            }
            lock (this.m_lock)
            {
                this.m_lists.TryGetValue(listId, out var value);
                return value;
            }
        }

        /// <summary>
        /// Stores a <see cref="CalculationResult"/> for a list channel
        /// </summary>
        /// <param name="result">
        /// The calculation result to store.
        /// </param>
        public void StoreListChannelCalculationResult(ListChannelCalculationResult result)
        {
            ArgumentNullExceptionEx.ThrowIfNull(result, nameof(result));
            this.VerifyState();
            // A result that already belongs to another analysis is rejected. One re-stored for the
            // same analysis passes this check, but the Owner setter below then throws because
            // Owner is already set.
            if (result.Owner != null && result.Owner.AnalysisId != this.m_parentCalculationResult.AnalysisId)
            {
                throw new ArgumentException("Cannot store ListChannelCalculationResult that already belongs to another ListCalculationResult.", nameof(result));
            }
            // Owner is set before the entry is added, so a failing set leaves the dictionary
            // unchanged.
            result.Owner = this.m_parentCalculationResult;
            lock (this.m_lock)
            {
                // Storing the same Id again replaces the earlier result.
                this.m_lists[result.Id] = result;
            }
        }

        /// <summary>
        /// Removes a <see cref="CalculationResult"/> for a list channel
        /// </summary>
        /// <param name="channelResult">
        /// The calculation result to remove.
        /// </param>
        public void RemoveListChannelCalculationResult(ListChannelCalculationResult channelResult)
        {
            ArgumentNullExceptionEx.ThrowIfNull(channelResult, nameof(channelResult));
            this.VerifyState();
            lock (this.m_lock)
            {
                this.m_lists.Remove(channelResult.Id);
            }
        }

        public void ClearCalculationResult()
        {
            this.VerifyState();
            lock (this.m_lock)
            {
                this.m_lists.Clear();
            }
        }


        /// <summary>
        /// Gets the <see cref="CalculationResult"/>s for the list channels.
        /// </summary>
        public IEnumerable<ListChannelCalculationResult> ListChannelCalculationResults => this.m_lists.Values;

        private void VerifyState()
        {
            // The state check comes first: lists change only while the analysis announces, as its
            // channel results do.
            if (this.m_parentCalculationResult.CalculationResultState !=
                CalculationResultState.Unannounced)
            {
                throw new InvalidOperationException("List channel results cannot be modified after the data is announced.");
            }
            if (this.m_parentCalculationResult.IsReadOnly)
            {
                throw new InvalidOperationException("List channel results can only be modified during the owning analysis announce or calculate. ");
            }
        }
    }
}
