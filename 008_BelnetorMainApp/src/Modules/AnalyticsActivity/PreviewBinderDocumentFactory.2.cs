using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Documents;
using Belnetor.MainApp.Modules.AnalyticsActivity.Views;
using Unity;
using Unity.Resolution;

namespace Belnetor.MainApp.Modules.AnalyticsActivity
{
    /// <summary>
    ///     The document factory for a preview binder document.
    /// </summary>
    public sealed class PreviewBinderDocumentFactory : PreviewBinderDocumentFactoryBase
    {
        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="PreviewBinderDocumentFactory" /> type.
        /// </summary>
        /// <param name="container">The service container.</param>
        public PreviewBinderDocumentFactory(IUnityContainer container)
            : base(container)
        {
        }

        #endregion

        #region Services

        /// <summary>
        ///     Called when the child container is about to be created to handle registration of service resolutions. Override to
        ///     add/replace specific registrations in order to alter the behaviour of resolutions.
        /// </summary>
        /// <param name="documentContainer">The document container.</param>
        protected override void DoRegistration(IUnityContainer documentContainer)
        {
            // Base registrations go first, so the view mapping below replaces any base mapping for
            // the same view interface.
            base.DoRegistration(documentContainer);

            // Resolving the preview binder view model's view in this document's container
            // therefore yields PreviewBinderDocumentView.
            documentContainer.RegisterType<IView<PreviewBinderDocumentViewModel>, PreviewBinderDocumentView>();
        }

        #endregion
    }
}
