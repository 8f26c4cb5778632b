/*
 * Binds the template binder document to presentation items in the binder's channels. When an item
 * is selected, the manager passes a visitor to Accept on the channels. Each PresentationProperties
 * the visitor is handed gets the document as its DocumentBase, unless it already has one.
 */
using ZallaRen.AnalyticsProperties.Analyses.Binder;
using ZallaRen.AnalyticsProperties.Binder;
using ZallaRen.WpfClient.Modules.Binder.ViewModels;

namespace Belnetor.MainApp.Modules.AnalyticsActivity
{
    public sealed class TemplateBinderDocumentManager : IBinderDocumentManager
    {
        private TemplateBinderDocument document;
        private BinderViewProperties properties;
        public TemplateBinderDocumentManager(TemplateBinderDocument document, BinderViewProperties properties)
         {
             this.document = document;
             this.properties = properties;
         }

        /// <summary>
        /// The stored properties are cast to BinderProperties to reach Channels; the cast throws
        /// InvalidCastException if the instance is not one.
        /// </summary>
        public void AddSelectedItem(BinderItemPropertiesBase item)
         {
             ((BinderProperties)properties).Channels.Accept(new AttachDocumentVisitor(document));
         }

        public void RemoveSelectedItem(BinderItemPropertiesBase item)
        {

        }

        private sealed class AttachDocumentVisitor : ItemPropertiesVisitor
         {
             TemplateBinderDocument document;

             public AttachDocumentVisitor(TemplateBinderDocument document)
             {
                 this.document = document;
             }

             public override void Visit(PresentationProperties presentation)
             {
                 // Throws InvalidCastException if the presentation is not a
                 // PresentationViewProperties.
                 PresentationViewProperties paddedPresentation = (PresentationViewProperties)presentation;
                 // Only an empty DocumentBase is filled, so a presentation already tied to a
                 // document keeps it, and repeated selections change nothing.
                 if (paddedPresentation.DocumentBase == null)
                 {
                     paddedPresentation.DocumentBase = document;
                 }
             }
         }
    }
}
