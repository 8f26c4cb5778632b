/*
 * Keeps a list of calculation tasks, sums their progress for data binding through PropertyChanged,
 * and runs them through a three-stage dataflow pipeline. A buffer block feeds a transform block
 * that starts each task on the foreground scheduler with bounded parallelism. A single-threaded
 * action block then writes each finished task's output into an Excel window and disposes the task.
 * StartCalculations builds and links the blocks, posts every task, completes the buffer and awaits
 * the last block, storing any non-cancellation error in ReportedError. SignalCancel cancels each
 * task and sets UserCanceled, and Clear empties the list and disposes the block links.
 */
namespace Belnetor.Excel.Core.EmbeddedDataStore
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;
    using System.Threading.Tasks.Dataflow;

    using Belnetor.Excel.Core.Facades;
    using ZallaRen;
    using ZallaRen.Common.Extensions;
    using ZallaRen.Utilities.Async;

    public sealed class CalculationTaskCollection : INotifyPropertyChanged, IEnumerable<CalculationTask>
    {
        private readonly IForeground m_foreground;
        private readonly IList<CalculationTask> m_tasks;

        /// <summary>
        /// These blocks are created anew by each StartCalculations call and linked in a chain, so
        /// they only exist once a run has begun.
        /// </summary>
        private BufferBlock<CalculationTask> m_bufferBlock;
        private TransformBlock<CalculationTask, CalculationTask> m_processBlock;
        private ActionBlock<CalculationTask> m_outputBlock;

        /// <summary>
        /// Link handles returned by LinkTo; disposing them in Clear unlinks the blocks.
        /// </summary>
        private IDisposable m_linkReference1;
        private IDisposable m_linkReference2;

        public CalculationTaskCollection(IForeground foreground)
        {
            m_foreground = foreground;
            m_tasks = new List<CalculationTask>();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Sums ProgressPercentage over every task, to be compared with ProgressEnd; for example,
        /// two tasks of length 50 at 25 and 50 give 75 out of 100.
        /// </summary>
        public double CurrentProgress
        {
            get
            {
                return m_tasks.Select(t => t.ProgressPercentage).Sum();
            }
        }

        public double ProgressEnd
        {
            get
            {
                return m_tasks.Select(task => task.ProgressLength).Sum();
            }
        }

        public Exception ReportedError { get; private set; }

        public bool UserCanceled { get; private set; }

        /// <summary>
        /// Subscribes to the task's events before storing it; only ProgressEnd is raised, because
        /// adding a task grows the total length.
        /// </summary>
        public void Add(CalculationTask task)
        {
            task.TaskCompleted += this.TaskCompleted;
            task.TaskProgressChanged += this.TaskProgressChanged;

            m_tasks.Add(task);

            this.OnPropertyChanged("ProgressEnd");
        }

        /// <summary>
        /// Removes tasks without detaching their event handlers; handlers are detached only in
        /// TaskCompleted.
        /// </summary>
        public void Clear()
        {
            m_tasks.Clear();
            m_linkReference1?.Dispose();
            m_linkReference1 = null;

            m_linkReference2?.Dispose();
            m_linkReference2 = null;

            m_outputBlock = null;
            m_processBlock = null;
        }

        public int Count
        {
            get { return m_tasks.Count; }
        }

        public async Task StartCalculations(IExcelWindowFacade window)
        {
            try
            {
                // For example, 4 processors give 10; with BoundedCapacity equal to this, the
                // transform block holds at most 10 tasks and the unbounded buffer keeps the rest
                // until space frees.
                int numberOfParallelTasks = (Environment.ProcessorCount * 2) + 2;

                this.m_bufferBlock = new BufferBlock<CalculationTask>();

                this.m_processBlock = new TransformBlock<CalculationTask, CalculationTask>(this.StartATask,
                    new ExecutionDataflowBlockOptions
                    {
                        MaxDegreeOfParallelism = numberOfParallelTasks,
                        BoundedCapacity = numberOfParallelTasks,
                        SingleProducerConstrained = true
                    });

                // A parallelism of 1 writes outputs to the window one at a time, in the order the
                // transform block emits them; its bounded capacity pushes back on the transform
                // block.
                this.m_outputBlock = new ActionBlock<CalculationTask>(t => CreateOutput(t, window),
                    new ExecutionDataflowBlockOptions
                    {
                        BoundedCapacity = numberOfParallelTasks,
                        MaxDegreeOfParallelism = 1,
                        SingleProducerConstrained = true
                    });

                // PropagateCompletion lets completing the buffer finish the transform block and
                // then the output block, so awaiting the output block's Completion waits for every
                // task; a fault also travels down the chain.
                this.m_linkReference1 = this.m_bufferBlock.LinkTo(this.m_processBlock, new DataflowLinkOptions { PropagateCompletion = true, });
                this.m_linkReference2 = this.m_processBlock.LinkTo(this.m_outputBlock, new DataflowLinkOptions { PropagateCompletion = true, });

                // Reset before posting, so results describe only this run.
                this.ReportedError = null;
                this.UserCanceled = false;

                foreach (CalculationTask calculationTask in m_tasks)
                {
                    this.m_bufferBlock.Post(calculationTask);
                }

                this.m_bufferBlock.Complete();
                await this.m_outputBlock.Completion.ConfigureAwait(false);
            }
            catch (Exception exception)
            {
                // Exceptions that IsOperationCanceled reports as cancellation are swallowed and
                // leave ReportedError null.
                if (!exception.IsOperationCanceled())
                {
                    this.ReportedError = exception;
                }
            }
        }

        /// <summary>
        /// Only cancels the tasks; it does not complete or fault the dataflow blocks.
        /// </summary>
        public void SignalCancel()
        {
            foreach (CalculationTask t in this.m_tasks)
            {
                t.Cancel();
            }
            this.UserCanceled = true;
        }

        /// <summary>
        /// If the caller is off the foreground thread, it first awaits the foreground TaskScheduler
        /// so that task.Start() is called there; ConfigureAwait(false) lets the return happen on
        /// any thread.
        /// </summary>
        private async Task<CalculationTask> StartATask(CalculationTask task)
        {
            if (!m_foreground.CheckAccess())
            {
                await m_foreground.TaskScheduler;
            }
            await task.Start().ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Every progress event from any task is forwarded as a change of the summed
        /// CurrentProgress.
        /// </summary>
        private void TaskProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            this.OnPropertyChanged("CurrentProgress");
        }

        /// <summary>
        /// The sender must be a CalculationTask or the cast throws; unsubscribing stops events from
        /// finished tasks.
        /// </summary>
        private void TaskCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            CalculationTask task = (CalculationTask)sender;
            task.TaskCompleted -= this.TaskCompleted;
            task.TaskProgressChanged -= this.TaskProgressChanged;
        }

        /// <summary>
        /// Output is written only when IsCompleted is true, but every task that reaches this block
        /// is disposed either way.
        /// </summary>
        private static async Task CreateOutput(CalculationTask calculationTask, IExcelWindowFacade window)
        {
            if (calculationTask.IsCompleted)
            {
                await calculationTask.CreateOutput(window).ConfigureAwait(false);
            }
            calculationTask.Dispose();
        }

        #region IEnumerable Members

        /// <summary>
        /// Hands out the underlying list's enumerator, so changing the list while enumerating
        /// throws.
        /// </summary>
        public IEnumerator<CalculationTask> GetEnumerator()
        {
            return this.m_tasks.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.m_tasks.GetEnumerator();
        }

        #endregion
    }
}
