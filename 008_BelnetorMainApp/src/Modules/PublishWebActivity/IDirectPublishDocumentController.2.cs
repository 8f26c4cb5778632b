using ZallaRen;
using ZallaRen.AnalyticsProperties;
using ZallaRen.WpfClient.ViewModels;
using Belnetor.MainApp.Modules.AnalyticsActivity;
using System;

namespace Belnetor.MainApp.Modules.PublishWebActivity
{
    /// <summary>
    /// Open an analysis in Template Editor for publishing to the acuity server.
    /// </summary>
    public interface IDirectPublishDocumentController
    {
        /// <summary>
        /// Returns whether the document was handed off for publishing.
        /// </summary>
        bool Publish(AnalyticsDocument document, Guid analysisId, IAnalysisInformation information, IPresentationViewModel presentation);
    }
}
