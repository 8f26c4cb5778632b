/*
 * Keeps Prism's document region in step with the document collection. Run must be called once: it
 * adds the collection view to DocumentsRegion, connects existing documents and subscribes to the
 * collection, its properties and the region's active views. The active document is synchronised in
 * both directions, from an activated view to ActiveDocument and from ActiveDocument to view
 * activation. m_ignoreActiveDocumentChanged stops the two handlers from re-triggering each other.
 * Connect names unnamed documents and shows or hides their views according to ShowInDocumentList,
 * while m_cache lets a Reset disconnect documents that are already gone from the collection.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using ZallaRen;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Infrastructure;
using Prism.Events;
using Prism.Regions;

namespace Belnetor.MainApp.Documents;

public sealed class DocumentController : IDocumentController
{
    private const string DocumentsRegionName = "DocumentsRegion";
    private const string DocumentRegionName = "DocumentRegion";

    private readonly IResolver m_resolver;
    private readonly IDocumentCollection m_documents;
    private readonly IEventAggregator m_eventAggregator;
    private readonly string m_documentBaseName;

    /// <summary>
    /// Snapshot of the collection after the last change. A Reset event carries no old items, so
    /// this snapshot is the only record of which documents to disconnect.
    /// </summary>
    private readonly System.Collections.Generic.List<IDocument> m_cache = [];
    private readonly IRegionManager m_regionManager;

    /// <summary>
    /// Set while either synchronisation handler is writing, so the opposite handler ignores the
    /// resulting event.
    /// </summary>
    private bool m_ignoreActiveDocumentChanged;

    /// <summary>
    /// Id of the active document captured just before ActiveDocument changes. Hide re-activates it
    /// and clears it only when its view still exists.
    /// </summary>
    private string m_previousDocumentId;

    public DocumentController(IResolver resolver, IRegionManager regionManager, IDocumentCollection documents,
        IEventAggregator eventAggregator, string documentBaseName)
    {
        this.m_resolver = resolver;
        this.m_regionManager = regionManager;
        this.m_documents = documents;
        this.m_eventAggregator = eventAggregator;
        this.m_documentBaseName = documentBaseName;
    }

    public void Run()
    {
        var documentCollectionViewModel = this.m_resolver.Resolve<DocumentCollectionViewModel>();
        this.m_regionManager.Regions[DocumentsRegionName].Add(documentCollectionViewModel.View);
        // ReSharper disable once PossibleNullReferenceException
        ((INotifyCollectionChanged)this.m_regionManager.Regions[DocumentRegionName].ActiveViews).CollectionChanged += this.ActiveViewsChanged;

        foreach (var document in this.m_documents)
        {
            this.Connect(document);
        }

        // The cache is seeded before subscribing, so the first Reset can disconnect the documents
        // that were already present.
        this.m_cache.AddRange(this.m_documents);
        this.m_documents.CollectionChanged += this.DocumentCollectionChanged;

        this.m_documents.PropertyChanging += this.DocumentCollectionPropertyChanging;
        this.m_documents.PropertyChanged += this.DocumentCollectionPropertyChanged;
    }

    private void ActiveViewsChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        if (this.m_ignoreActiveDocumentChanged)
        {
            return;
        }

        // Prevents DocumentCollectionPropertyChanged from re-activating a view in response to the
        // ActiveDocument assignment below.
        this.m_ignoreActiveDocumentChanged = true;
        try
        {
            var region = this.m_regionManager.Regions[DocumentRegionName];
            var currentView = region.ActiveViews.FirstOrDefault();
            IDocument newDoc = null;
            if (currentView != null)
            {
                // Views are matched by document Id. When there is no active view, or no document
                // owns it, ActiveDocument becomes null.
                newDoc = this.m_documents.FirstOrDefault(d => currentView == region.GetView(d.Id));
            }

            this.m_documents.ActiveDocument = newDoc;
            this.m_eventAggregator.GetEvent<RefreshActionsEvent>().Publish();
        }
        finally
        {
            this.m_ignoreActiveDocumentChanged = false;
        }
    }

    public void Activate(IDocument document)
    {
        var documentRegion = this.m_regionManager.Regions[DocumentRegionName];
        // A document without a registered view, such as one hidden from the list, is ignored.
        var view = documentRegion.GetView(document.Id);
        if (view != null)
        {
            documentRegion.Activate(view);
        }
    }

    #region Document Collection Changed

    private void DocumentCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        switch (e.Action)
        {
            case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                foreach (var document in e.NewItemsOrEmpty<IDocument>())
                {
                    this.Connect(document);
                }

                break;
            case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                foreach (var document in e.OldItemsOrEmpty<IDocument>())
                {
                    this.Disconnect(document);
                }

                break;
            case System.Collections.Specialized.NotifyCollectionChangedAction.Replace:
                foreach (var document in e.OldItemsOrEmpty<IDocument>())
                {
                    this.Disconnect(document);
                }

                foreach (var document in e.NewItemsOrEmpty<IDocument>())
                {
                    this.Connect(document);
                }

                break;
            case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
                // At Reset the collection has already changed, so the old documents come from the
                // cache.
                foreach (var document in this.m_cache)
                {
                    this.Disconnect(document);
                }

                foreach (var document in this.m_documents)
                {
                    this.Connect(document);
                }

                break;
        }

        // Refreshed after every action, including Move, which connects and disconnects nothing.
        this.m_cache.Clear();
        this.m_cache.AddRange(this.m_documents);
    }

    private void DocumentCollectionPropertyChanging(object sender, PropertyChangingEventArgs e)
    {
        // A null active document or a null Id leaves the previously captured value in place.
        if (e.PropertyName == nameof(IDocumentCollection.ActiveDocument) && this.m_documents.ActiveDocument?.Id is { } id)
        {
            this.m_previousDocumentId = id;
        }
    }

    private void DocumentCollectionPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(IDocumentCollection.ActiveDocument) && !this.m_ignoreActiveDocumentChanged)
        {
            if (this.m_documents.ActiveDocument?.Id is { } id)
            {
                var documentRegion = this.m_regionManager.Regions[DocumentRegionName];
                var view = documentRegion.GetView(id);
                // A document whose view is not in the region cannot be activated, so nothing
                // happens.
                if (view == null)
                {
                    return;
                }
                // Stops ActiveViewsChanged from writing ActiveDocument back while the view is
                // being activated.
                this.m_ignoreActiveDocumentChanged = true;
                try
                {
                    documentRegion.Activate(view);
                    this.m_eventAggregator.GetEvent<RefreshActionsEvent>().Publish();
                }
                finally
                {
                    this.m_ignoreActiveDocumentChanged = false;
                }
            }
        }
    }
    #endregion

    #region Document Changed

    private void HandleDocumentPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName != nameof(IDocument.ShowInDocumentList))
        {
            return;
        }

        var document = (IDocument)sender;
        if (document.ShowInDocumentList)
        {
            this.Show(document);
        }
        else
        {
            this.Hide(document);
        }
    }

    #endregion

    private void Connect(IDocument document)
    {
        // Picks the lowest free number, compared case-insensitively. With base "Doc" and "Doc1"
        // taken, the post-increment re-tests "Doc1" once and then settles on "Doc2" if it is free.
        // The document's own empty name never matches.
        if (string.IsNullOrEmpty(document.Name))
        {
            var id = 1;
            var documentName = GetName(id);
            while (this.m_documents.Any(doc => string.Equals(doc.Name, documentName, StringComparison.OrdinalIgnoreCase)))
            {
                documentName = GetName(id++);
            }
            document.Name = documentName;
        }

        string GetName(int j) => this.m_documentBaseName + j.ToString();

        // Subscribed even when the document is hidden, so setting ShowInDocumentList later shows
        // its view.
        document.PropertyChanged += this.HandleDocumentPropertyChanged;

        if (document.ShowInDocumentList)
        {
            this.Show(document);
        }
    }

    public void Disconnect(IDocument document)
    {
        document.PropertyChanged -= this.HandleDocumentPropertyChanged;

        // Only shown documents have a view to remove.
        if (document.ShowInDocumentList)
        {
            this.Hide(document);
        }
    }

    private void Show(IDocument document)
    {
        var documentRegion = this.m_regionManager.Regions[DocumentRegionName];
        // The view model comes from the document's own resolver, keyed by DocumentType.
        // Registering the view under document.Id is what lets GetView find it later.
        // createRegionManagerScope gives the view its own scoped region manager.
        var vm = document.Resolver.Resolve<IDocumentViewModel>(document.DocumentType);
        documentRegion.Add(vm.View, document.Id, createRegionManagerScope: true);
    }

    private void Hide(IDocument document)
    {
        var documentRegion = this.m_regionManager.Regions[DocumentRegionName];
        var oldView = documentRegion.GetView(document.Id);
        // Before removing the view, the previously active document's view is activated so that
        // focus returns to it.
        if (this.m_previousDocumentId is not null)
        {
            var newView = documentRegion.GetView(this.m_previousDocumentId);
            if (newView is not null)
            {
                documentRegion.Activate(newView);
                this.m_previousDocumentId = null;
            }
        }
        if (oldView != null)
        {
            documentRegion.Remove(oldView);
        }
    }
}
