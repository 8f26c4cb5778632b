using System;
using ZallaRen.AnalyticsProperties.Analyses.Binder;
using ZallaRen.AnalyticsProperties.Binder;
using ZallaRen.WpfClient.Modules.Binder.ViewModels;

#nullable enable

namespace Belnetor.MainApp.Modules.MyTemplatesActivity
{
    /// <summary>
    /// Page level document manager.
    /// </summary>
    public sealed class MyTemplateBinderDocumentManager : IBinderDocumentManager
    {
        /// <summary>
        /// The document is resolved lazily through a delegate each time an item is added, not
        /// captured once at construction.
        /// </summary>
        private readonly Func<MyTemplateDocument> m_document;
        /// <summary>
        /// Typed as view properties but cast to BinderProperties when items are added. Any other
        /// subtype makes that cast throw.
        /// </summary>
        private readonly BinderViewProperties m_properties;

        /// <summary>
        /// Initializes a new instance of the <see cref="MyTemplateBinderDocumentManager"/> class.
        /// </summary>
        /// <param name="document">A function to a parent document of presentation item.</param>
        /// <param name="properties">The binder view properties.</param>
        public MyTemplateBinderDocumentManager(Func<MyTemplateDocument> document, BinderViewProperties properties)
        {
            this.m_document = document;
            this.m_properties = properties;
        }

        /// <summary>
        /// Adds the selected item.
        /// </summary>
        /// <param name="item">The binder item properties.</param>
        public void AddSelectedItem(BinderItemPropertiesBase item)
        {
            ((BinderProperties)this.m_properties).Channels.Accept(new AttachDocumentVisitor(this.m_document()));
        }

        /// <summary>
        /// Removes the selected item.
        /// </summary>
        /// <param name="item">The binder item properties.</param>
        public void RemoveSelectedItem(BinderItemPropertiesBase item)
        {
        }

        /// <summary>
        /// Document attach visitor.
        /// </summary>
        private sealed class AttachDocumentVisitor : ItemPropertiesVisitor
        {
            private readonly MyTemplateDocument m_document;

            public AttachDocumentVisitor(MyTemplateDocument document)
            {
                // This is the document that presentations without an owner get attached to.
                this.m_document = document;
            }

            /// <see cref="PresentationProperties"/>
            public override void Visit(PresentationProperties presentation)
            {
                // The cast assumes every presentation here is view-level and throws
                // InvalidCastException otherwise.
                var presentationViewProperties = (PresentationViewProperties)presentation;
                // Only presentations that have no document are linked, so existing links to other
                // documents are never overwritten.
                if (presentationViewProperties.DocumentBase is null)
                {
                    presentationViewProperties.DocumentBase = this.m_document;
                }
            }
        }
    }
}
