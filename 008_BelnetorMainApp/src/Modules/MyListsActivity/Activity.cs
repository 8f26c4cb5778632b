/*
 * Runs the "MyLists" activity, which opens, creates, saves and closes list documents held in the
 * inherited Documents collection. The constructor wires application commands to private handlers,
 * and those handlers go through the document factory, modal dialogs and the storage tree view
 * model. Documents opened in the background stay hidden from the document list and are handed out
 * as shared references. Closing hides those shared documents instead of disposing them. For
 * auto-recovery, Generate writes a metadata document recording the active document id,
 * OpenAutoSave reads it back, and each save refreshes the tree and reloads documents whose Parent
 * is the saved path.
 */
using ZallaRen;
using ZallaRen.Analytics.Lists;
using ZallaRen.Browse.Actions;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules;
using ZallaRen.WpfClient.Modules.AutoRecovery;
using ZallaRen.WpfClient.Modules.ClosingDocumentsDialog;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using Belnetor.MainApp.Activities;
using Belnetor.MainApp.Modules.MyListsActivity.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Xml.Linq;
# nullable enable

namespace Belnetor.MainApp.Modules.MyListsActivity
{
    /// <summary>
    /// Acts as its own auto-save user and auto-saver, so it both reports unsaved lists and supplies
    /// the recovery metadata for them.
    /// </summary>
    public sealed class Activity : DocumentActivityBase, IAutoSaveUser, IAutoSaver
    {
        private readonly ZallaRen.Common.IErrorSink m_errorSink;
        private readonly IDocumentFactory m_documentFactory;
        private readonly IModalDialogHost m_modalDialogHost;
        private readonly ZallaRen.WpfClient.Infrastructure.IProgressTrackerController m_progressTracker;
        private readonly ZallaRen.FileStorage.IStorageRepository m_storage;
        private readonly IAutoRecovery m_autoRecovery;
        private readonly IActivityManager m_activityManager;

        public Activity(
            ZallaRen.IResolver resolver,
            IActionSource actionSource,
            ZallaRen.Common.IErrorSink errorSink,
            IDocumentFactory documentFactory,
            IDocumentCollection documentCollection,
            ZallaRen.WpfClient.Infrastructure.ICommandBarService commandBarService,
            MyListsStorageViewModel myListsStorageViewModel,
            IModalDialogHost modalDialogHost,
            ZallaRen.WpfClient.Utilities.IShowHelpTopic showHelpTopic,
            ZallaRen.WpfClient.Infrastructure.IProgressTrackerController progressTracker,
            ZallaRen.FileStorage.IStorageRepository storage,
            IAutoRecovery autoRecovery,
            IActivityManager activityManager)
            : base(resolver, "MyLists", actionSource, documentCollection, commandBarService)
        {
            m_errorSink = errorSink;
            m_documentFactory = documentFactory;
            MyListsStorageViewModel = myListsStorageViewModel;
            m_modalDialogHost = modalDialogHost;
            // Save, SaveAs, Close and CloseAll get can-execute predicates, while Refresh, Help,
            // New and Open are always enabled by this registration.
            AddHandler(CommonCommands.Refresh, o => MyListsStorageViewModel.ExecuteRefreshTree());
            AddHandler(ApplicationCommands.Help, x => showHelpTopic.Show("mylistsactivity"));
            AddHandler(ApplicationCommands.New, ExecuteNew);
            AddHandler(ApplicationCommands.Open, ExecuteOpen);
            AddHandler(ApplicationCommands.Save, ExecuteSave, CanExecuteSave);
            AddHandler(ApplicationCommands.SaveAs, ExecuteSaveAs, CanExecuteSaveAs);
            AddHandler(CommonCommands.CloseDocument, ExecuteClose, CanExecuteClose);
            AddHandler(CommonCommands.CloseAllDocuments, ExecuteCloseAllDocuments, CanExecuteCloseAllDocuments);
            m_progressTracker = progressTracker;
            m_storage = storage;
            m_autoRecovery = autoRecovery;
            m_activityManager = activityManager;
        }

        public MyListsStorageViewModel MyListsStorageViewModel { get; }

        /// <summary>
        /// Assigned from outside after construction, so it must be set before OpenFileLinks runs,
        /// because that method dereferences it.
        /// </summary>
        public MyListsActivityViewModel ActivityViewModel { get; set; } = null!;

        /// <summary>
        /// Counts only documents shown in the list, so documents opened hidden through
        /// OpenInBackground do not make this true.
        /// </summary>
        public bool HasOpenItems => Documents.Any(d => d.ShowInDocumentList);

        public string ItemDescription => "lists";

        public override object CreateMenu() => Resolver.Resolve<MainMenuViewModel>().View;

        public override object CreateToolBar() => Resolver.Resolve<ToolBarViewModel>().View;

        /// <summary>
        /// Reuses a document already loaded from the same path; otherwise it creates a hidden
        /// document and adds it only after loading has finished. Unlike Open, no exception is
        /// caught here, so a failed load reaches the caller and the new document is never added.
        /// Callers get a shared reference, which Closing detects through ReferenceCount.
        /// </summary>
        public async Task<IDocumentReference> OpenInBackground(Mri path)
        {
            ZallaRen.Utilities.Async.TaskUtilities.VerifyAccess();
            MyListDocument? doc = Documents.OfType<MyListDocument>().FirstOrDefault(doc => doc.IsLoadedFromPath(path));
            if (doc != null) return doc.Share();

            MyListDocument newDoc = m_documentFactory.Create<MyListDocument>();
            newDoc.ShowInDocumentList = false;
            // ConfigureAwait(true) resumes on the captured context, so the Documents.Add below
            // runs in the same context as the code before the await.
            await newDoc.Open(path, CancellationToken.None).ConfigureAwait(true);
            Documents.Add(newDoc);
            return newDoc.Share();
        }

        public override async Task<IReadOnlyCollection<Mri>> OpenFileLinks(IReadOnlyCollection<Mri> links, CancellationToken cancellationToken)
        {
            ZallaRen.Utilities.Async.TaskUtilities.VerifyAccess();
            // Only list extensions are taken, and only those are returned. For example, links
            // a.mbndl, b.txt and c.mbsf open a and c, return those two, and select c in the tree.
            List<Mri> listLinks = links.Where(l => l.FileExtension is ".mbndl" or ".mbsf").ToList();
            if (listLinks.Count > 0)
            {
                foreach (Mri link in listLinks)
                {
                    // Open catches its own errors, so one failing link does not stop the remaining
                    // ones from opening.
                    await Open(link, cancellationToken).ConfigureAwait(true);
                }
                // After the loop, selects the last link in the storage tree, switches the helper
                // to its first tab and activates this activity.
                MyListsStorageViewModel.RequestSelection(listLinks.Last());
                ActivityViewModel.AddHelper.SelectedTabIndex = 0;
                m_activityManager.Activate(this);
            }
            return listLinks;
        }

        /// <summary>
        /// Being async void, any exception escaping here would be raised on the synchronization
        /// context, so everything is caught and reported as a user error.
        /// </summary>
        private async void ExecuteOpen(object parameter)
        {
            ZallaRen.Utilities.Async.TaskUtilities.VerifyAccess();
            try
            {
                // The parameter's type picks the message; a parameter that matches none of the
                // three types is silently ignored.
                if (parameter is MissingParentFile)
                {
                    m_errorSink.ReportUserError("This list has been removed.");
                }
                else if (parameter is InaccessibleParentFile)
                {
                    m_errorSink.ReportUserError("You do not have access to this list.");
                }
                else if (parameter is MyListsFileItemViewModelBase viewModel)
                {
                    await Open(viewModel.Path, CancellationToken.None).ConfigureAwait(true);
                }
            }
            catch (Exception ex)
            {
                m_errorSink.ReportUserError(ex, "Failed to open list");
            }
        }

        /// <summary>
        /// Matches any IFileDocument loaded from the path, not only MyListDocument. A hit is made
        /// visible, which un-hides a background-opened document, and then activated without
        /// reloading.
        /// </summary>
        private async Task Open(Mri path, CancellationToken token)
        {
            ZallaRen.Utilities.Async.TaskUtilities.VerifyAccess();
            IFileDocument? document = Documents.OfType<IFileDocument>().FirstOrDefault(doc => doc.IsLoadedFromPath(path));
            if (document != null)
            {
                document.ShowInDocumentList = true;
                Documents.ActiveDocument = document;
                return;
            }

            try
            {
                MyListDocument newDoc = m_documentFactory.Create<MyListDocument>();
                
                // The new document is added and made active before its content loads, so it shows
                // in the list while Open is still awaited.
                Documents.Add(newDoc);
                Documents.ActiveDocument = newDoc;
                await newDoc.Open(path, token).ConfigureAwait(true);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportUserError(ex, "Failed to open list");
            }
        }

        /// <summary>
        /// Enabled for any active document, though ExecuteSave acts only when that document is a
        /// MyListDocument.
        /// </summary>
        private bool CanExecuteSave(object ignored) => Documents.ActiveDocument != null;

        private void ExecuteSave(object ignored)
        {
            if (Documents.ActiveDocument is MyListDocument document)
            {
                // Saves, then tells auto-recovery, then refreshes the tree and reloads dependent
                // lists through AfterSave.
                document.Save();
                m_autoRecovery.DocumentSaved();
                AfterSave(document);
            }
        }

        private bool CanExecuteSaveAs(object ignored) => CanExecuteSave(ignored);

        private void ExecuteSaveAs(object ignored)
        {
            if (Documents.ActiveDocument is MyListDocument document)
            {
                SaveAsDialogViewModel saveAsDialogViewModel = Resolver.Resolve<SaveAsDialogViewModel>();
                saveAsDialogViewModel.Initialize(document.Path);
                bool? result = m_modalDialogHost.ShowDialog(saveAsDialogViewModel);
                // Only an explicit false cancels; a true or null dialog result both go on to save.
                if (result == false) return;
                CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
                // Runs the save-as task under the progress tracker with its own cancellation
                // source; AfterSave and Reload follow once the Await call returns.
                m_progressTracker.Await(document.SaveAs(saveAsDialogViewModel.NewPath,saveAsDialogViewModel.NewActualPath, cancellationTokenSource.Token), cancellationTokenSource, "Save as");
                AfterSave(document);
                document.Reload();
            }
        }

        /// <summary>
        /// Enabled for an explicit MyListDocument argument, or for no argument when a document is
        /// active.
        /// </summary>
        private bool CanExecuteClose(object? parameter) => parameter is MyListDocument || (parameter == null && Documents.ActiveDocument != null);

        private void ExecuteClose(object? parameter)
        {
            // An explicit document argument takes precedence over the active document.
            if ((parameter as MyListDocument ?? (MyListDocument?)Documents.ActiveDocument) is not { } document)
            {
                return;
            }

            // Focus is moved off the current control before IsDocumentDirty is read below.
            FocusHelper.TriggerFocusChange(System.Windows.Application.Current.MainWindow);

            // Only dirty documents prompt; choosing Cancel leaves the document open and in the
            // collection.
            if (document.IsDocumentDirty && TryCloseDocument(document) == CancelResult.Cancel)
            {
                return;
            }

            // The using block disposes the document after it leaves the collection, even if Remove
            // throws.
            using (document)
            {
                Documents.Remove(document);
            }
        }

        private void ExecuteCloseAllDocuments(object? parameter)
        {
            FocusHelper.TriggerFocusChange(System.Windows.Application.Current.MainWindow);

            // A document argument means "close the others": it is left open.
            IDocument? exclude = parameter as IDocument;
            // Only visible documents are closed; hidden background documents held by other callers
            // are untouched.
            List<IFileDocument> allDocumentsToClose = VisibleDocuments.Where(d => d != exclude).Cast<IFileDocument>().ToList();

            List<IFileDocument> unsavedList = allDocumentsToClose.Where(d => d.IsDocumentDirty && d.ShowInDocumentList).ToList();
            // One unsaved document gets the single-document prompt, and several get one combined
            // dialog. For example, with three visible and two dirty, the dialog lists two and, if
            // confirmed, all three close. Cancelling either prompt closes nothing.
            if (unsavedList.Count == 1)
            {
                if (TryCloseDocument(unsavedList.First()) == CancelResult.Cancel)
                {
                    return;
                }
            }
            else if (unsavedList.Count > 1)
            {
                if (Resolver.Resolve<IClosingDocumentsDialogController>().ShowDialog(unsavedList.Select(d => new UnsavedFileDocument(d, m_storage, m_errorSink))) == false)
                {
                    return;
                }
            }

            foreach (IFileDocument document in allDocumentsToClose)
            {
                using (document)
                {
                    Documents.Remove(document);
                }
            }
        }

        /// <summary>
        /// Skips one entry when a document is excluded. With two visible documents and one
        /// excluded, one remains, so the command is enabled.
        /// </summary>
        private bool CanExecuteCloseAllDocuments(object? arg) => VisibleDocuments.Skip(arg is IDocument ? 1 : 0).Any();

        private IEnumerable<IDocument> VisibleDocuments => Documents.Where(d => d.ShowInDocumentList);

        private void ExecuteNew(object obj)
        {
            CreateNewListDialogViewModel createNewListDialogViewModel = Resolver.Resolve<CreateNewListDialogViewModel>();
            if (obj is MyListsFileItemViewModel item)
            {
                // Both overloads need a selected repository; a clicked file item is passed along
                // so the dialog can use it.
                createNewListDialogViewModel.Initialize(MyListsStorageViewModel.SelectedRepository!.Path, item, GetUniqueNameSuggestion());
            }
            else
            {
                createNewListDialogViewModel.Initialize(MyListsStorageViewModel.SelectedRepository!.Path, GetUniqueNameSuggestion());
            }

            bool? result = m_modalDialogHost.ShowDialog(createNewListDialogViewModel);
            // Only an explicit false cancels; a null result proceeds to create the list.
            if (result == false) return;

            MyListDocument document = m_documentFactory.Create<MyListDocument>();
            document.Name = createNewListDialogViewModel.Name;
            document.Initialize(createNewListDialogViewModel.ActualPath, createNewListDialogViewModel.VirtualPath, createNewListDialogViewModel.IsListOfRegions, createNewListDialogViewModel.KeyType, createNewListDialogViewModel.PickedParent, createNewListDialogViewModel.SelectedRegionKey);
            // The list is written before it joins the collection; a cancelled save disposes it, so
            // it is never shown.
            if (document.Save() == CancelResult.Cancel)
            {
                document.Dispose();
                return;
            }

            Documents.Add(document);
            Documents.ActiveDocument = document;
            // Auto-save starts only after the document is added, activated and saved once.
            document.StartAutoSave();
            AfterSave(document);
        }

        /// <summary>
        /// Refreshes the storage tree, then reloads every open document whose Parent equals the
        /// saved document's ActualPath.
        /// </summary>
        private void AfterSave(MyListDocument document)
        {
            MyListsStorageViewModel.RefreshTreeCommand.Execute(null);

            foreach (MyListDocument doc in Documents)
            {
                if (doc.Parent == document.ActualPath)
                {
                    doc.Reload();
                }
            }
        }

        /// <summary>
        /// Gets a default file name that can be assigned to a new file, which is not already in use.
        /// </summary>
        private string GetUniqueNameSuggestion()
        {
            // Gathers every file name in the whole repository tree, then tries list1, list2, and
            // so on. For example, with list1, list2 and list4 present, it returns list3.
            HashSet<string> fileNames = GetFilesRecursive(MyListsStorageViewModel.SelectedRepository!).ToHashSet(f => f.Name);
            const string listName = "list";

            int nameTry = 1;
            while (fileNames.Contains(listName + nameTry))
            {
                nameTry++;
            }
            return listName + nameTry;
        }

        /// <summary>
        /// Climbs to the topmost directory through Parent, expands through LocalChildren, and
        /// collects the MyListsFileItemViewModel entries from each directory's AllFiles.
        /// </summary>
        public static IEnumerable<MyListsFileItemViewModel> GetFilesRecursive(MyListsDirectoryViewModel directory)
        {
            return GetLastRecursive(directory, d => d.Parent).
            Yield().
            SelectRecursive(d => d.LocalChildren).
            SelectMany(d => d.AllFiles).OfType<MyListsFileItemViewModel>();
        }

        /// <summary>
        /// Follows the selector while it yields a non-null T and stops at the first null or non-T
        /// value. For example, dir → root → null returns root, and an item whose selector yields
        /// null returns the item itself.
        /// </summary>
        public static T GetLastRecursive<T>(T t, Func<T, object> selector)
        {
            T last = t;
            while (selector(last) is T parentAsT && parentAsT != null)
            {
                last = parentAsT;
            }
            return last;
        }

        public override CancelResult Closing(CloseMode mode)
        {
            // Iterates a snapshot array because the loop removes items from Documents.
            foreach (IDocument document in Documents.ToArray())
            {
                FocusHelper.TriggerFocusChange(System.Windows.Application.Current.MainWindow);
                // Documents still referenced through Share are only hidden, so their holders keep
                // a live document; the others are removed and disposed.
                if (document.ReferenceCount > 0)
                {
                    document.ShowInDocumentList = false;
                }
                else
                {
                    Documents.Remove(document);
                    document.Dispose();
                }
            }

            // Returns None for every CloseMode, so this activity never blocks closing.
            return CancelResult.None;
        }

        public void OpenAutoSave(XDocument[] documents)
        {
            string? activeDocumentId = null;
            // Orders by the Index attribute, and a missing Index sorts as 0. The metadata document
            // from Generate has no Index, so it also sorts as 0.
            foreach (XDocument document in documents.OrderBy(doc => (int?)doc.Root?.Attribute(DownloadedListProperties.DocumentXmlNamespace + "Index") ?? default))
            {
                try
                {
                    XElement element = document.ElementOrThrow(DownloadedListProperties.DocumentXmlNamespace + "document");
                    XElement? metaDataElement = element.Element(DownloadedListProperties.DocumentXmlNamespace + "metadata");
                    // A metadata element marks the record written by Generate; only its
                    // ActiveDocumentId is kept, and no document is created from it.
                    if (metaDataElement != null)
                    {
                        activeDocumentId = (string)metaDataElement.ElementOrThrow(DownloadedListProperties.DocumentXmlNamespace + "ActiveDocumentId");
                        continue;
                    }

                    MyListDocument newDoc = m_documentFactory.Create<MyListDocument>();
                    newDoc.LoadAutoSaveXml(element);
                    Documents.Add(newDoc);
                }
                catch (Exception ex)
                {
                    m_errorSink.ReportError(ex);
                }
            }

            // The restored id is applied only when nothing is already active; if no document has
            // that id, ActiveDocument becomes null.
            if (Documents.ActiveDocument == null)
            {
                Documents.ActiveDocument = Documents.FirstOrDefault(x => x.Id == activeDocumentId);
            }
        }

        public IEnumerable<IDirtyItem> GetUnsavedItems()
        {
            // Deferred LINQ query: dirtiness and visibility are checked when the caller enumerates
            // the result, not when this method is called.
            return Documents
            .Where(d => d.IsDocumentDirty && d is IFileDocument && d.ShowInDocumentList)
            .Select(d => new UnsavedFileDocument((IFileDocument)d, m_storage, m_errorSink));
        }

        public IAutoRecovery GetAutoRecovery() => m_autoRecovery;

        protected override void OnActiveDocumentChanged()
        {
            base.OnActiveDocumentChanged();
            // Passes this activity as both the auto-save user and the saver, so recovery can both
            // list unsaved items and call Generate.
            m_autoRecovery.DocumentChanged(this, this);
        }

        /// <summary>
        /// Holds only the metadata record. With no active document, the ActiveDocumentId element is
        /// written empty, because null content adds nothing.
        /// </summary>
        public XDocument Generate()
        {
            XElement metaElement = new XElement(DownloadedListProperties.DocumentXmlNamespace + "metadata");
            metaElement.Add(new XElement(DownloadedListProperties.DocumentXmlNamespace + "ActiveDocumentId", Documents.ActiveDocument?.Id));

            XElement documentElement = new XElement(DownloadedListProperties.DocumentXmlNamespace + "document");
            documentElement.Add(metaElement);
            return new XDocument(documentElement);
        }
    }
}
