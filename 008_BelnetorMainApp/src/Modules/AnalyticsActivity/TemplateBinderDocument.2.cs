using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Xml.Linq;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties.Stylesheet;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.FileStorage;
using ZallaRen.Utilities;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.ChartRendering;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.Binder.ViewModels;
using ZallaRen.WpfClient.Modules.Sharing;
using ZallaRen.WpfClient.Modules.StyleSheet;
using ZallaRen.WpfClient.ViewModels;
using Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels;
using ZallaRen.UsageStatistics;
using CommunityToolkit.Mvvm.ComponentModel;
using Unity;

namespace Belnetor.MainApp.Modules.AnalyticsActivity
{
    /// <summary>
    ///     Basic document functionality for analysis rendering and other functions around presenting and exposing a collection
    ///     of analyses.
    /// </summary>
    public sealed partial class TemplateBinderDocument : DataDocumentBase, ICalculationTarget
    {
        private readonly IUndoManager m_undoManager;

        public const string DocumentTypeName = "TemplateBinderDocument";

        public TemplateDocumentChangeState DocumentChangeState { get; } =
            new(Visibility.Collapsed);

        /// <summary>
        /// ShowBinder is a generated property that starts as true. While it is true, no command
        /// bars are shown and printing, exporting and sharing are disabled.
        /// </summary>
        [ObservableProperty] private bool m_showBinder = true;

        /// <summary>
        ///     Initializes a new instance of the <see cref="TemplateBinderDocument" /> type.
        /// </summary>
        /// <param name="container">The service container.</param>
        /// <param name="binderViewModel">The binder view model.</param>
        /// <param name="undoManager">The undo manager instance.</param>
        /// <param name="manuscriptDataModel">The manuscript data model instance.</param>
        /// <param name="manuscriptViewModel">The manuscript view model instance.</param>
        /// <param name="commandBarService">The command bar service.</param>
        /// <param name="usageCounter">The counter service used for tracking usage statistics.</param>
        /// <param name="logger">The logger.</param>
        /// <param name="errorSink">The error sink.</param>
        /// <param name="storageRepository">The file storage service.</param>
        /// <param name="progressTrackerController">The progress tracker controller.</param>
        /// <param name="styleSheetController">Handles requests for using style sheets.</param>
        /// <param name="temporaryFileManager">Creates temporary files that will be deleted when the file instance goes out of scope.</param>
        /// <param name="shareData">The service used for publishing data.</param>
        /// <param name="languageSetter">A service that allows setting the current language.</param>
        /// <param name="imageGenerator">The service used for rendering images.</param>
        public TemplateBinderDocument(IUnityContainer container,
            BinderViewModel binderViewModel,
            IUndoManager undoManager,
            ManuscriptDataModel manuscriptDataModel,
            IManuscriptViewModel manuscriptViewModel,
            ICommandBarService commandBarService,
            IUsageCounter usageCounter,
            ILogger logger,
            IErrorSink errorSink,
            IStorageRepository storageRepository,
            IProgressTrackerController progressTrackerController,
            IStyleSheetController styleSheetController,
            ITemporaryFileManager temporaryFileManager,
            IShareData shareData,
            ITemplateCurrentLanguageSetter languageSetter,
            ImageGenerator imageGenerator)
            : base(container, manuscriptDataModel, manuscriptViewModel, commandBarService,
                usageCounter, logger, errorSink,
                storageRepository, progressTrackerController, styleSheetController,
                temporaryFileManager, shareData, imageGenerator)
        {
            m_undoManager = undoManager;
            manuscriptViewModel.ShowPresentationPropertiesCommandBar = true;
            ManuscriptData.LanguageSetter = languageSetter;
            BinderViewModel = binderViewModel;
            // The document always starts in preview mode.
            IsPreview = true;

            // The standard Undo and Redo commands go to this document's undo manager. Their
            // can-execute checks keep them disabled when there is nothing to undo or redo.
            AddHandler(ApplicationCommands.Undo, ExecuteUndo, CanExecuteUndo);
            AddHandler(ApplicationCommands.Redo, ExecuteRedo, CanExecuteRedo);
            AddHandler(BelnetorCommands.ChangeDocumentKeyMeta, ExecuteChangeDocumentKeyMeta);
            
        }

        /// <summary>
        ///     Handle execution of the <see cref="BelnetorCommands.ChangeDocumentKeyMeta" /> command.
        /// </summary>
        /// <param name="obj">Data passed with the command.</param>
        private void ExecuteChangeDocumentKeyMeta(object obj)
        {
            // Errors from resolving or showing the controller go to the error sink instead of
            // leaving the command handler.
            ErrorSink.TryCatch(() => Resolver.Resolve<ChangeDocumentRegionController>()
                .Show(ManuscriptView));
        }

        /// <summary>
        ///     Determine if <see cref="ApplicationCommands.Redo" /> can execute.
        /// </summary>
        /// <param name="arg">The argument.</param>
        /// <returns>True if it can execute, false if not.</returns>
        private bool CanExecuteRedo(object arg)
        {
            return m_undoManager.HasRedoUnits;
        }

        /// <summary>
        ///     Handle execution of the <see cref="ApplicationCommands.Redo" /> command.
        /// </summary>
        /// <param name="obj">Data passed with the command.</param>
        private void ExecuteRedo(object obj)
        {
            // Steps to the first unit in Redoable. An empty list makes the command do nothing.
            var redoUnit = m_undoManager.Redoable.FirstOrDefault();
            if (redoUnit != null)
            {
                m_undoManager.RedoTo(redoUnit);
            }
        }

        /// <summary>
        ///     Determine if <see cref="ApplicationCommands.Undo" /> can execute.
        /// </summary>
        /// <param name="arg">The argument.</param>
        /// <returns>True if it can execute, false if not.</returns>
        private bool CanExecuteUndo(object arg)
        {
            return m_undoManager.HasUndoUnits;
        }

        /// <summary>
        ///     Handle execution of the <see cref="ApplicationCommands.Undo" /> command.
        /// </summary>
        /// <param name="obj">Data passed with the command.</param>
        private void ExecuteUndo(object obj)
        {
            // Steps back to the first unit in Undoable. An empty list makes the command do
            // nothing.
            var undoUnit = m_undoManager.Undoable.FirstOrDefault();
            if (undoUnit != null)
            {
                m_undoManager.UndoTo(undoUnit);
            }
        }

        /// <summary>
        ///     Gets the binder view model.
        /// </summary>
        public BinderViewModel BinderViewModel { get; }

        /// <inheritdoc />
        public override string DocumentType => DocumentTypeName;

        /// <summary>
        /// The generated setter calls both hooks. This one makes WPF re-query CanExecute, because
        /// many checks below depend on ShowBinder.
        /// </summary>
        partial void OnShowBinderChanged(bool value)
        {
            CommandManager.InvalidateRequerySuggested();
        }

        partial void OnShowBinderChanged(bool oldValue, bool newValue)
        {
            // WrapCommandBars returns nothing while the binder is shown, so the command bars must
            // be rebuilt when ShowBinder changes.
            CommandBarService.NotifyRefresh(false);
        }

        /// <summary>
        /// While the binder is shown, this and the print, export and share checks below are false
        /// whatever the base rule says.
        /// </summary>
        protected override bool CanExecuteSendToTwitter(object arg)
        {
            return !ShowBinder && base.CanExecuteSendToTwitter(arg);
        }

        protected override bool CanExecuteSendToLinkedIn(object arg)
        {
            return !ShowBinder && base.CanExecuteSendToLinkedIn(arg);
        }

        protected override bool CanExecutePrint(object arg)
        {
            return !ShowBinder && base.CanExecutePrint(arg);
        }

        protected override bool CanExecuteExport(object arg)
        {
            return !ShowBinder && base.CanExecuteExport(arg);
        }

        protected override bool CanExecuteShare(object obj)
        {
            return !ShowBinder && base.CanExecuteShare(obj);
        }

        /// <summary>
        ///     Change the command bars.
        /// </summary>
        /// <param name="commandBars">The base command bars.</param>
        /// <returns>The wrapped command bars.</returns>
        protected override IReadOnlyList<ICommandBar> WrapCommandBars(
            IReadOnlyList<ICommandBar> commandBars)
        {
            // The binder view shows no command bars. Otherwise each bar is wrapped so its commands
            // act on the manuscript view.
            if (ShowBinder)
            {
                return Array.Empty<ICommandBar>();
            }

            return commandBars
                .Select(bar => (ICommandBar) new CommandBarViewModel(bar, ManuscriptView))
                .ToList();
        }

        #region ApplyStyleSheet

        protected override bool CanExecuteSelectStyleSheet(object arg)
        {
            // Style sheets can always be selected in binder view; otherwise the base rule decides.
            return ShowBinder || base.CanExecuteSelectStyleSheet(arg);
        }
        
        
        protected override void ExecuteSelectStyleSheet(object obj)
        {
            // A cancelled dialog yields null and nothing is applied.
            var styleSheet = StyleSheetController.ShowSelectDialog()?.Path;
            if (styleSheet != null)
            {
                ExecuteApplyStyleSheet(styleSheet);
            }
        }

        protected override void ExecuteApplyStyleSheet(object obj)
        {
            try
            {
                // Outside binder view the base class applies the sheet to the document as usual.
                if (!ShowBinder)
                {
                    base.ExecuteApplyStyleSheet(obj);
                    return;
                }

                // In binder view only an Mri is accepted; any other argument is ignored without a
                // message.
                if (obj is not Mri mri)
                {
                    return;
                }

                // Blocks behind a progress indicator until the sheet has loaded. The load cannot
                // be cancelled.
                var styleSheet = ProgressTracker.Await(
                    StyleSheetController.LoadStyleSheet(mri, CancellationToken.None),
                    text: "Loading style sheet");

                // Walks the whole analysis tree, including nested children, and keeps analyses
                // whose type supports style sheets. Nodes without an id are dropped.
                var analysisIds = ManuscriptView.AnalysisTree.SelectRecursive(t => t.Children)
                    .Where(v => StyleSheetController
                        .SupportsStyleSheet(v.AnalysisInformation.AnalysisName))
                    .Select(v => v.AnalysisId)
                    .WhereNotNull()
                    .AsReadOnlyCollection();

                ManuscriptView.ApplyAnalysisStyleSheet(styleSheet, analysisIds);
            }
            catch (Exception e)
            {
                // Errors from loading or applying the sheet are reported here instead of thrown
                // from the command handler.
                ErrorSink.ReportError(e, "Failed to apply style sheet");
            }
        }
        #endregion
        /// <summary>
        ///     Opens the binder document based on the XML content passed in.
        /// </summary>
        /// <param name="element">The element to load from.</param>
        public async Task Open(XContainer element)
        {
            // Must be called on the UI thread.
            TaskUtilities.VerifyAccess();

            // The binder content loads first. Its first embedded document then supplies the
            // manuscript data, and First() throws if there is none.
            BinderViewModel.Open(element);

            BinderViewModel.EmbeddedDocuments.First().Deconstruct(out _, out var embeddedDataElement);
            // The manuscript is filled from that XML before the default style sheet is applied, so
            // the sheet reaches the loaded analyses.
            var data = Resolver.Resolve<ManuscriptDataModel.ManuscriptLoadData>();
            data.LoadFromXml(embeddedDataElement);
            ManuscriptData.LoadFromData(data);
            // ConfigureAwait(true) resumes on the UI thread once the default style sheet has been
            // applied.
            await ManuscriptView.ApplyDefaultStyleSheet().ConfigureAwait(true);
        }
    }
}
