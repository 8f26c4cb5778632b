/*
 * View model for a template document whose binder holds top-level pages, and each page holds
 * presentations. The constructor stores its collaborators, builds the drag and drop handlers,
 * selects the first channel (or hides the binder when there is none) and refreshes the command bar
 * whenever the selection changes. The commands add, delete and rename binder items; delete and
 * rename run inside undo transactions. The nested drag source puts a record holding only a channel
 * id on the drag. The drop target first picks an insert location in IsValid, which DoDrop then
 * reads to move a presentation, create one from analysis node data, or reorder pages, renumbering
 * Index afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using ZallaRen;
using ZallaRen.Analytics;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.Binder;
using ZallaRen.Common.Extensions;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.Binder;
using ZallaRen.WpfClient.Modules.Binder.ViewModels;
using ZallaRen.WpfClient.Modules.Binder.Views;
using ZallaRen.WpfClient.Modules.CommonDialogs;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using Belnetor.MainApp.Documents;
using Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace Belnetor.MainApp.Modules.MyTemplatesActivity.ViewModels
{
    public sealed partial class MyTemplateDocumentViewModel : ViewModel<IView<MyTemplateDocumentViewModel>>, IDocumentViewModel, IHeaderInfoProvider<DocumentHeaderInfo>
    {
        /// <summary>
        /// Receives the ShowBinder flag, supplies the header's name, path and state, and is set as
        /// DocumentBase on presentations created by a drop.
        /// </summary>
        private readonly MyTemplateDocument m_document;
        private readonly ICommandBarService m_commandBarService;

        public MyTemplateDocumentViewModel(IView<MyTemplateDocumentViewModel> view, MyTemplateDocument document,
        BinderViewModel binderViewModel, BinderViewProperties properties, BinderSelectionViewModel selection,
        MyTemplateActivity activity, AnalysisTreeOperations analysisTreeOperations, ICommandBarService commandBarService,
        IManuscriptViewModel output) : base(view)
        {
            m_document = document;
            BinderViewModel = binderViewModel;
            Properties = properties;
            Selection = selection;
            Activity = activity;
            AnalysisTreeOperations = analysisTreeOperations;
            m_commandBarService = commandBarService;

            // A direct cast, so an IManuscriptViewModel of any other concrete type throws
            // InvalidCastException here.
            Output = (ManuscriptViewModel)output;

            DragSource = new BinderDragSource(this);
            DropTarget = new BinderDropTarget(this);
            AnalyticsDragSource = new PresentationDragSource(m_document, true);
            AnalyticsDropTarget = new AnalyticsNodeDropTarget(Output);

            // With no channels this is null, so ShowBinder changes from true to false;
            // OnShowBinderChanged then clears the selection again, stores false on the document
            // and refreshes the command bar.
            Selection.SelectedItem = properties.Channels.FirstOrDefault();
            if (Selection.SelectedItem == null)
            {
                ShowBinder = false;
            }

            // Keeps HeaderInfo in step with the document's name, state and path.
            Document.PropertyChanged += HandleDocumentChanged;

            m_commandBarService.NotifyRefresh(true);

            
            // Weak-event subscription limited to SelectedItem changes, so the command bar is
            // refreshed each time the binder selection moves.
            PropertyChangedEventManager.AddHandler(Selection, (o, e) =>
            {
                m_commandBarService.NotifyRefresh(true);
            }, nameof(BinderSelectionViewModel.SelectedItem));
            // Assigned last, so the view gets a model whose selection, handlers and ShowBinder are
            // already set.
            view.Model = this;


        }

        public IDropSource DragSource { get; }
        public IDropTarget DropTarget { get; }

        public IDropSource AnalyticsDragSource { get; }
        public IDropTarget AnalyticsDropTarget { get; }

        /// <summary>
        /// HeaderInfo is rebuilt on every read, so raising its change notification is enough to
        /// refresh the header for Name, State or Path changes.
        /// </summary>
        private void HandleDocumentChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IDocument.Name) || e.PropertyName == nameof(IDocument.State))
            {
                OnPropertyChanged(nameof(HeaderInfo));
            }
            if (e.PropertyName == nameof(IFileDocument.Path))
            {
                OnPropertyChanged(nameof(HeaderInfo));
            }
        }

        [ObservableProperty]
        private bool showBinder = true;
        /// <summary>
        /// Called by the generated ShowBinder setter only when the value changes. Hiding the binder
        /// clears its selection, while showing it deselects the analysis; either way the flag is
        /// stored on the document.
        /// </summary>
        partial void OnShowBinderChanged(bool value)
        {
            if (value == false)
            {
                Selection.SelectedItem = null;
            }
            else
            {
                // Deselect report in main binder 
                if (SelectedAnalysis != null)
                {
                    SelectedAnalysis.IsSelected = false;
                }
            }

            m_document.ShowBinder = value;
            m_commandBarService.NotifyRefresh(true);
        }
        
        
        /// <summary>
        /// Its IsSelected is cleared when the binder is shown again.
        /// </summary>
        [ObservableProperty] private AnalysisViewModel selectedAnalysis;

        [RelayCommand]
        private void AddNewPage()
        {
            // Checks only top-level channel names. Example: with "Page 1" and "Page 2" taken, the
            // loop yields "Page 1" (suffix becomes 2), "Page 2" (suffix 3), then "Page 3", which
            // is free and returned.
            string GetUniqueName(string baseName)
            {
                var existingNames = Properties.Channels.Select(p => p.Name).ToHashSet();
                int suffix = 1;
                string uniqueName = $"{baseName}{suffix}";

                while (existingNames.Contains(uniqueName))
                {
                    uniqueName = $"{baseName}{suffix++}";
                }

                return uniqueName;
            }

            // Takes its defaults from DefaultsView.PageView and gets a fresh channel id. Index
            // equals the current count because the page is appended at the end, so no renumbering
            // is needed.
            var pageProps = new PageViewProperties(Properties, Properties.DefaultsView.PageView)
            {
                AnalysisChannelId = Manuscript.CreateChannelId(),
                Name = GetUniqueName("Page "),
                Index = Properties.Channels.Count
            };

            Properties.Channels.Add(pageProps);
        }

        [RelayCommand]
        private void DeletePresentation(BinderItemPropertiesBase item)
        {
            if (item == null)
                return;

            // The selection is cleared before the item leaves its collection.
            Selection.SelectedItem = null;

            // using var disposes the transaction when the method exits, after Commit.
            using var transaction = new ManuscriptViewModelUndoTransaction(BinderViewModel, "Delete");
            var parent = item.Parent;

            if (parent != null)
            {
                // This item has a parent, remove it from the parent's Channels
                parent.Channels.Remove(item);
                // Renumbers so Index matches position; removing the middle of three children
                // leaves indexes 0 and 1.
                parent.Channels.ForEachWithIndex((p, i) => p.Index = i);
            }
            else
            {
                // Root-level item, remove from Properties.Channels
                Properties.Channels.Remove(item);
                Properties.Channels.ForEachWithIndex((p, i) => p.Index = i);
            }

            transaction.Commit();
        }

        [RelayCommand]
        private void RenamePresentation(BinderItemPropertiesBase item)
        {
            if (item == null)
                return;

            using var transaction = new ManuscriptViewModelUndoTransaction(BinderViewModel, "Rename");

            // The validator returns error text for a blank or whitespace name and null to accept
            // the entry.
            var dialogController = Document.Resolver.Resolve<ICommonDialogController>();
            var oldName = item.Name;
            var newName = dialogController.ShowTextDialog("Rename", "Enter new name", "renamebinderitemdialog", oldName, (newName)=> {
                if (string.IsNullOrWhiteSpace(newName))
                {
                    return "Must not be empty";
                }
                return null;
            });

            // A null result leaves the name unchanged, but the transaction is still committed.
            if (newName != null)
            {
                item.Name = newName;
            }

            transaction.Commit();
        }


        public ManuscriptViewModel Output { get; }
        public IDocument Document => m_document;

        public BinderViewModel BinderViewModel { get; }
        public BinderViewProperties Properties { get; }
        public BinderSelectionViewModel Selection { get; }

        /// <summary>
        /// Resolves a new DocumentHeaderInfo on every read and fills it with the document's current
        /// name, path and state.
        /// </summary>
        public DocumentHeaderInfo HeaderInfo => Document.Resolver.Resolve<DocumentHeaderInfo>().Initialize(m_document.Name, m_document.Path, m_document.State);

        public MyTemplateActivity Activity { get; }
        public AnalysisTreeOperations AnalysisTreeOperations { get; }
        object IDocumentViewModel.View => View;

        /// <summary>
        /// Builds drag data from the current binder selection rather than from the dragged item
        /// passed in.
        /// </summary>
        private sealed class BinderDragSource : IDropSource
        {
            private MyTemplateDocumentViewModel viewModel;

            public BinderDragSource(MyTemplateDocumentViewModel viewModel)
            {
                this.viewModel = viewModel;
            }

            public IDataObject CreateDataObject(object draggedItem)
            {
                // The drag from the model tree is rigid, is only triggered
                // for binder items, and is a single item at a time.  These are
                // all enforced by the mouse driven selection and the fact
                // that it is disabled when no item is selected.

                BinderItemPropertiesBase selected = viewModel.Selection.SelectedItem;

                // Only the channel id travels in the data object, keyed by the record type; DoDrop
                // finds the item again by that id.
                if (selected is PresentationViewProperties presentationProperties)
                {
                    PresentationData data = new PresentationData(presentationProperties.AnalysisChannelId);
                    return new DataObject(typeof(PresentationData), data);
                }

                else if (selected is PageViewProperties pageProperties)
                {
                    PageData data = new PageData(pageProperties.AnalysisChannelId);
                    return new DataObject(typeof(PageData), data);
                }
                // No drag data is produced when nothing is selected or the selection is neither a
                // page nor a presentation.
                return null;
            }
        }

        private sealed class BinderDropTarget : IDropTarget
        {
            private MyTemplateDocumentViewModel viewModel;

            public BinderDropTarget(MyTemplateDocumentViewModel viewModel)
            {
                this.viewModel = viewModel;
            }

            /// <summary>
            /// Besides answering, sets InsertLocation and AdornerMargin on dropData, which DoDrop
            /// relies on.
            /// </summary>
            public bool IsValid(IDataObject data, DropTargetData dropData)
            {
                // Presentations and analysis nodes need an actual page or presentation as the
                // target.
                if (data.GetDataPresent(typeof(PresentationData)) || data.GetDataPresent(typeof(AnalysisNodeData[])))
                {
                    if (dropData.TargetItem == null)
                    {
                        return false;
                    }
                    if (dropData.IsPastLastItem)
                    {
                        return false;
                    }

                    // Dropping onto a page directly, both before and after.

                    if (dropData.TargetItem is PageViewProperties targetPage)
                    {
                        // A collapsed page gets Add, which DoDrop turns into appending at its end.
                        // An expanded page gets After with an indented adorner, which DoDrop turns
                        // into inserting as the page's first child.
                        if (!targetPage.IsExpanded)
                        {
                            // Add to end of parent page
                            dropData.InsertLocation = DropInsertLocation.Add;
                        }
                        else
                        {
                            // Add as first child in expanded page
                            dropData.InsertLocation = DropInsertLocation.After;
                            dropData.AdornerMargin = new Thickness(19.0, 0.0, 0.0, 0.0);
                        }
                        return true;
                    }

                    // Dropping next to a presentation.

                    if (dropData.TargetItem is PresentationViewProperties)
                    {
                        // The upper half of the row inserts before the presentation and the lower
                        // half after it, e.g. DropPosition 0.3 gives Before.
                        dropData.InsertLocation = dropData.DropPosition < 0.5 ? DropInsertLocation.Before : DropInsertLocation.After;
                        dropData.AdornerMargin = new Thickness(19.0, 0.0, 0.0, 0.0);
                        return true;
                    }

                    return false;
                }
                else if (data.GetDataPresent(typeof(PageData)))
                {
                    // A null target is accepted without setting InsertLocation; DoDrop then clamps
                    // the target index to 0.
                    if (dropData.TargetItem == null)
                    {
                        // Add to end of top level page values.
                        return true;
                    }
                    if (dropData.IsPastLastItem)
                    {
                        // Add to end of parent page
                        dropData.InsertLocation = DropInsertLocation.After;
                        return true;
                    }

                    // Dropping onto a page directly.

                    if (dropData.TargetItem is PageViewProperties targetPage)
                    {
                        // The lower half of an expanded page is rejected because that spot lies
                        // among its children. Any other drop on a page inserts before it.
                        if (targetPage.IsExpanded && dropData.DropPosition > 0.5)
                        {
                            return false;
                        }

                        dropData.InsertLocation = DropInsertLocation.Before;
                        return true;
                    }

                    return false;
                }
                return false;
            }

            public void DoDrop(IDataObject data, DropTargetData dropData)
            {
                // One undo transaction covers removal and insertion; early returns exit without
                // Commit.
                using (ManuscriptViewModelUndoTransaction transaction =
                    new ManuscriptViewModelUndoTransaction(viewModel.BinderViewModel, "Drop"))
                {
                    // The target can be null only for page drops; IsValid rejects presentation and
                    // node drops without a target.
                    BinderItemPropertiesBase target = (BinderItemPropertiesBase)dropData.TargetItem;

                    // check if the type keeps the data
                    if (data.GetData<PresentationData>() != null
                        ||
                        data.GetData<AnalysisNodeData[]>() != null
                        )
                    {
                        BinderItemPropertiesBase item = null;
                        // dragged from document

                        // Remove item from current parent collection.

                        PresentationData presentationData = data.GetData<PresentationData>();
                        if (presentationData != null)
                        {
                            // Searches the children of top-level pages only and removes the first
                            // presentation with the dragged channel id, renumbering that page
                            // before the insert below.
                            foreach (var pageData in viewModel.Properties.Channels.OfType<PageViewProperties>())
                            {
                                BinderItemPropertiesBase sourceItem = pageData.Channels.FirstOrDefault(c => c.AnalysisChannelId == presentationData.Id);
                                if (sourceItem != null)
                                {
                                    item = sourceItem;
                                    pageData.Channels.Remove(sourceItem);
                                    pageData.Channels.ForEachWithIndex((p, i) => p.Index = i);
                                    break;
                                }
                            }
                            // No matching presentation was found, so nothing is inserted.
                            if (item == null)
                            {
                                return;
                            }
                        }
                        else
                        {
                            // Only the first dragged analysis node is used; the others are
                            // ignored.
                            AnalysisNodeData[] receiver = data.GetData<AnalysisNodeData[]>();
                            if (receiver == null || receiver.Length < 1)
                            {
                                return;
                            }
                            var nodeData = receiver[0];
                            if (nodeData != null)
                            {
                                // The new presentation gets a fresh channel id and takes its
                                // document id, name and analysis id from the node.
                                PresentationViewProperties newPresentation = new PresentationViewProperties(viewModel.Properties)
                                {
                                    AnalysisChannelId = Manuscript.CreateChannelId(),
                                    DocumentInstanceId = nodeData.DocumentId,
                                    Name = nodeData.Name,
                                    PresentationId = nodeData.AnalysisId,
                                    DocumentBase = viewModel.m_document
                                };
                                item = newPresentation;
                            }
                            else { return; }
                        }

                        // Insert item into new parent collection.

                        PageViewProperties parent = (PageViewProperties)(target.Parent ?? target);

                        // parent is the target when the target is a page, otherwise the target's
                        // parent, and the cast assumes that parent is a page.
                        if (target is PageViewProperties)
                        {
                            if (dropData.InsertLocation == DropInsertLocation.Add)
                            {
                                // Index is set to the count before the add, so it equals the new
                                // last position without renumbering.
                                item.Index = parent.Channels.Count;
                                parent.Channels.Add(item);
                            }
                            else
                            {
                                // The After case for an expanded page, placing the item as its
                                // first child.
                                parent.Channels.Insert(0, item);
                                parent.Channels.ForEachWithIndex((p, i) => p.Index = i);
                            }
                        }
                        else if (target is PresentationViewProperties targetPresentation)
                        {
                            if (dropData.InsertLocation == DropInsertLocation.Before)
                            {
                                // targetPresentation.Index was renumbered after the removal above.
                                // Example: page [A, B, C], drop A after C: removal leaves B=0,
                                // C=1, and inserting at 2 gives B, C, A.
                                parent.Channels.Insert(targetPresentation.Index, item);
                            }
                            else
                            {
                                parent.Channels.Insert(targetPresentation.Index + 1, item);
                            }
                            parent.Channels.ForEachWithIndex((p, i) => p.Index = i);
                        }
                    }
                    else
                    {
                        // dragged an existing binder item
                        PageData pageData = data.GetData<PageData>();
                        if (pageData != null)
                        {
                            // First throws if no top-level channel has the dragged page's id.
                            BinderItemPropertiesBase sourcePage = viewModel.Properties.Channels.First(c => c.AnalysisChannelId == pageData.Id);
                            // IndexOf returns -1 for a null or absent target, which is clamped to
                            // 0.
                            int targetIndex = Math.Max(0, viewModel.Properties.Channels.IndexOf(target));
                            // Move shifts later items down once the source is taken out. Example:
                            // [P0, P1, P2, P3], drop P0 before P3: targetIndex 3 becomes 2, and
                            // Move(0, 2) gives P1, P2, P0, P3.
                            if (dropData.InsertLocation == DropInsertLocation.Before && sourcePage.Index < targetIndex) targetIndex--;
                            viewModel.Properties.Channels.Move(sourcePage.Index, targetIndex);
                            // Update the index of the items
                            viewModel.Properties.Channels.ForEachWithIndex((p, i) => p.Index = i);
                        }
                    }
                    // Only reached when the drop changed the binder; the early returns above skip
                    // it.
                    transaction.Commit();
                }
            }
        }
        /// <summary>
        /// Drag payloads carry only a channel id; the private record types are also the keys that
        /// IsValid and DoDrop check for.
        /// </summary>
        private sealed record PresentationData(string Id);

        private sealed record PageData(string Id);
    }
}
