/*
 * Creates and edits in-house series templates in Excel, starting from the active cell.
 * CreateTemplate checks the active cell's column, row and contents, and stops after showing a
 * message box at the first check that fails. It then resolves an InHouseSeriesViewModel, waits for
 * it to initialize behind a progress tracker, shows the modal dialog, and passes the column and
 * view model to the template object when the dialog returns true. ModifyTemplate parses the data
 * already in the active cell's column, preloads the view model with it, and writes the edited
 * values back header by header. Both methods run inside the scope returned by ChangeCulture.
 */
using System;
using System.Threading.Tasks;
using System.Windows;

using Belnetor.Excel.Core.Modules.InHouse.View;
using Belnetor.Excel.Core.Modules.InHouse.ViewModel;
using Belnetor.Excel.Core.Utilities;
using ZallaRen;
using ZallaRen.Common;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Utilities;

using JetBrains.Annotations;

using Excel = Microsoft.Office.Interop.Excel;

namespace Belnetor.Excel.Core.Modules.InHouse;

/// <summary>
/// Controller to handle creating/modifying an InHouse template.
/// </summary>
public sealed class CreateInHouseTemplateController : ICreateInHouseTemplateController
{
    private readonly ICultureChanger m_cultureChanger;
    private readonly IExcelApplicationSource m_excelApplicationSource;
    private readonly IMessageBoxFacade m_messageBoxFacade;
    private readonly IProgressTrackerController m_progressTracker;
    private readonly IInHouseTemplate m_inHouseTemplate;
    private readonly IModalDialogHost m_dialogHost;
    private readonly IResolver m_resolver;
    private readonly IErrorSink m_errorSink;

    /// <summary>
    /// Initializes a new instance of the CreateInHouseTemplateController class.
    /// </summary>
    /// <param name="errorSink"></param>
    /// <param name="resolver"></param>
    /// <param name="dialogHost">Modal dialog utility.</param>
    /// <param name="cultureChanger"></param>
    /// <param name="excelApplicationSource"></param>
    /// <param name="inHouseTemplate"></param>
    /// <param name="progressTracker"></param>
    /// <param name="messageBoxFacade"></param>
    public CreateInHouseTemplateController([NotNull] IErrorSink errorSink,
        [NotNull] IResolver resolver,
        [NotNull] IModalDialogHost dialogHost,
        [NotNull] ICultureChanger cultureChanger,
        [NotNull] IExcelApplicationSource excelApplicationSource,
        [NotNull] IInHouseTemplate inHouseTemplate,
        [NotNull] IMessageBoxFacade messageBoxFacade,
        [NotNull] IProgressTrackerController progressTracker)
    {
        m_cultureChanger = cultureChanger;
        m_excelApplicationSource = excelApplicationSource;
        m_inHouseTemplate = inHouseTemplate;
        m_messageBoxFacade = messageBoxFacade;
        m_progressTracker = progressTracker;
        m_dialogHost = dialogHost;
        m_resolver = resolver;
        m_errorSink = errorSink;
    }

    #region [ICreateInHouseTemplateController] Implementation

    /// <summary>
    /// Display the template creation dialog and create the template.
    /// </summary>
    void ICreateInHouseTemplateController.CreateTemplate()
    {
        // The scope is disposed on every exit path, including each early return below, so no path
        // leaves it open.
        using (m_cultureChanger.ChangeCulture())
        {
            // Adding an empty workbook when none is open gives ActiveCell below a workbook to
            // point into.
            if (m_excelApplicationSource.ExcelApplication.Workbooks.Count == 0)
            {
                m_excelApplicationSource.ExcelApplication.Workbooks.Add();
            }

            Microsoft.Office.Interop.Excel.Range activeCell = m_excelApplicationSource.ExcelApplication.ActiveCell;
            int row = activeCell.Row;
            int column = activeCell.Column;

            int lastColumn = m_excelApplicationSource.ExcelApplication.GetMaximumNumberOfColumns();
            // This keeps at least two columns to the right of the selected one: if
            // GetMaximumNumberOfColumns returns 100, column 98 passes and column 99 is rejected.
            if (column > lastColumn - 2)
            {
                m_messageBoxFacade.ShowDialog("A template can not be created in this column, " +
                    "please select a column to the left",
                    "Invalid cell",
                    MessageBoxButton.OK,
                    MessageBoxImage.Exclamation);
                return;
            }

            // Only row 1 is accepted, so the template created later at the saved column starts on
            // the first row.
            if (row != 1)
            {
                m_messageBoxFacade.ShowDialog("A template can only be created on the first row, " +
                    "please select a cell in the first row",
                    "Invalid cell",
                    MessageBoxButton.OK,
                    MessageBoxImage.Exclamation);
                return;
            }

            // Only an explicit No cancels here; Yes falls through to the merged-cell check, which
            // can still reject the range.
            if (m_inHouseTemplate.IsHeaderRange(activeCell))
            {
                MessageBoxResult shouldProceedResult = m_messageBoxFacade.ShowDialog("The selected Range already contains " +
                    "Quanovel in-house data. Overwrite existing template?",
                    "Overwrite existing template",
                    MessageBoxButton.YesNo,
                    MessageBoxImage.Question);
                if (shouldProceedResult == MessageBoxResult.No)
                {
                    return;
                }
            }

            if (!m_inHouseTemplate.IsRangeSafeForTemplate(activeCell))
            {
                m_messageBoxFacade.ShowDialog("The range where the template will be created contains merged cells, " +
                    "please remove or use another location for you template",
                    "Invalid cells",
                    MessageBoxButton.OK,
                    MessageBoxImage.Exclamation);
                return;
            }

            // Initialize returns a task that the progress tracker displays. Wait then blocks this
            // thread until the task finishes, so a failure surfaces here as an AggregateException,
            // and this method has no catch for it.
            InHouseSeriesViewModel viewModel = m_resolver.Resolve<InHouseSeriesViewModel>();
            Task seriesInitializer = viewModel.Initialize();
            m_progressTracker.ShowProgressTracker(seriesInitializer, null, "Preparing dialog");
            seriesInitializer.Wait();

            // The labels are set after initialization; ModifyTemplate sets different ones on the
            // same view model type, so both dialogs share one view.
            viewModel.DialogTitle = "Create template";
            viewModel.ButtonText = "Create";

            // The dialog result is a nullable bool, so false and null both leave the sheet
            // untouched; only true creates the template.
            bool? result = m_dialogHost.ShowDialog<IInHouseView, IWindowPositionConfiguration>(viewModel);
            if (result == true)
            {
                // The column was read before the dialog opened, so the template lands in the
                // column that passed the checks, even if the selection changed while the dialog
                // was open.
                m_inHouseTemplate.CreateTemplate(column, viewModel);
            }
        }
    }

    /// <summary>
    /// Find existing Quanovel in-house data from the current selected cell and allow updating.
    /// </summary>
    async void ICreateInHouseTemplateController.ModifyTemplate()
    {
        // Exceptions from the dialog and write-back steps go to the error sink through the catch
        // below; the checks and ParseInHouseData run before the try.
        TaskUtilities.VerifyAccess();
        using (m_cultureChanger.ChangeCulture())
        {
            // Unlike CreateTemplate, this method adds no workbook when none is open and reports
            // that no template exists.
            if (m_excelApplicationSource.ExcelApplication.Workbooks.Count == 0)
            {
                m_messageBoxFacade.ShowDialog("No Quanovel in-house series template found",
                    "Invalid cell",
                    MessageBoxButton.OK,
                    MessageBoxImage.Exclamation);
                return;
            }

            Microsoft.Office.Interop.Excel.Range activeCell = m_excelApplicationSource.ExcelApplication.ActiveCell;
            int column = activeCell.Column;

            // No row check is made here: any cell that IsInHouseDataRange accepts is enough, and
            // only its column is used afterwards.
            if (!m_inHouseTemplate.IsInHouseDataRange(activeCell))
            {
                m_messageBoxFacade.ShowDialog("No Quanovel in-house series template found",
                    "Invalid cell",
                    MessageBoxButton.OK,
                    MessageBoxImage.Exclamation);
                return;
            }

            // seriesData is assigned before the try so that the catch can report its sheet and
            // column addresses.
            InHouseSeriesData seriesData = m_inHouseTemplate.ParseInHouseData(column);
            try
            {
                InHouseSeriesViewModel viewModel = m_resolver.Resolve<InHouseSeriesViewModel>();
                // Passing the parsed data lets the dialog open with the template's current values.
                Task seriesInitializer = viewModel.Initialize(seriesData);
                m_progressTracker.ShowProgressTracker(seriesInitializer, null, "Preparing dialog");
                seriesInitializer.Wait();

                viewModel.DialogTitle = "Modify template";
                viewModel.ButtonText = "Update";

                bool? result = m_dialogHost.ShowDialog<IInHouseView, IWindowPositionConfiguration>(viewModel);
                if (result == true)
                {
                    // Each value is written under its header name; Weekdays stores the DayMask as
                    // its ToString text.
                    seriesData.WriteValueForHeader("Storage", viewModel.GerFormatedStorageLocation());
                    seriesData.WriteValueForHeader("Name", viewModel.PrimaryName);
                    seriesData.WriteValueForHeader("Frequency", viewModel.Frequency);
                    seriesData.WriteValueForHeader("Weekdays", viewModel.DayMask.ToString());
                    seriesData.WriteValueForHeader("Description", viewModel.Description);
                    // ConfigureAwait(true) resumes on the captured context, so the remaining
                    // writes run there, and the culture scope stays open across the await.
                    seriesData.WriteValueForHeader("Country", await viewModel.GetFormatedRegion().ConfigureAwait(true));
                    seriesData.WriteValueForHeader("Category", viewModel.Category);
                    seriesData.WriteValueForHeader("Currency", viewModel.Currency);
                    seriesData.WriteValueForHeader("Unit", viewModel.Unit);
                    seriesData.WriteValueForHeader("Class", viewModel.Class);
                    seriesData.WriteValueForHeader("Scale", viewModel.Scale);
                    seriesData.WriteValueForHeader("Comment", viewModel.GetExcelSafeComment());
                }
            }
            catch (Exception exception)
            {
                // The format string takes three arguments: the sheet address, the column address
                // and the exception message.
                m_errorSink.ReportError(exception, "Error reading from {0} column {1}, [{2}]", seriesData.SheetAddress, seriesData.ColumnAddress, exception.Message);
            }
        }
    }

    #endregion
}
