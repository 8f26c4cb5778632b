/*
 * Hosts the macro editing activity: it creates, opens, saves and closes macro documents and takes
 * part in auto-save and auto-recovery. The constructor wires the standard
 * New/Open/Save/SaveAs/Close/CloseAll commands to private handlers that act on the shared
 * Documents collection and its ActiveDocument. Auto-save is split between Generate, which writes
 * only the active document id as metadata, and OpenAutoSave, which rebuilds documents from saved
 * XML and then restores the active document from that metadata. Closing and the close commands
 * route dirty documents through TryCloseDocument, so a cancel stops the loop and leaves the
 * remaining documents open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Xml.Linq;
using ZallaRen;
using ZallaRen.Browse.Actions;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.FileStorage;
using ZallaRen.UsageStatistics;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.AutoRecovery;
using ZallaRen.WpfClient.Modules.ClosingDocumentsDialog;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using Belnetor.MainApp.Modules.MacroActivity.MacroFileStorage;
using Belnetor.MainApp.Modules.MacroActivity.ViewModels;

namespace Belnetor.MainApp.Modules.MacroActivity
{
    public sealed class Activity : DocumentActivityBase, IAutoSaveUser, IAutoSaver
    {
        private readonly IDocumentFactory m_documentFactory;
        private readonly IErrorSink m_errorSink;
        private readonly IStorageRepository m_storage;
        private readonly IAutoRecovery m_autoRecovery;
        private readonly IUsageCounter m_usageCounter;
        /// <summary>
        /// Holds the active document id read from auto-save metadata, kept until OpenAutoSave uses
        /// it to pick the active document once every document is loaded.
        /// </summary>
        private string m_activeDocumentId;

        public Activity(IResolver resolver, IActionSource actionSource, IDocumentFactory documentFactory,
            IDocumentCollection documentCollection, ICommandBarService commandBarService,
            IErrorSink errorSink, IStorageRepository storage, IAutoRecovery autoRecovery, IUsageCounter usageCounter)
            : base(resolver, "MacroActivity", actionSource, documentCollection, commandBarService)
        {
            m_documentFactory = documentFactory;
            m_errorSink = errorSink;
            m_storage = storage;
            m_autoRecovery = autoRecovery;
            m_usageCounter = usageCounter;

            // Save and SaveAs are enabled only while the active document is a MacroDocument, and
            // Close only while there is something to close.
            AddHandler(ApplicationCommands.New, ExecuteNew);
            AddHandler(ApplicationCommands.Open, ExecuteOpen);
            AddHandler(ApplicationCommands.Save, ExecuteSave, CanExecuteSave);
            AddHandler(ApplicationCommands.SaveAs, ExecuteSaveAs, CanExecuteSaveAs);
            AddHandler(CommonCommands.CloseDocument, ExecuteClose, CanExecuteClose);
            AddHandler(CommonCommands.CloseAllDocuments, ExecuteCloseAllDocuments, CanExecuteCloseAllDocuments);
        }

        public override object CreateMenu()
        {
            return Resolver.Resolve<MainMenuViewModel>().View;
        }

        public override object CreateToolBar()
        {
            return Resolver.Resolve<ToolBarViewModel>().View;
        }

        protected override void OnActiveDocumentChanged()
        {
            base.OnActiveDocumentChanged();
            m_autoRecovery.DocumentChanged(this, this);
        }

        public void OpenAutoSave(XDocument[] documents)
        {
            TaskUtilities.VerifyAccess();
            
            // Documents are restored in the order of their root Index attribute; a missing
            // attribute or root gives 0, so indexes 2, none, 1 load as none, 1, 2.
            foreach (var document in documents.OrderBy(doc => ((int?)doc.Root?.Attribute(AutoSaveXmlInfo.XmlNamespace + "Index")).GetValueOrDefault()))
            {
                var documentElement = document.ElementOrThrow(AutoSaveXmlInfo.XmlNamespace + "Document");
                
                var macroElement = documentElement.Element(AutoSaveXmlInfo.XmlNamespace + "MacroDocument");
                // A Document element holds either a macro document or the activity metadata;
                // anything else aborts the restore with an exception.
                if (macroElement != null)
                {
                    Documents.Add(LoadDocument(macroElement));
                }
                else
                {
                    var documentMetaData = documentElement.Element(AutoSaveXmlInfo.XmlNamespace + "MetaData");
                    if (documentMetaData != null)
                    {
                        ReadMetaData(documentMetaData);
                    }
                    else
                    {
                        throw new InvalidOperationException("Invalid Xml tag when loading auto save document.");
                    }
                }
            }
            
            if (Documents.Count != 0)
            {
                m_usageCounter.Increment("MainApp.MacroActivity.AutoOpen");
            }

            // An active document that is already set is kept; otherwise the id from metadata is
            // matched, and no match leaves ActiveDocument null.
            if (Documents.ActiveDocument == null)
            {
                Documents.ActiveDocument = Documents.FirstOrDefault(d => d.Id == m_activeDocumentId);
            }
            
            // Starts loading the saved XML without waiting, so the document is added to the
            // collection before its load finishes and load errors go to the error sink.
            IFileDocument LoadDocument(XElement document)
            {
                var macroDocument = m_documentFactory.Create<MacroDocument>();
                AsyncHelper(macroDocument.LoadAutoSaveXml(document));
                return macroDocument;
            }

            void ReadMetaData(XElement data)
            {
                m_activeDocumentId = (string)data.ElementOrThrow(AutoSaveXmlInfo.XmlNamespace + "ActiveDocumentId");
            }
        }

        public IEnumerable<IDirtyItem> GetUnsavedItems()
        {
            return Documents
                .Where(d => d.IsDocumentDirty)
                .Select(d => new UnsavedFileDocument((IFileDocument) d, m_storage, m_errorSink));
        }

        public bool HasOpenItems => Documents.Any();

        public IAutoRecovery GetAutoRecovery()
        {
            return m_autoRecovery;
        }

        public string ItemDescription => "macro";

        public override CancelResult Closing(CloseMode mode)
        {
            // A document that still has references is only hidden from the document list; it is
            // removed and disposed only when nothing references it.
            void ForceCloseDocument(IDocument document)
            {
                if (document.ReferenceCount > 0)
                {
                    document.ShowInDocumentList = false;
                    return;
                }

                Documents.Remove(document);
                document.Dispose();
            }
            
            // Iterates a snapshot because ForceCloseDocument removes items from Documents while
            // looping.
            foreach (var document in Documents.ToArray())
            {
                if (document is IFileDocument fileDocument)
                {
                    FocusHelper.TriggerFocusChange(Application.Current.MainWindow);
                    // BeforeSave runs on every file document in any close mode, ahead of the dirty
                    // check.
                    fileDocument.BeforeSave();

                    if (mode == CloseMode.Normal && fileDocument.IsDocumentDirty)
                    {
                        // Any result other than None stops closing at once: documents handled
                        // earlier are already closed and later ones stay open.
                        CancelResult result = TryCloseDocument(fileDocument);
                        if (result != CancelResult.None)
                            return result;
                    }
                }

                ForceCloseDocument(document);
            }
            
            return CancelResult.None;
        }

        public XDocument Generate()
        {
            var metaData = new XElement(AutoSaveXmlInfo.XmlNamespace + "MetaData");
            // A null active document writes an empty ActiveDocumentId element; OpenAutoSave reads
            // it back through its metadata branch.
            metaData.Add(new XElement(AutoSaveXmlInfo.XmlNamespace + "ActiveDocumentId", Documents.ActiveDocument?.Id));

            var document = new XElement(AutoSaveXmlInfo.XmlNamespace + "Document");
            document.Add(metaData);
            return new XDocument(document);
        }

        private void ExecuteNew(object obj)
        {
            var document = m_documentFactory.Create<MacroDocument>();
            Documents.Add(document);
            Documents.ActiveDocument = document;
        }

        /// <summary>
        /// The method is async void, so exceptions are caught here and reported instead of escaping
        /// to the caller.
        /// </summary>
        private async void ExecuteOpen(object obj)
        {
            TaskUtilities.VerifyAccess();

            try
            {
                var controller = Resolver.Resolve<IMacroFileStoreController>();
                Mri fileToOpen = controller.ShowOpenDialog()?.FirstOrDefault();
                if (fileToOpen == null)
                    return;

                // Opening a file that is already loaded only activates the existing document
                // instead of loading a second copy.
                MacroDocument document = Documents.OfType<MacroDocument>().FirstOrDefault(d => d.IsLoadedFromPath(fileToOpen));
                if (document != null)
                {
                    Documents.ActiveDocument = document;
                    return;
                }
                
                document = m_documentFactory.Create<MacroDocument>();
                // ConfigureAwait(true) resumes on the captured context, so Documents is changed
                // after the await on the same thread that started the open.
                await document.Open(fileToOpen, CancellationToken.None).ConfigureAwait(true);
                Documents.Add(document);
                Documents.ActiveDocument = Documents.Last();
            }
            catch (Exception e)
            {
                m_errorSink.ReportError(e, "ExecuteOpen failed");
            }
        }

        private bool CanExecuteSave(object obj)
        {
            return Documents.ActiveDocument is MacroDocument;
        }

        private void ExecuteSave(object obj)
        {
            if (!(Documents.ActiveDocument is MacroDocument document))
                return;

            document.Save();
        }

        private bool CanExecuteSaveAs(object obj)
        {
            return CanExecuteSave(obj);
        }

        private void ExecuteSaveAs(object obj)
        {
            if (!(Documents.ActiveDocument is MacroDocument document))
                return;

            document.SaveAs();
        }

        private bool CanExecuteClose(object obj)
        {
            // && binds tighter than ||, so this is true when the argument is a contained file
            // document or when any document is active.
            return obj is IFileDocument document && Documents.Contains(document) || Documents.ActiveDocument != null;
        }

        private void ExecuteClose(object obj)
        {
            // The argument takes precedence over the active document, and only a MacroDocument is
            // closed; any other target is ignored.
            if (!((obj ?? Documents.ActiveDocument) is MacroDocument document))
                return;

            if (document.IsDocumentDirty && TryCloseDocument(document) == CancelResult.Cancel)
                return;

            Documents.Remove(document);
            document.Dispose();
        }

        private bool CanExecuteCloseAllDocuments(object obj)
        {
            return Documents.Any();
        }

        private void ExecuteCloseAllDocuments(object obj)
        {
            // Walks backwards so RemoveAt does not shift the indexes still to visit; with three
            // documents a cancel at index 1 leaves indexes 0 and 1 open.
            for (int i = Documents.Count - 1; i >= 0; i--)
            {
                if (TryCloseDocument(Documents[i] as IFileDocument) == CancelResult.Cancel)
                    break;

                var document = Documents[i];
                Documents.RemoveAt(i);
                document.Dispose();
            }
        }

        /// <summary>
        /// Awaits a fire-and-forget task and routes any exception to the error sink with an
        /// open-failure message.
        /// </summary>
        private async void AsyncHelper(Task task)
        {
            try
            {
                await task.ConfigureAwait(false);
            }
            catch (Exception e)
            {
                m_errorSink.ReportError(e, "Failed to open document.");
            }
        }
    }
}
