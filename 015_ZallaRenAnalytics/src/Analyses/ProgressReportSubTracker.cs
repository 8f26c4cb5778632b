/*
 * Maps progress on a sub-task onto a slice of a parent tracker. The sub-task moves through Steps
 * units, and the parent receives up to target ticks for it. Tick adds steps without locking until
 * the count reaches the next action point. It then forwards the newly reached share of target to
 * the parent. Dispose tops the parent up to the full target, so disposing after the work keeps the
 * parent's total right even if the sub-task stopped early. Cancellation comes from the shared
 * coordinator, which nested sub-trackers also receive.
 */
using System;
using System.Threading;
using JetBrains.Annotations;

namespace ZallaRen.Analytics.Analyses
{
    /// <summary>
    /// Notifies created <see cref="IProgressReportTracker"/> about current progress in a task.
    /// When completed, reports progress back to parent tracker is that was not fully reported by child trackers.
    /// </summary>
    public sealed class ProgressReportSubTracker : IProgressReportTracker, IDisposable
    {
        private readonly ICalculationCoordinator m_coordinator;
        private readonly IProgressReportTracker m_parentTracker;
        private readonly int m_progressTarget;
        private volatile int m_lastReported;
        private volatile int m_currentStep;
        private volatile int m_steps;
        private volatile int m_nextActionPoint;
        private int m_stepsWithoutAction;
        private readonly object m_lock = new object();

        public ProgressReportSubTracker(
            [NotNull] ICalculationCoordinator coordinator,
            [NotNull] IProgressReportTracker parentTracker,
            int target,
            int steps)
        {
            this.m_coordinator = coordinator;
            this.m_parentTracker = parentTracker;
            this.m_progressTarget = target;
            this.m_steps = steps;
            // Steps between reports. For example, 200 steps with a target of 10 gives a check
            // every 20 steps, and a target of 0 gives 1. When steps is below target, the integer
            // division gives 0, so every tick reaches the locked path.
            this.m_stepsWithoutAction = target > 0 ? steps / target : 1;
            this.m_nextActionPoint = this.m_stepsWithoutAction;
        }

        public bool CancellationPending => this.m_coordinator.CancellationPending;

        public CancellationToken CancellationToken => this.m_coordinator.CancellationToken;


        /// <inheritdoc cref="IProgressReportTracker.Tick(int)"/>
        public void Tick(int steps)
        {
            // Fast path: ticks that stay short of the next action point return without taking the
            // lock.
            if (Interlocked.Add(ref this.m_currentStep, steps) < this.m_nextActionPoint)
            {
                return;
            }
            int increment;
            lock (this.m_lock)
            {
                // Once the count passes Steps nothing more is sent from here. Only Dispose still
                // adds the remainder.
                if (this.m_currentStep > this.m_steps)
                {
                    return;
                }
                // Example: with target 10, Steps 200 and current step 47, this gives 47*10/200 =
                // 2. If 1 was already reported, the parent gets 1.
                var percentage = (this.m_currentStep * this.m_progressTarget) / this.m_steps;
                increment = percentage - this.m_lastReported;
                if (increment <= 0)
                {
                    return;
                }
                this.m_lastReported = percentage;
                // The next check point is measured from the current count, not from the previous
                // point.
                this.m_nextActionPoint = this.m_currentStep + this.m_stepsWithoutAction;
            }
            // Called after the lock is released, so the parent's own Tick does not run while this
            // tracker's lock is held.
            this.m_parentTracker.Tick(increment);
        }

        /// <summary>
        /// Gets or sets the strictly positive number of steps a progress report is sub-divided into.
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException">Number of steps is negative.</exception>
        /// <exception cref="InvalidOperationException">Progress has been reported previously.</exception>
        public int Steps
        {
            get => this.m_steps;
            set
            {
                ArgumentOutOfRangeExceptionEx.ThrowIfNegative(value, nameof(value));
                lock (this.m_lock)
                {
                    // Steps may change only before any share has been reported. Otherwise the
                    // shares already sent would no longer match the new scale.
                    if (this.m_lastReported > 0)
                    {
                        throw new InvalidOperationException("The number of Steps must not be changed once progress has been reported");
                    }
                    this.m_steps = value;
                    this.m_stepsWithoutAction = this.m_progressTarget > 0 ? this.m_steps / this.m_progressTarget : 1;
                    this.m_nextActionPoint = this.m_stepsWithoutAction;
                }
            }
        }

        /// <inheritdoc cref="IProgressReportTracker.CreateSubTracker(int, int)"/>
        [NotNull]
        public IProgressReportTracker CreateSubTracker(int target, int steps) => new ProgressReportSubTracker(this.m_coordinator, this, target, steps);

        /// <inheritdoc cref="IDisposable.Dispose"/>
        public void Dispose()
        {
            // Sends the share of target that is not yet reported, e.g. 7 when 3 of 10 were
            // reported.
            if (this.m_progressTarget > this.m_lastReported)
            {
                this.m_parentTracker.Tick(this.m_progressTarget - this.m_lastReported);
            }
        }
    }
}
