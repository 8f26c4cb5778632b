/*
 * Imports a document into Excel. If the OLE object already holds a data store, its definition is
 * reused. Otherwise the user picks a .mbnd file and a new definition is built from the current
 * output settings. The channel-selection view model is then resolved and loaded behind a progress
 * tracker, and its window is shown as a modal dialog with a region manager attached for
 * notifications. If a linked source file is missing, the user may pick a replacement and loading
 * is retried; other failures are reported to the error sink and end the import.
 */
using System;
using System.IO;
using System.Windows;
using Belnetor.Excel.Core.Facades;
using Belnetor.Excel.Core.Modules.OutputSettings;
using Belnetor.Excel.Core.Utilities;
using Belnetor.Excel.EmbeddedDataStore.Document;
using Belnetor.Excel.Modules.Document.View;
using Belnetor.Excel.Modules.Document.ViewModel;
using Belnetor.Excel.Modules.Overview;
using Belnetor.Excel.Modules.SelectSeriesBrowser;
using Belnetor.Excel.Utilities;
using ZallaRen;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.FileStore;
using ZallaRen.WpfClient.Modules.Notifications;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;
using ZallaRen.WpfClient.Utilities;
using Prism.Regions;

namespace Belnetor.Excel.Modules.Document
{
    public sealed class ImportDocumentController : DataStoreController, IImportDocumentController
    {
        private readonly IFileStoreController m_fileStoreController;
        private readonly IModalDialogHost m_dialogHost;
        private readonly IResolver m_resolver;
        private readonly IMessageBoxFacade m_messageBox;
        private readonly NotificationController m_notificationController;
        private readonly TaskPerformer m_taskPerformer;
        private readonly ILogger m_logger;
        private readonly IRegionManager m_regionManager;
        private readonly IProgressTrackerController m_progressTracker;
        private readonly IErrorSink m_errorSink;

        public ImportDocumentController(
            ILogger logger,
            ICultureChanger cultureChanger,
            IResolver resolver,
            IModalDialogHost dialogHost,
            IFileStoreController fileStoreController,
            TaskPerformer taskPerformer,
            IOutputSettings outputSettings,
            IRegionManager regionManager,
            IProgressTrackerController progressTracker,
            IErrorSink errorSink,
            IMessageBoxFacade messageBox,
            IClock clock,
            NotificationController notificationController) : base(cultureChanger, logger, outputSettings, clock)
        {
            m_regionManager = regionManager;
            m_progressTracker = progressTracker;
            m_errorSink = errorSink;
            m_resolver = resolver;
            m_messageBox = messageBox;
            m_notificationController = notificationController;
            m_dialogHost = dialogHost;
            m_fileStoreController = fileStoreController;
            m_taskPerformer = taskPerformer;
            m_logger = logger;
        }

        /// <summary>
        /// The dialog's tasks run only when it closes with a true result. Cancelling the file
        /// dialog, a failed load or a false or null dialog result each return without running any
        /// task.
        /// </summary>
        void IImportDocumentController.Import(IOleObjectFacade oleObjectFacade, IExcelWindowFacade excelWindow)
        {
            // Stays null when the OLE object already carries a data store, so InitializeViewModel
            // then loads from the definition's own source.
            Mri? source = null;
            IDocumentDataStoreDefinition definition;

            if (!TryGetDataStore(oleObjectFacade, out definition))
            {
                m_logger.LogDebug("Importing new document");

                //Select new document
                source = SelectSourceFile();
                if (source == null)
                {
                    //User Cancelled
                    return;
                }

                // A new definition copies the output settings as they are at import time; later
                // changes to the settings don't reach it.
                definition = new DocumentDataStore
                {
                    OutputOrder = OutputSettings.OutputOrder,
                    ExcelMissingValueOutput = OutputSettings.MissingValueOutput,
                    OutputOrientation = OutputSettings.OutputOrientation,
                    PeriodDateType = OutputSettings.PeriodDateType,
                    TitlesAsLink = OutputSettings.TitleAsLink
                };
            }

            var viewModel = InitializeViewModel(definition, oleObjectFacade, excelWindow, source);

            if (viewModel == null)
            {
                //Initialisation failed
                return;
            }

            // The view is cast directly, so a view that is not a Window would throw
            // InvalidCastException here.
            Window window = (Window)viewModel.View;

            // The region manager attachment lives only while the modal dialog is open and is
            // disposed once ShowDialog returns. Comparing with true treats a null result like
            // false.
            using(m_notificationController.UseRegionManager(RegionManagerHelper.AttachRegionManager(m_regionManager, window)))
            if (m_dialogHost.ShowDialog(window, SelectDocumentChannelsViewModel.ConfigurationName) == true)
            {
                // The OLE object is handed to the task performer just before PerformTasks, so the
                // tasks run against the object this import started from.
                m_taskPerformer.OleObject = oleObjectFacade;
                m_taskPerformer.PerformTasks(definition, excelWindow);
            }
        }

        /// <summary>
        /// Returns the loaded view model, or null once the failure has been reported. For a linked
        /// definition whose file is missing, each successful re-pick recurses with the new source.
        /// The user can keep relinking until a load succeeds, they decline, or they cancel the file
        /// dialog.
        /// </summary>
        private SelectDocumentChannelsViewModel? InitializeViewModel(
            IDocumentDataStoreDefinition definition,
            IOleObjectFacade oleObjectFacade,
            IExcelWindowFacade excelWindow,
            Mri? source)
        {
            try
            {
                var vm = m_resolver.Resolve<SelectDocumentChannelsViewModel>();
                var task = vm.Initialize(definition, oleObjectFacade, excelWindow, source);
                m_progressTracker.ShowProgressTracker(task, null, "Loading document");
                // Blocks the calling thread until loading completes, so load failures surface in
                // the catch below.
                task.GetAwaiter().GetResult();
                return vm;
            }
            catch (Exception e)
            {
                // An AggregateException is replaced by what UnwrapIfSingle returns, with the
                // original exception kept when that is null.
                Exception exception = (e is AggregateException ae ? ae.UnwrapIfSingle() : null) ?? e;

                // Only linked definitions whose file or directory is missing are offered a relink;
                // unlinked definitions fall straight through to reporting.
                if (definition.IsLinked && exception is FileNotFoundException or DirectoryNotFoundException)
                {
                    Mri? newSource;
                    try
                    {
                        // The null-forgiving operator relies on a linked definition always
                        // carrying a source document.
                        newSource = PromptForNewDocument(exception, definition.SourceDocumentMri!);
                    }
                    catch (UserErrorException userError)
                    {
                        // Declining the prompt replaces the exception with the UserErrorException,
                        // so it is reported as a user error with the original as its inner
                        // exception.
                        exception = userError;
                        newSource = null;
                    }
                    // A null here means the user cancelled the file picker; the original
                    // missing-file exception is then reported.
                    if (newSource != null)
                    {
                        // The definition is updated in place, so the caller's later PerformTasks
                        // uses the newly chosen document.
                        definition.SourceDocumentMri = newSource;

                        //Re-link to different document
                        return InitializeViewModel(definition, oleObjectFacade, excelWindow, newSource);
                    }
                }

                // Missing files, access denial and user errors go to ReportUserError with the
                // unwrapped exception. Anything else goes to ReportError with the exception as
                // originally caught.
                if(exception is UserErrorException or FileNotFoundException or DirectoryNotFoundException or UnauthorizedAccessException)
                {
                    m_errorSink.ReportUserError(exception);
                }
                else
                {
                    m_errorSink.ReportError(e);
                }

                return null;
            }
        }

        /// <summary>
        /// Returns the newly chosen file, or null if the file dialog is cancelled after answering
        /// Yes. Answering No throws instead of returning.
        /// </summary>
        private Mri? PromptForNewDocument(Exception e, Mri source)
        {
            var result = m_messageBox.ShowDialog($"Unable to open '{source.FileNameWithoutExtension}' perhaps it has been moved/renamed or deleted.\r\n\r\nDo you want to open another document?",
                "Cannot open linked document", MessageBoxButton.YesNo, MessageBoxImage.Warning);
            if (result == MessageBoxResult.Yes)
            {
                return SelectSourceFile();
            }

            throw new UserErrorException($"Unable to open '{source.FileNameWithoutExtension}' perhaps it has been moved/renamed or deleted", e);
        }


        /// <summary>
        /// Lets the user pick a single .mbnd document; a null result means the dialog was
        /// cancelled.
        /// </summary>
        private Mri? SelectSourceFile()
        {
            return m_fileStoreController.ShowOpenSingleFileDialog(".mbnd",
                new[] { new DialogFilter("Quanovel documents", ".mbnd") }, false, "Open", true, false);
        }
    }
}
