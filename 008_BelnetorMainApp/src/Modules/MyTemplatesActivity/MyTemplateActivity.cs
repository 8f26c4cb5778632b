namespace Belnetor.MainApp.Modules.MyTemplatesActivity
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using System.Windows.Input;
    using ZallaRen.Analytics.Document;
    using ZallaRen.Common.Extensions;
    using ZallaRen.Communication.Entity;
    using ZallaRen.WpfClient;
    using ZallaRen.WpfClient.Activities;
	using ZallaRen.WpfClient.Documents;
	using ZallaRen.WpfClient.Infrastructure;
    using ZallaRen.WpfClient.Modules.Binder.ViewModels;
    using ZallaRen.WpfClient.Modules.Binder.Views;
    using ZallaRen.WpfClient.Modules.ClosingDocumentsDialog;
	using ZallaRen.WpfClient.Modules.MruBrowser;
    using ZallaRen.WpfClient.Utilities;
    using ZallaRen.WpfClient.ViewModels;

    /// <summary>
    ///     The activity related to browsing of template files.
    /// </summary>
    /// <seealso cref="DocumentActivityBase"/>
    public class MyTemplateActivity : DocumentActivityBase
    {
        private readonly ZallaRen.Common.IErrorSink m_errorSink;
        private readonly IDocumentFactory m_documentFactory;
        private readonly ZallaRen.FileStorage.IStorageRepository m_storage;
        private readonly ICentrallyStoredDocumentSettings m_mruDocuments;
        private readonly IModalDialogHost m_dialogHost;

        /// <summary>
        ///     Initializes a new instance of the <see cref="MyTemplateActivity"/> class.
        /// </summary>
        /// <param name="resolver">Dependency injection container resolver.</param>
        /// <param name="actionSource">Action source.</param>
        /// <param name="documentCollection">Document collection.</param>
        /// <param name="commandBarService">Command bar service.</param>
        /// <param name="documentFactory">Document factory.</param>
        /// <param name="errorSink">Global error sink for error reporting.</param>
        /// <param name="storage">Storage repository.</param>
        /// <param name="mruDocuments">Internal service for tracking recently used documents.</param>
        /// <param name="showHelpTopic">Help viewer.</param>
        /// <param name="dialogHost">Dialog host.</param>
        public MyTemplateActivity(ZallaRen.IResolver resolver, ZallaRen.Browse.Actions.IActionSource actionSource, IDocumentCollection documentCollection, ICommandBarService commandBarService, IDocumentFactory documentFactory, ZallaRen.Common.IErrorSink errorSink, ZallaRen.FileStorage.IStorageRepository storage, ICentrallyStoredDocumentSettings mruDocuments, IShowHelpTopic showHelpTopic, IModalDialogHost dialogHost) :
			base(resolver, "MyTemplates", actionSource, documentCollection, commandBarService)
		{
            m_documentFactory = documentFactory;
            m_errorSink = errorSink;
            m_storage = storage;
            m_mruDocuments = mruDocuments;
            m_dialogHost = dialogHost;

            // Each handler is bound to the command while the activity is constructed. Save, Save
            // As, Close and Close All also get availability checks that the command system
            // queries.
            AddHandler(ApplicationCommands.Help, _ => showHelpTopic.Show("mytemplatesactivity"));
            AddHandler(ApplicationCommands.New, ExecuteNew);
            AddHandler(ApplicationCommands.Open, ExecuteOpen);
            AddHandler(ApplicationCommands.Save, ExecuteSave, CanExecuteSave);
            AddHandler(ApplicationCommands.SaveAs, ExecuteSaveAs, CanExecuteSaveAs);
            AddHandler(CommonCommands.OpenDocument, ExecuteOpen);
            AddHandler(CommonCommands.CloseDocument, ExecuteClose, CanExecuteClose);
            AddHandler(CommonCommands.CloseAllDocuments, ExecuteCloseAllDocuments, CanExecuteCloseAllDocuments);
        }

        /// <summary>
        /// Command handler for "New" command. Creates new document.
        /// </summary>
        /// <param name="obj">Command parameter.</param>
        private void ExecuteNew(object obj)
        {
            try
            {
                MyTemplateDocument document = m_documentFactory.Create<MyTemplateDocument>();
                // The document joins the collection before it is populated, so the catch below
                // must dispose it if setup fails.
                Documents.Add(document);
                Documents.ActiveDocument = document;

                try
                {
                    var list = DataModel.CreateNewAnalysis("SeriesList");
                    ((DataModel)document.ManuscriptData).AddRootAnalysis(list);

                    document.ManuscriptData.CreateDocumentList("template_list");
                    // Seeds the new template with a single chart for the "usgdp" expression and
                    // adds the document list to the view.
                    document.ManuscriptData.AddExpressionsToTemplate(new[] { "usgdp" }, AddOption.Append);
                    document.ManuscriptView.AddExpressions(EntityIdentifier.List("list:doc:template_list").Yield(), true);
                    var newAnalysisId = document.ManuscriptData.GetAnalysisTreeRootOrThrow().AnalysisId;
#pragma warning disable CA1508 // null reference
                    document.ManuscriptData.PrimaryAnalysisId = newAnalysisId;
#pragma warning restore CA1508 // null reference
                    // Clears the dirty flag after the seeding edits, so a freshly created template
                    // does not ask to be saved when it is closed.
                    document.ManuscriptData.IsManuscriptDirty = false;
                    document.ManuscriptView.InitializePresentation(true);
                }
                catch (Exception)
                {
                    // Removes and disposes the half-built document, then rethrows so the outer handler reports
                    // the error.
                    Documents.Remove(document);
                    document.Dispose();
                    throw;
                }
            }
            catch (Exception ex)
            {
                // Errors are reported to the user instead of propagating out of the command
                // handler.
                m_errorSink.ReportUserError(ex, "Failed to open template");
            }
        }

        /// <summary>
        /// Command handler for "Open" command. Shows open dialog.
        /// </summary>
        /// <param name="obj">Command parameter. Contains element with which command was triggered.</param>
        private async void ExecuteOpen(object obj)
        {
            // Must run on the UI thread. The awaited continuation below also resumes there because
            // the captured context is kept.
            ZallaRen.Utilities.Async.TaskUtilities.VerifyAccess();
            try
            {
                // The document is created before the file is chosen, so cancelling the dialog
                // returns without disposing it.
                MyTemplateDocument document = m_documentFactory.Create<MyTemplateDocument>();

                ZallaRen.Common.Mri file;
                switch (obj)
                {
                    case ViewModels.TemplateFile templateFile:
                        file = templateFile.Path;
                        break;
                    case ZallaRen.Common.Mri path:
                        file = path;
                        break;
                    default:
                        var resolver = Resolver.Resolve<TemplateStoreViewModel>(TemplateStoreMode.Open);
                        // A null dialog result counts as cancelled, the same as false.
                        if (!m_dialogHost.ShowDialog<TemplateStoreView, TemplateStoreViewModel.TemplateStoreDialogState>(resolver) ?? true)
                        {
                            return;
                        }

                        file = resolver.Path;
                        break;
                }

                // The document is added and recorded as recently used only after Open succeeds. A
                // failed open leaves the collection unchanged.
                await document.Open(file, System.Threading.CancellationToken.None).ConfigureAwait(continueOnCapturedContext: true);
                Documents.Add(document);
                Documents.ActiveDocument = document;
                // Keyed by path, so reopening the same template refreshes its timestamp instead of
                // adding a duplicate entry.
                m_mruDocuments.RecentlyUsedTemplates[file] = DateTime.UtcNow;
            }
            catch (Exception ex)
            {
                m_errorSink.ReportUserError(ex, "Failed to open template");
            }
        }

        /// <summary>
        /// Command availability check for "Save" command.
        /// </summary>
        /// <param name="ignored">Command parameter.</param>
        /// <returns>Returns true if command can be executed otherwise false.</returns>
        private bool CanExecuteSave(object ignored)
        {
            return Documents.ActiveDocument != null;
        }

        /// <summary>
        /// Command handler for "Save" command. Saves selected item.
        /// </summary>
        /// <param name="ignored">Command parameter.</param>
        private void ExecuteSave(object ignored)
        {
            // The active document can be of another type. Save quietly does nothing in that case
            // even when CanExecuteSave returned true.
            if (Documents.ActiveDocument is not MyTemplateDocument document)
            {
                return;
            }

            document.Save();

            var path = document.Path;
            // A document that has never been saved to a location has no path and is left out of
            // the recently used list.
            if (path is not null)
            {
                m_mruDocuments.RecentlyUsedTemplates[path] = DateTime.UtcNow;
            }
        }

        /// <summary>
        /// Command availability check for "SaveAs" command.
        /// </summary>
        /// <param name="ignored">Command parameter.</param>
        /// <returns>Returns true if command can be executed otherwise false.</returns>
        private bool CanExecuteSaveAs(object ignored)
        {
            return CanExecuteSave(ignored);
        }

        /// <summary>
        /// Command handler for "SaveAs" command. Shows file dialog.
        /// </summary>
        /// <param name="ignored">Command parameter.</param>
        private void ExecuteSaveAs(object ignored)
        {
            if (Documents.ActiveDocument is not MyTemplateDocument document)
            {
                return;
            }

            // SaveAs may leave Path null, for example when no location is chosen. In that case the
            // recently used list is not updated.
            document.SaveAs();

            var path = document.Path;
            if (path is not null)
            {
                m_mruDocuments.RecentlyUsedTemplates[path] = DateTime.UtcNow;
            }
        }

        /// <summary>
        /// Command availability check for "CloseDocument" command.
        /// </summary>
        /// <param name="parameter">Command parameter. Contains document to close.</param>
        /// <returns>Returns true if command can be executed otherwise false.</returns>
        private bool CanExecuteClose(object? parameter)
        {
            if (parameter is null)
            {
                // With no parameter, the command acts on the active document.
                return Documents.ActiveDocument != null;
            }

            return parameter is MyTemplateDocument;
        }

        /// <summary>
        /// Command handler for "CloseDocument" command. Closes selected document.
        /// </summary>
        /// <param name="parameter">Command parameter. Contains association document to close.</param>
        private void ExecuteClose(object? parameter)
        {
            // An explicit parameter takes precedence over the active document. Nothing is closed if
            // the active document is not a MyTemplateDocument.
            var document = parameter as MyTemplateDocument ?? Documents.ActiveDocument as MyTemplateDocument;
            if (document is null)
            {
                return;
            }

            // Forces a focus change so pending edits in a focused control are committed before the
            // dirty flag is read.
            FocusHelper.TriggerFocusChange(Application.Current.MainWindow);
            if (document.IsDocumentDirty && TryCloseDocument(document) == CancelResult.Cancel)
            {
                return;
            }

            // The document is disposed after it is removed from the collection, even if removal
            // throws.
            using (document)
            {
                Documents.Remove(document);
            }
        }

        /// <summary>
        /// Command handler for "CloseAllDocuments" command. Closes all documents except the given one.
        /// </summary>
        /// <param name="parameter">Command parameter. Contains document to keep open.</param>
        private void ExecuteCloseAllDocuments(object? parameter)
        {
            FocusHelper.TriggerFocusChange(Application.Current.MainWindow);
            var excluded = parameter as IDocument;

            // The cast throws if any open document is not an IFileDocument.
            var toClose = Documents.Where(d => !ReferenceEquals(d, excluded)).Cast<IFileDocument>().ToList();
            // Only dirty documents shown in the document list are prompted for. Hidden dirty
            // documents are closed without asking.
            var dirty = toClose.Where(d => d.IsDocumentDirty && d.ShowInDocumentList).ToList();
            // A single dirty document uses the per-document prompt. Two or more share one summary
            // dialog, where a false result cancels the whole operation.
            if (dirty.Count is 1)
            {
                if (TryCloseDocument(dirty.First()) == CancelResult.Cancel)
                {
                    return;
                }
            }
            else if (dirty.Count > 1)
            {
                if (Resolver.Resolve<IClosingDocumentsDialogController>().ShowDialog(dirty.Select(d => new UnsavedFileDocument(d, m_storage, m_errorSink))) == false)
                {
                    return;
                }
            }

            // Every document except the excluded one is closed, including those that were not
            // dirty.
            foreach (var document in toClose)
            {
                using (document)
                {
                    Documents.Remove(document);
                }
            }
        }

        /// <summary>
        ///     Gets the command bar priority list.
        /// </summary>
        /// <value>
        ///     The command bar priority list.
        /// </value>
        public override IEnumerable<string> CommandBarPriority => new[] { "PresentationBar", "ChartBar", "ChartAnnotationBar", "ChartSizeBar" };

        /// <summary>
        /// Command availability check for "CloseAllDocuments" command.
        /// </summary>
        /// <param name="arg">Command parameter. Contains document to keep open.</param>
        /// <returns>Returns true if command can be executed otherwise false.</returns>
        private bool CanExecuteCloseAllDocuments(object? arg)
        {
            // Skipping one entry when a document is passed assumes the excluded document is
            // actually in the collection. For example, 1 open document plus an excluded parameter
            // gives false.
            return Documents.Skip(arg is IDocument ? 1 : 0).Any();
        }

        /// <summary>
        /// Gets or sets the activity view model.
        /// </summary>
        public Modules.MyTemplatesActivity.ViewModels.MyTemplatesActivityViewModel ActivityViewModel { get; set; } = null!;

        /// <summary>
        /// Creates the activity main menu.
        /// </summary>
        /// <returns>
        /// New instance of main menu for this activity.
        /// </returns>
        public override object CreateMenu()
        {
            return this.Resolver.Resolve<ViewModels.MyTemplatesMainMenuViewModel>().View;
        }

        /// <summary>
        /// Creates the activity toolbar.
        /// </summary>
        /// <returns>
        /// New instance of toolbar for this activity.
        /// </returns>
        public override object CreateToolBar()
        {
            return this.Resolver.Resolve<ViewModels.MyTemplatesToolBarViewModel>().View;
        }
    }
}
