using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ZallaRen.Utilities.Async
{
    /// <summary>
    /// Provides a semaphore that can be used from the async code.
    /// </summary>
    [DebuggerDisplay("CurrentCount={CurrentCount}, MaximumCount={MaximumCount}, WaitingCount={WaitingCount}")]
    public sealed class AsyncSemaphore : IDisposable
    {
        /// <summary>
        /// A list of tasks that are waiting to acquire the semaphore.
        /// </summary>
        readonly Queue<TaskCompletionSource<object?>> m_waitingTasks;

        /// <summary>
        /// Keeps track of the currently available semaphore slots.
        /// </summary>
        int m_currentCount;

        /// <summary>
        /// The maximum supported number of slots for the semaphore.
        /// </summary>
        int m_maxCount;

        /// <summary>
        /// Initializes a new instance of the <see cref="AsyncSemaphore"/> class, specifying both the initial and the maximum number of requests that can be granted concurrently.
        /// </summary>
        public AsyncSemaphore()
            : this(0)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AsyncSemaphore"/> class, specifying both the initial and the maximum number of requests that can be granted concurrently.
        /// </summary>
        /// <param name="initialCount">The initial number of requests for the semaphore that can be granted concurrently. Must be nonnegative and less than or equal to <paramref name="maxCount"/>.</param>
        public AsyncSemaphore(int initialCount)
            : this(initialCount, int.MaxValue)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AsyncSemaphore"/> class, specifying both the initial and the maximum number of requests that can be granted concurrently.
        /// </summary>
        /// <param name="initialCount">The initial number of requests for the semaphore that can be granted concurrently. Must be nonnegative and less than or equal to <paramref name="maxCount"/>.</param>
        /// <param name="maxCount">The maximum number of concurrent request slots allowed by the <see cref="AsyncSemaphore"/>. Must be greater than zero.</param>
        public AsyncSemaphore(int initialCount, int maxCount)
        {
            // A maximum of zero marks a disposed semaphore, so a live one always has a positive
            // maximum.
            if (maxCount <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(maxCount));
            }

            if (initialCount > maxCount || initialCount < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(initialCount));
            }

            // The parameterless constructor starts with no free slots, so every WaitAsync waits
            // until a Release.
            m_currentCount = initialCount;
            m_maxCount = maxCount;
            m_waitingTasks = new Queue<TaskCompletionSource<object?>>();
        }

        /// <summary>
        /// Gets the current count of the <see cref="AsyncSemaphore"/>.
        /// </summary>
        /// <value>The current count of the <see cref="AsyncSemaphore"/>.</value>
        public int CurrentCount => m_currentCount;

        /// <summary>
        /// Gets the maximum count of the <see cref="AsyncSemaphore"/>.
        /// </summary>
        /// <value>The maximum count of the <see cref="AsyncSemaphore"/>.</value>
        public int MaximumCount => m_maxCount;

        /// <summary>
        /// Gets the number of waiting.
        /// </summary>
        /// <value>The number of waiting for the semaphore.</value>
        public int WaitingCount
        {
            get
            {
                // The lock on the queue guards both the queue and m_currentCount.
                lock (m_waitingTasks)
                {
                    return m_waitingTasks.Count;
                }
            }
        }

        /// <summary>
        /// Asynchronously waits to enter the <see cref="AsyncSemaphore"/>.
        /// </summary>
        /// <returns>
        ///   A <see cref="Task"/> that completes when the <see cref="AsyncSemaphore"/> has been entered.
        /// </returns>
        public Task WaitAsync()
        {
            ThrowIfDisposed();

            lock (m_waitingTasks)
            {
                // A free slot is taken at once with no task allocation. Otherwise the caller is
                // queued and released in FIFO order.
                if (m_currentCount > 0)
                {
                    --m_currentCount;
                    return Task.CompletedTask;
                }

                var waitingTask = new TaskCompletionSource<object?>();
                m_waitingTasks.Enqueue(waitingTask);
                return waitingTask.Task;
            }
        }

        /// <summary>
        /// Queue the specified action when we are allowed to enter this semaphore.
        /// </summary>
        /// <param name="action">The action to queue.</param>
        /// <returns>Task.</returns>
        public Task Queue(Action action)
            => WaitAsync().ContinueWith(
                t =>
                {
                    // Release runs even if the action throws, so a failing action never leaks a
                    // slot. The returned task faults with the action's exception.
                    t.GetAwaiter().GetResult();
                    try
                    {
                        action();
                    }
                    finally
                    {
                        Release();
                    }
                },
                TaskScheduler.Default);

        /// <summary>
        /// Queue the specified function when we are allowed to enter this semaphore.
        /// </summary>
        /// <typeparam name="TResult">The type of the t result.</typeparam>
        /// <param name="function">The function to queue.</param>
        /// <returns>Task{``0}.</returns>
        public Task<TResult> Queue<TResult>(Func<TResult> function)
            => WaitAsync().ContinueWith(
                t =>
                {
                    // As above, the slot is given back whether the function returns or throws.
                    t.GetAwaiter().GetResult();
                    try
                    {
                        return function();
                    }
                    finally
                    {
                        Release();
                    }
                },
                TaskScheduler.Default);

        /// <summary>
        /// Exits the <see cref="AsyncSemaphore"/> once.
        /// </summary>
        public void Release()
        {
            ThrowIfDisposed();

            TaskCompletionSource<object?>? toRelease = null;

            lock (m_waitingTasks)
            {
                // A count already at the maximum means no holder is left to release, so the extra
                // Release throws.
                if (m_currentCount == m_maxCount)
                {
                    throw new SemaphoreFullException();
                }

                // A waiter takes over the slot directly and the count stays unchanged. The count
                // only grows when nobody is waiting.
                if (m_waitingTasks.Count > 0)
                {
                    toRelease = m_waitingTasks.Dequeue();
                }
                else
                {
                    ++m_currentCount;
                }
            }

            // Execute the completed task outside of the lock to avoid a deadlock
            toRelease?.SetResult(null);
        }

        /// <summary>
        /// Disposal is detected through the zero maximum, which the constructor never allows.
        /// </summary>
        void ThrowIfDisposed()
        {
            if (m_maxCount <= 0)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
        }

        public void Dispose()
        {
            if (m_maxCount > 0)
            {
                // The maximum is cleared first, so later WaitAsync and Release calls throw
                // ObjectDisposedException.
                m_maxCount = 0;

                List<TaskCompletionSource<object?>> complete;
                lock (m_waitingTasks)
                {
                    complete = m_waitingTasks.ToList();
                    m_waitingTasks.Clear();
                }

                // Waiters are cancelled outside the lock so their continuations never run while it
                // is held. Awaiting callers see a TaskCanceledException.
                foreach (var c in complete)
                {
                    c.SetCanceled();
                }
            }
        }
    }
}
