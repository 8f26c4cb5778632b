/*
 * Carries what one formula evaluation shares: its calendar, its clock, a cancellation token
 * exposed both as a flag and as a throwing check, and a thread-safe cache of call results keyed by
 * FunctionResultKey. The cache lives as long as this object, so results are shared only within one
 * evaluation.
 */
using System.Collections.Concurrent;
using System.Threading;
using ZallaRen.Common;
using ZallaRen.Common.Entities;

namespace ZallaRen.DataSeries.FormulaLanguage
{
    /// <summary>
    /// The calendar, clock and cancellation of one formula evaluation, with the results of calls
    /// that functions share.
    /// </summary>
    public sealed class FunctionEvaluationContext : IFunctionEvaluationContext
    {
        private readonly CancellationToken m_cancellationToken;

        public FunctionEvaluationContext(SeriesCalendar calendar, IClock clock, CancellationToken cancellationToken)
        {
            Calendar = calendar;
            Clock = clock;
            m_cancellationToken = cancellationToken;
        }

        public SeriesCalendar Calendar { get; }

        public IClock Clock { get; }

        /// <summary>
        /// Polls without throwing, so a function can stop on its own terms.
        /// ThrowIfCancellationRequested throws OperationCanceledException instead.
        /// </summary>
        public bool CancellationPending => m_cancellationToken.IsCancellationRequested;

        public ConcurrentDictionary<FunctionResultKey, object> CallCache { get; } = new ConcurrentDictionary<FunctionResultKey, object>();

        public void ThrowIfCancellationRequested() => m_cancellationToken.ThrowIfCancellationRequested();
    }
}
