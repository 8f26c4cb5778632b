using System;
using System.Windows.Input;
using Belnetor.Excel.Core.EmbeddedDataStore;
using Belnetor.Excel.Core.Facades;
using ZallaRen;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.Communication.Entity;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient.ViewModels;
using Prism.Commands;

namespace Belnetor.Excel.Modules.SelectSeriesBrowser
{
    public partial class CalculationProgressViewModel : ViewModelBase
    {
        private readonly IErrorSink m_errorSink;
        private CalculationTaskCollection? m_tasks;
        private IExcelWindowFacade m_window;

        /// <summary>
        /// Initializes a new instance of the <see cref="CalculationProgressViewModel"/> class.
        /// </summary>
        /// <param name="view">The view that is the dialog for this view model.</param>
        /// <param name="errorSink">Where to send any error messages to.</param>
        public CalculationProgressViewModel(ICalculationProgressView view, IErrorSink errorSink)
        {
            View = view;
            m_errorSink = errorSink;
            Cancel = new DelegateCommand<object>(ExecuteCancel);
            view.Model = this;
        }

        /// <summary>
        /// Initializes the view model with the Excel window to calculate in.
        /// </summary>
        /// <param name="window">The excel window facade.</param>
        public void Initialize(IExcelWindowFacade window)
        {
            ArgumentNullExceptionEx.ThrowIfNull(window, nameof(window));
            m_window = window;
        }

        /// <summary>
        /// Gets the command that cancels calculation of those instances being calculated.
        /// </summary>
        public ICommand Cancel { get; private set; }

        /// <summary>
        /// Gets the view associated with this model.
        /// </summary>
        public ICalculationProgressView View { get; private set; }

        /// <summary>
        /// Gets or sets the list of calculations to calculate.
        /// </summary>
        public CalculationTaskCollection? Tasks
        {
            get => m_tasks;
            set
            {
                m_tasks = value;
                OnPropertyChanged(nameof(Tasks));
            }
        }

        /// <summary>
        /// Starts the already prepared calculations.
        /// </summary>
        public async void StartCalculations()
        {
            // This must run on the UI thread, because it closes the dialog after the await.
            TaskUtilities.VerifyAccess();
            try
            {
                // Tasks and the window must be set before the dialog loads; if either is null this
                // throws, the error is reported and the dialog closes with false.
                await m_tasks!.StartCalculations(m_window);
                GC.Collect();
                // The dialog closes with true only after every task has completed without
                // throwing.
                CloseDialog(true);
            }
            catch (Exception e)
            {
                m_errorSink.ReportError(e, "Error starting calculations");
                CloseDialog(false);
            }
        }

        /// <summary>
        /// Executes the <see cref="Cancel"/> command.
        /// </summary>
        /// <param name="nothing"><see cref="object"/> that was passed to the command.</param>
        private void ExecuteCancel(object nothing)
        {
            // Cancelling only signals the tasks and closes the dialog with false; it does not wait
            // for the running work to stop.
            m_tasks!.SignalCancel();
            CloseDialog(false);
        }

        /// <summary>
        /// Closes the dialog.
        /// </summary>
        /// <param name="dialogResult">Result when closing the dialog.</param>
        private void CloseDialog(bool dialogResult)
        {
            View.CloseDialog(dialogResult);
        }
    }
}
