using System.Diagnostics.CodeAnalysis;

namespace Belnetor.MainApp.Modules.PublishWebActivity.ViewModels
{
    using System.Collections.Generic;
    using ZallaRen.Common;
    using ZallaRen.WpfClient.ViewModels;

    /// <summary>
    /// TreeListViewItem.
    /// </summary>
    public sealed class PublishedDocumentTreeListViewItem : ViewModelBase, ITreeItem
    {
        /// <summary>
        /// A node is either a document leaf, which keeps HasDocument true and Document set, or a
        /// text-only grouping node, which leaves Document null.
        /// </summary>
        private bool m_isExpanded;
        /// <summary>
        /// Children is exposed as a mutable list so the tree builder can fill it after
        /// construction. The same list also backs the read-only ITreeItem view.
        /// </summary>
        private readonly List<PublishedDocumentTreeListViewItem> m_children = new();

        /// <summary>
        /// Initializes a new instance of the <see cref="PublishedDocumentTreeListViewItem"/> class.
        /// </summary>
        /// <param name="parent">The parent item.</param>
        /// <param name="document">The document/</param>
        public PublishedDocumentTreeListViewItem(PublishedDocumentTreeListViewItem? parent, PublishedDocumentDefinitionViewModel document)
        {
            Text = document.Title;
            Parent = parent;
            Document = document;
            // Only this constructor sets HasDocument. Callers should check it before reading
            // Document, which is null on text-only nodes.
            HasDocument = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PublishedDocumentTreeListViewItem"/> class.
        /// </summary>
        /// <param name="parent">The parent item.</param>
        /// <param name="text">The display text of the item.</param>
        public PublishedDocumentTreeListViewItem(PublishedDocumentTreeListViewItem? parent, string text)
        {
            Text = text;
            Parent = parent;
        }

        /// <summary>
        /// If true, there is an underlying report document.
        /// </summary>
        public bool HasDocument { get; }

        /// <summary>
        /// The underlying report document.
        /// </summary>
        [MaybeNull]
        public PublishedDocumentDefinitionViewModel Document { get; }

        /// <summary>Gets or sets a value indicating whether the node is selected.</summary>
        public bool IsSelected { get; set; }

        /// <summary>Gets or sets a value indicating whether the node is expanded.</summary>
        public bool IsExpanded
        {
            get => m_isExpanded;
            // UpdateProperty raises change notification so the tree view reflects programmatic
            // expand and collapse. IsSelected has no notification, so setting it from code does
            // not update the view.
            set => UpdateProperty(ref m_isExpanded, value);
        }

        /// <summary>
        /// The tree item text.
        /// </summary>
        public string Text { get; }

        /// <summary>
        /// The tree item children.
        /// </summary>
        public IList<PublishedDocumentTreeListViewItem> Children => m_children;

        /// <summary>
        /// The parent item of the tree item.
        /// </summary>
        public PublishedDocumentTreeListViewItem? Parent { get; }

        /// <inheritdoc />
        IReadOnlyCollection<object> ITreeItem.Children => m_children;
    }
}
