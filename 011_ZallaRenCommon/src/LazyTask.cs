/*
 * Defers an asynchronous computation until its Task is first requested, then hands every caller
 * that same Task. A faulted or canceled run is forgotten so the next request retries, while a
 * successful run keeps its Task and drops the factory. Force starts the computation eagerly and
 * returns the same instance.
 */
using System;
using System.Threading.Tasks;
namespace ZallaRen.Common {
    public static class LazyTask {
        public static LazyTask<T> Create<T>(Func<Task<T>> taskFactory) => new LazyTask<T>(taskFactory);
        public static LazyTask<T> Force<T>(this LazyTask<T> lazy) {
            _ = lazy.Value;
            return lazy;
        }
    }
    public sealed class LazyTask<T> {
        public LazyTask(Func<Task<T>> taskFactory) => m_taskFactory = taskFactory;
        public Task<T> Value {
            get {
                // Fast path without the lock; the check is repeated under the lock so concurrent
                // first callers start only one run.
                Task<T> task = ValueIfCreated;
                if(!(task is null)) {
                    return task;
                }
                lock(m_lock) {
                    task = ValueIfCreated;
                    if(task is null) {
                        // Task.Run runs the factory off the caller's thread and unwraps the Task
                        // it returns into a Task<T>.
                        ValueIfCreated = task = Task.Run(() => m_taskFactory());
                        _ = task.ContinueWith(t => {
                            lock(m_lock) {
                                if(t.IsCanceled || t.IsFaulted) {
                                    // Reading Exception marks a fault as observed; clearing the
                                    // field lets the next Value call run the factory again.
                                    _ = t.Exception;
                                    ValueIfCreated = null;
                                } else {
                                    // The Task is kept from now on, so the factory is no longer
                                    // needed.
                                    m_taskFactory = null;
                                }
                            }
                        }, TaskScheduler.Default);
                    }
                    return task;
                }
            }
        }
        public Task<T> ValueIfCreated { get; private set; }
        private Func<Task<T>> m_taskFactory;
        private readonly object m_lock = new object();
    }
}
