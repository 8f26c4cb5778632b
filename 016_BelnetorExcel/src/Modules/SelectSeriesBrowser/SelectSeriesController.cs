/*
 * Shows the select series dialog from Excel. It edits the data set embedded in the given OLE
 * object when one can be read from it. Otherwise it starts a new data set from the output settings
 * and lets the user choose where that data set goes. For each call a TaskPerformer bound to that
 * OLE object and the dialog's view model are resolved fresh, the dialog is shown modally, and the
 * view model's state is saved once the dialog closes.
 */
using System;
using Belnetor.Excel.Core.EmbeddedDataStore.SeriesData;
using Belnetor.Excel.Core.Facades;
using Belnetor.Excel.Core.Modules.OutputSettings;
using Belnetor.Excel.Core.Utilities;
using Belnetor.Excel.Modules.Overview;
using ZallaRen;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.WpfClient;
using Microsoft.Office.Interop.Excel;

namespace Belnetor.Excel.Modules.SelectSeriesBrowser
{
    /// <summary>
    /// Opens the select series dialog on the data set embedded in the OLE object, or on a new data
    /// set made from the output settings; on OK the data set is written to the sheet through the
    /// task performer.
    /// </summary>
    public sealed class SelectSeriesController : DataStoreController, ISelectSeriesController
    {
        private readonly IResolver m_resolver;
        private readonly IModalDialogHost m_dialogHost;
        private readonly IErrorSink m_errorSink;
        private readonly ILogger m_logger;
        private readonly IClock m_clock;

        public SelectSeriesController(IResolver resolver, IModalDialogHost dialogHost, ICultureChanger cultureChanger, ILogger logger, IErrorSink errorSink, IOutputSettings outputSettings, IClock clock)
            : base(cultureChanger, logger, outputSettings, clock)
        {
            m_resolver = resolver;
            m_dialogHost = dialogHost;
            m_errorSink = errorSink;
            m_logger = logger;
            m_clock = clock;
        }

        void ISelectSeriesController.ShowDialog(OLEObject oleObject, IExcelWindowFacade window)
        {
            try
            {
                // With no OLE object the facade stays null, and the task performer below gets null
                // as well.
                var oleObjectFacade = oleObject == null ? null : new OleObjectFacade(oleObject);
                if (!TryGetDataStore(oleObjectFacade, out IDataStoreDefinition definition))
                {
                    // A new data set may pick its target and is marked as a creation. It goes to a
                    // new sheet when the output settings prefer one.
                    definition = new SeriesDataStoreDefinition(OutputSettings, m_clock) { CanSelectTarget = true, IsCreate = true, NewTarget = OutputSettings.PreferNewSheet };
                }

                var taskPerformer = m_resolver.Resolve<TaskPerformer>();
                taskPerformer.OleObject = oleObjectFacade;

                var viewModel = m_resolver.Resolve<SelectSeriesViewModel>();
                viewModel.Initialize(definition, taskPerformer, window);

                var dialog = new SelectSeriesDialog { Model = viewModel };
                // The view model is given its view before the dialog is shown.
                viewModel.View = dialog;
                m_dialogHost.ShowDialog(dialog);
                // State is saved after the dialog closes, whichever way it was closed, because the
                // dialog's result is not checked.
                viewModel.SaveState();
            }
            catch (Exception e)
            {
                // An error is logged and passed to the error sink instead of being thrown back to
                // the caller.
                m_logger.LogError(e, "Error showing the select series dialog.");
                m_errorSink.ReportError(e, "Error showing the select series dialog.");
            }
        }
    }
}
