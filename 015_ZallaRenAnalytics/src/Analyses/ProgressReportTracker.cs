using System;
using System.Threading;
using JetBrains.Annotations;

namespace ZallaRen.Analytics.Analyses
{
    /// <summary>
    /// Notifies created <see cref="IProgressReportTracker"/> about current progress in a task.
    /// When completed, reports progress back to parent tracker is that was not fully reported by child trackers.
    /// </summary>
    public sealed class ProgressReportTracker : IProgressReportTracker, IDisposable
    {
        private readonly ICalculationCoordinator m_coordinator;
        private readonly object m_taskId;
        private readonly int m_progressPercentage;
        private volatile int m_lastReported;
        private volatile int m_currentStep;
        private volatile int m_steps;
        private volatile int m_nextActionPoint;
        private int m_stepsWithoutAction;
        private readonly object m_lock = new object();

        public ProgressReportTracker(
            [CanBeNull] ICalculationCoordinator coordinator,
            object taskId,
            int progressPercentage)
        {
            this.m_coordinator = coordinator;
            this.m_taskId = taskId;
            this.m_progressPercentage = progressPercentage;
            // Steps is set through the property before the threshold is recomputed on the next
            // line. With progressPercentage 20, one report is made per 5 steps.
            this.Steps = 100;
            this.m_stepsWithoutAction = progressPercentage > 0 ? 100 / progressPercentage : 1;
            this.m_nextActionPoint = this.m_stepsWithoutAction;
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
                    if (this.m_lastReported > 0)
                    {
                        throw new InvalidOperationException("The number of Steps must not be changed once progress has been reported");
                    }
                    this.m_steps = value;
                    this.m_stepsWithoutAction = this.m_progressPercentage > 0 ? this.m_steps / this.m_progressPercentage : 1;
                    this.m_nextActionPoint = this.m_stepsWithoutAction;
                }
            }
        }

        /// <summary>
        /// Without a coordinator the tracker reports not cancelled and uses CancellationToken.None.
        /// </summary>
        public bool CancellationPending => this.m_coordinator?.CancellationPending ?? false;

        public CancellationToken CancellationToken => this.m_coordinator?.CancellationToken ?? CancellationToken.None;

        /// <inheritdoc cref="IProgressReportTracker.Tick(int)"/>
        public void Tick(int steps)
        {
            if (Interlocked.Add(ref this.m_currentStep, steps) < this.m_nextActionPoint)
            {
                return;
            }
            int percentage;
            lock (this.m_lock)
            {
                if (this.m_currentStep > this.m_steps)
                {
                    return;
                }
                // Integer scaling, e.g. step 30 of 100 with a percentage of 20 gives 6.
                percentage = (this.m_currentStep * this.m_progressPercentage) / this.m_steps;
                steps = percentage - this.m_lastReported;
                if (steps <= 0)
                {
                    return;
                }
                this.m_lastReported = percentage;
            }
            // Like the cancellation members, this call and Dispose tolerate a missing
            // coordinator.
            this.m_coordinator?.IncrementProgress(this.m_taskId, steps);
        }

        /// <inheritdoc cref="IProgressReportTracker.Tick()"/>
        public void Tick() => this.Tick(1);

        /// <inheritdoc cref="IProgressReportTracker.CreateSubTracker(int, int)"/>
        [NotNull]
        public IProgressReportTracker CreateSubTracker(int target, int steps) => new ProgressReportSubTracker(this.m_coordinator, this, target, steps);

        /// <inheritdoc cref="IDisposable.Dispose"/>
        public void Dispose()
        {
            // The remaining percentage is reported on dispose, so the task always reaches its full
            // share.
            if (this.m_progressPercentage > this.m_lastReported)
            {
                this.m_coordinator?.IncrementProgress(this.m_taskId, this.m_progressPercentage - this.m_lastReported);
            }
        }
    }
}
