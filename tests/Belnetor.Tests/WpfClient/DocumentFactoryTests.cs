/*
 * Checks documents made through a DocumentFactoryContainer. A factory built over an activity
 * container creates each document in a container of its own, registers the document and its parts
 * there, and is looked up by document type or by a name. The last test checks how a
 * DocumentCollection moves or clears ActiveDocument when documents are removed.
 */
using System;
using System.ComponentModel;
using Unity;
using Xunit;
using ZallaRen;
using ZallaRen.WpfClient.Documents;

namespace Belnetor.Tests.WpfClient;

/// <summary>
/// Documents as the activity modules make them: a factory per document type in the program's one
/// factory container, each document in a child container of its own.
/// </summary>
public class DocumentFactoryTests
{
    /// <summary>
    /// Empty type registered as a singleton per document container, used to tell whether two
    /// documents share one registration.
    /// </summary>
    private sealed class Part
    {
    }

    /// <summary>
    /// Gets its container and Part by constructor injection. Dispose disposes that container, so
    /// the document owns it.
    /// </summary>
    private sealed class TestDocument(IUnityContainer container, Part part) : IDocument
    {
        public IUnityContainer Container { get; } = container;
        public Part Part { get; } = part;
        public string Id { get; } = Guid.NewGuid().ToString();
        public string? Name { get; set; }
        public string DocumentType => "Test";
        public IResolver Resolver => throw new NotSupportedException();
        public DocumentState State => DocumentState.Ready;
        public bool IsDocumentDirty => false;
        public bool ShowInDocumentList { get; set; }
        public bool IsHighlighted { get; set; }
        public bool IsPreview { get; set; }
        public bool IsLocked => false;
        public event PropertyChangedEventHandler? PropertyChanged { add { } remove { } }
        public void StartAutoSave() { }
        public int ReferenceCount => 0;
        public IDocumentReference Share() => throw new NotSupportedException();
        public void Dispose() => Container.Dispose();
    }

    /// <summary>
    /// Adds a Part singleton to each document container. Calling the base first keeps whatever
    /// DocumentFactoryBase registers there.
    /// </summary>
    private sealed class TestDocumentFactory(IUnityContainer container) : DocumentFactoryBase<TestDocument>(container)
    {
        protected override void DoRegistration(IUnityContainer documentContainer)
        {
            base.DoRegistration(documentContainer);
            documentContainer.RegisterSingleton<Part>();
        }
    }

    [Fact]
    public void EachDocumentHasItsOwnContainerInWhichItIsTheDocument()
    {
        // The activity container given to the factory must stay free of per-document
        // registrations, which the last assertion checks.
        var activity = new UnityContainer();
        var factories = new DocumentFactoryContainer();
        factories.Register(new TestDocumentFactory(activity));

        // Create with no name uses the factory registered for the document type.
        var first = factories.Create<TestDocument>();
        var second = factories.Create<TestDocument>();

        Assert.NotSame(first.Container, second.Container);
        // Resolving IDocument in a document's own container returns that same document.
        Assert.Same(first, first.Container.Resolve<IDocument>());
        Assert.Same(first.Part, first.Container.Resolve<Part>());
        // Each container holds its own singleton, so the two documents get different Parts.
        Assert.NotSame(first.Part, second.Part);
        Assert.False(activity.IsRegistered<Part>());
    }

    [Fact]
    public void ADocumentTypeOrNameWithoutFactoryIsAnError()
    {
        var factories = new DocumentFactoryContainer();
        // Registered under a name only, so only Create with that name finds the factory.
        factories.Register("calculated", new TestDocumentFactory(new UnityContainer()));

        Assert.NotNull(factories.Create<TestDocument>("calculated"));
        // An unnamed Create finds no factory for the type and throws InvalidOperationException.
        Assert.Throws<InvalidOperationException>(() => factories.Create<TestDocument>());
    }

    [Fact]
    public void ADocumentThatLeavesTheCollectionStopsBeingActive()
    {
        var factories = new DocumentFactoryContainer();
        factories.Register(new TestDocumentFactory(new UnityContainer()));
        IDocumentCollection documents = new DocumentCollection { factories.Create<TestDocument>(), factories.Create<TestDocument>() };
        var changes = 0;
        // Counts only the change notifications for ActiveDocument.
        documents.PropertyChanged += (_, e) => changes += e.PropertyName == nameof(IDocumentCollection.ActiveDocument) ? 1 : 0;

        // Setting the active document is change one. Removing index 0 then shifts the active
        // document to index 0 without changing it.
        documents.ActiveDocument = documents[1];
        documents.RemoveAt(0);
        Assert.Same(documents[0], documents.ActiveDocument);

        // Removing the active document, the last one left, sets ActiveDocument to null. That is
        // change two, hence the count of 2.
        documents.RemoveAt(0);
        Assert.Null(documents.ActiveDocument);
        Assert.Equal(2, changes);
    }
}
