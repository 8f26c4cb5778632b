using Belnetor.Excel.Core.Facades;
using ZallaRen.Common.Logging;

using System;
using System.ComponentModel;
using System.Threading.Tasks;

namespace Belnetor.Excel.Core.EmbeddedDataStore
{
    /// <summary>
    /// Base for background calculations; subclasses report progress through OnTaskProgressChanged
    /// and finish with OnTaskCompleted.
    /// </summary>
    public abstract class CalculationTask : IDisposable
    {
        protected CalculationTask(ILogger logger, ICustomTitleGenerator customTitle)
        {
            Logger = logger;
            CustomTitle = customTitle;
            // Defaults to 100 to match percentages; subclasses may set another length.
            ProgressLength = 100;
        }

        /// <summary>Gets or sets the progress percentage of the task</summary>
        public double ProgressPercentage { get; set; }

        /// <summary>Gets the custom title for the output.</summary>
        /// <value>Provides the ability to set a custom title</value>
        protected ICustomTitleGenerator CustomTitle { get; }

        /// <summary>Read property to set if the current task is complete or not</summary>
        /// <value>Is the task complete</value>
        public bool IsCompleted { get; protected set; }

        /// <summary>Get the logger</summary>
        protected ILogger Logger { get; }

        /// <summary>Length of the progress that is specified when the output is created by using <see cref="CreateOutput" /></summary>
        /// <value>The length.</value>
        public double ProgressLength { get; protected set; }

        /// <summary>Occurs when the task provides progress information about the processing.</summary>
        public event EventHandler<ProgressChangedEventArgs> TaskProgressChanged;

        protected void OnTaskProgressChanged(int progressPercentage, object userState)
        {
            // Stored before the event fires, so handlers reading ProgressPercentage see the new
            // value.
            ProgressPercentage = progressPercentage;
            TaskProgressChanged?.Invoke(this, new ProgressChangedEventArgs(progressPercentage, userState));
        }

        public abstract Task CreateOutput(IExcelWindowFacade window);

        public abstract Task Start();

        public event EventHandler<RunWorkerCompletedEventArgs> TaskCompleted;

        protected void OnTaskCompleted()
        {
            // On completion progress jumps to ProgressLength, for example 100 by default, even if
            // the last report was lower.
            ProgressPercentage = ProgressLength;
            // Always reports success: no error and not cancelled.
            TaskCompleted?.Invoke(this, new RunWorkerCompletedEventArgs(null, null, false));
        }

        /// <summary>Cancels the task processing for the current page.</summary>
        public abstract void Cancel();

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~CalculationTask()
        {
            Dispose(false);
        }

        /// <summary>
        /// Override to release resources; disposing is false when reached from the finalizer, where
        /// managed objects must not be touched.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
