using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Infrastructure;

using ManuscriptDocument = ZallaRen.WpfClient.Documents.IDocument;

namespace Belnetor.MainApp.Modules.BrowseActivity.ViewModels
{
    /// <summary>
    /// The <see cref="EmptyDocumentViewModel"/> class used for a new, empty document.
    /// </summary>
    public sealed class EmptyDocumentViewModel : IDocumentViewModel, IHeaderInfoProvider<string>
    {
        /// <summary>
        /// The view is kept so that View can return it; it receives no other use.
        /// </summary>
        private readonly IView<EmptyDocumentViewModel> m_view;
        private readonly ManuscriptDocument m_document;

        /// <summary>Initializes a new instance of the <see cref="EmptyDocumentViewModel" /> class.</summary>
        /// <param name="view">The view.</param>
        /// <param name="document">The manuscript.</param>
        public EmptyDocumentViewModel(IView<EmptyDocumentViewModel> view, ManuscriptDocument document)
        {
            // The document is held unchanged; this view model never changes it.
            m_document = document;

            view.Model = this;
            m_view = view;
        }

        /// <summary>Gets a value indicating whether this document view model supports locking.</summary>
        public static bool CanLock => false;

        /// <summary>Gets a value indicating whether this document view model is locked.</summary>
        public static bool IsLocked => false;

        /// <summary>Gets the manuscript associated with this view.</summary>
        public ManuscriptDocument Document => m_document;

        /// <summary>
        /// Returns the view given to the constructor, typed as object for the document interface.
        /// </summary>
        public object View => m_view;

        /// <summary>
        /// Header text stays fixed until the empty document is replaced.
        /// </summary>
        public string HeaderInfo => "New";
    }
}
