using ZallaRen.Analytics.Analyses;
using Unity;
using Unity.Resolution;

namespace Belnetor.MainApp.Modules.AnalyticsActivity
{
    /// <summary>
    ///     The document factory for calculated series documents.
    /// </summary>
    public sealed class MyCalculatedSeriesDocumentFactory : AnalyticsDocumentFactory
    {
        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="MyCalculatedSeriesDocumentFactory" /> type.
        /// </summary>
        /// <param name="container">The service container.</param>
        public MyCalculatedSeriesDocumentFactory(IUnityContainer container) : base(container)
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
            // Base registrations run first, so the calculated series registrations that follow can
            // replace any of them in this document's child container.
            base.DoRegistration(documentContainer);
            // Only documents created by this factory get the calculated series registrations.
            DefaultAnalysisRegistration.RegisterMyCalculatedSeries(documentContainer);
        }

        #endregion
    }
}
