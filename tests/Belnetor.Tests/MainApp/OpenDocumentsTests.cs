/*
 * Checks that OpenDocumentsViewModel mirrors a DocumentCollection. It builds one item per
 * document, and activating an item makes that document the collection's active one. Later adds to
 * and removes from the collection update the items and drop a removed item from the selection. The
 * nested View and Document classes supply just enough of IView and IDocument for the model to be
 * built without a window or a working document.
 */
using System;
using System.ComponentModel;
using ZallaRen;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Modules.OpenDocuments.ViewModels;
using Xunit;

namespace Belnetor.Tests.MainApp
{
    // The analytics activity's open documents list: its entries are the parameter of "close all
    // but selected" and "locate in tree", so they follow the document collection.
    public sealed class OpenDocumentsTests
    {
        private sealed class View : IView<OpenDocumentsViewModel>
        {
            public OpenDocumentsViewModel Model { get; set; } = null!;
        }

        /// <summary>
        /// Every instance gets a distinct GUID as its Id. Members the list does not use either
        /// return fixed values or throw NotSupportedException.
        /// </summary>
        private sealed class Document : IDocument
        {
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
            /// <summary>
            /// The event has empty accessors, so subscribing works but nothing is ever raised.
            /// </summary>
            public event PropertyChangedEventHandler? PropertyChanged { add { } remove { } }
            public void StartAutoSave() { }
            public int ReferenceCount => 0;
            public IDocumentReference Share() => throw new NotSupportedException();
            public void Dispose() { }
        }

        [Fact]
        public void TheListFollowsTheDocumentsAndActivatesTheChosenOne()
        {
            var first = new Document();
            var second = new Document();
            var documents = new DocumentCollection { first, second };
            var list = new OpenDocumentsViewModel(new View(), documents);
            // Items follow the collection's order, so index 1 is the item for second. It is also
            // selected, so the later removal can be seen to clear it from SelectedItems.
            var secondItem = list.Items[1];
            list.SelectedItems.Add(secondItem);

            list.Activate(secondItem);
            Assert.Same(second, documents.ActiveDocument);

            var third = new Document();
            documents.Add(third);
            documents.Remove(second);

            // Third is appended after the existing documents and second's item is gone, which
            // leaves first, then third.
            Assert.Equal(new IDocument[] { first, third }, list.Items.Select(i => i.Document));
            Assert.Empty(list.SelectedItems);
        }
    }
}
