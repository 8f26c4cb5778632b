using System.Diagnostics.CodeAnalysis;

using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Modules.BrowseActivity.ViewModels
{
    /// <summary>
    /// The <see cref="BrowseDocumentViewModel"/> class used to manage a <see cref="BrowseDocument"/>.
    /// </summary>
    [SuppressMessage(
        "StyleCop.CSharp.SpacingRules",
        "SA1008:Opening parenthesis must be spaced correctly",
        Justification = "Reviewed.")]
    public sealed class BrowseDocumentViewModel : ViewModel<IView<BrowseDocumentViewModel>>, IDocumentViewModel, IHeaderInfoProvider<string>
    {
        /// <summary>
        /// The constructor casts to BrowseDocument, so passing any other IDocument throws
        /// InvalidCastException.
        /// </summary>
        private readonly BrowseDocument m_document;

        /// <summary>Initializes a new instance of the <see cref="BrowseDocumentViewModel" /> class.</summary>
        /// <param name="view">The view.</param>
        /// <param name="documentViewModel">The document view</param>
        /// <param name="document">The manuscript.</param>
        public BrowseDocumentViewModel(IView<BrowseDocumentViewModel> view, IManuscriptViewModel documentViewModel, IDocument document)
            : base(view)
        {
            ViewModel = documentViewModel;
            m_document = (BrowseDocument)document;
            // Output is read once here and does not follow later changes to the active
            // presentation.
            Output = documentViewModel.ActivePresentationViewModel;

            view.Model = this;

            // Raised here and lowered in the finalizer, so the counter tracks instances that the
            // garbage collector has not yet finalized.
            GlobalCounters.BrowseDocumentViewModelIncrement();
        }

        /// <summary>Finalizes an instance of the <see cref="BrowseDocumentViewModel" /> class.</summary>
        ~BrowseDocumentViewModel()
        {
            // Runs on the finalizer thread at an unknown time after the view model becomes
            // unreachable.
            GlobalCounters.BrowseDocumentViewModelDecrement();
        }

        /// <summary>Gets a value indicating whether this document view model supports locking.</summary>
        public static bool CanLock => true;

        /// <summary>Gets the manuscript associated with this view.</summary>
        public IDocument Document => m_document;

        /// <summary>
        /// The view is exposed untyped through the explicit interface member only.
        /// </summary>
        object IDocumentViewModel.View => View;

        /// <summary>Gets the presentation view model associated with this view.</summary>
        public IAnalysisViewModel Output { get; }

        /// <summary>Gets the view model associated with this view.</summary>
        public IManuscriptViewModel ViewModel { get; }

        /// <summary>Gets the document name.</summary>
        public string HeaderInfo => Document != null ? Document.Name : string.Empty;
    }
}
