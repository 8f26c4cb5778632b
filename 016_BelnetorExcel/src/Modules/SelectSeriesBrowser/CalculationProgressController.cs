/*
 * Shows a modal progress dialog for a batch of calculation tasks while Excel's screen updating and
 * automatic recalculation are switched off. ShowDialog resolves the view model, hands it the
 * window and tasks, gives its view a scoped region manager and shows it through the main window's
 * dialog host. Errors reported by the tasks, and exceptions thrown along the way, go to the error
 * sink, with user errors kept separate.
 */
using System;
using System.Runtime;
using Belnetor.Excel.Core.EmbeddedDataStore;
using Belnetor.Excel.Core.Facades;
using ZallaRen;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.Common.Extensions;
using ZallaRen.WpfClient;
using Prism.Regions;

namespace Belnetor.Excel.Modules.SelectSeriesBrowser
{
    /// <summary>
    /// Controller for the Dialog that shows the progress of ongoing calculations be performed in
    /// the background.
    /// </summary>
    public sealed class CalculationProgressController : ICalculationProgressController
    {
        private readonly IModalDialogHost m_dialogHost;
        private readonly IRegionManager m_regionManager;
        private readonly IResolver m_resolver;
        private readonly ILogger m_logger;
        private readonly IErrorSink m_errorSink;
        /// <summary>
        /// Holds the view model from the latest ShowDialog call; each call replaces it, and it is
        /// not cleared afterwards.
        /// </summary>
        private CalculationProgressViewModel? m_viewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="CalculationProgressController"/> class.
        /// </summary>
        /// <param name="regionManager"><see cref="IRegionManager"/> service for region-based view composition.</param>
        /// <param name="resolver">How to resolve view models.</param>
        /// <param name="dialogHost">The <see cref="IModalDialogHost"/> of the main window.</param>
        /// <param name="logger">The <see cref="ILogger"/> object to write any kind of log to.</param>
        /// <param name="errorSink">The <see cref="IErrorSink"/> to report errors occurring in background tasks.</param>
        public CalculationProgressController(IRegionManager regionManager, IResolver resolver, IModalDialogHost dialogHost, ILogger logger, IErrorSink errorSink)
        {
            m_regionManager = regionManager;
            m_resolver = resolver;
            m_logger = logger;
            m_errorSink = errorSink;
            m_dialogHost = dialogHost;
        }

        /// <inheritdoc />
        public bool? ShowDialog(CalculationTaskCollection tasks, IExcelWindowFacade window)
        {
            // Stays null if an exception stops the dialog from returning, so the caller cannot
            // tell that case apart from a dialog that closed with no result.
            bool? result = null;

            var excelApp = window.ExcelApplication;
            // Captured before the try block so that the finally block can restore the user's
            // calculation mode even when setup fails.
            var oldCalc = excelApp.Calculation;
            try
            {
                excelApp.ScreenUpdating = false;
                // Manual mode stops Excel from recalculating on its own while the dialog is open;
                // the finally block restores the earlier mode.
                excelApp.Calculation = Microsoft.Office.Interop.Excel.XlCalculation.xlCalculationManual;
                m_viewModel = m_resolver.Resolve<CalculationProgressViewModel>();
                m_viewModel.Initialize(window);
                m_viewModel.Tasks = tasks;

                // A scoped region manager lets the dialog's regions register without clashing with
                // regions of the same name in the shared manager.
                var regionManager = m_regionManager.CreateRegionManager();
                RegionManager.SetRegionManager((System.Windows.DependencyObject)m_viewModel.View, regionManager);
                RegionManager.UpdateRegions();

                var dialog = (System.Windows.Window)m_viewModel.View;
                result = m_dialogHost.ShowDialog(dialog);

                if (tasks.ReportedError != null)
                {
                    // A user error may arrive directly or wrapped in an AggregateException that
                    // UnwrapIfSingle unwraps; any other error goes to ReportError.
                    var userError = tasks.ReportedError as UserErrorException
                        ?? (tasks.ReportedError as AggregateException)?.UnwrapIfSingle() as UserErrorException;
                    if (userError != null)
                    {
                        m_errorSink.ReportUserError(userError);
                    }
                    else
                    {
                        m_errorSink.ReportError(tasks.ReportedError);
                    }
                }
            }
            catch (Exception e)
            {
                if (m_logger.IsErrorEnabled)
                {
                    m_logger.LogError(e, e.Message);
                }
                if (e is UserErrorException)
                {
                    m_errorSink.ReportUserError(e);
                }
                else
                {
                    m_errorSink.ReportError(e, e.Message);
                }
            }
            finally
            {
                excelApp.Calculation = oldCalc;
                excelApp.ScreenUpdating = true;
                // This runs on every path, so the caller's task collection is empty after each
                // call, whether the dialog succeeded, failed or threw.
                tasks.Clear();
                GC.Collect();
            }

            return result;
        }
    }
}
