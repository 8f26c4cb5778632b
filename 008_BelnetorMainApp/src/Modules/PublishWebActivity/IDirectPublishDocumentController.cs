using System;
using Belnetor.MainApp.Modules.AnalyticsActivity;
using ZallaRen.AnalyticsProperties;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Modules.PublishWebActivity;

/// <summary>
/// The controller responsible for preparing and publishing a chart directly to the BOS Publish This App. External responsibilities
/// like storing the parcel are expected to be performed in a subsequent step.
/// </summary>
public interface IDirectPublishDocumentController
{
    /// <summary>
    /// Performs a directly publish operation
    /// </summary>
    /// <param name="document">The document source.</param>
    /// <param name="analysisId">The analysis unique id to be assigned to the new publish document.</param>
    /// <param name="information">The information about the analysis at the moment of the invocation.</param>
    /// <param name="presentation">The presentation the analysis should use for later rendering.</param>
    /// <returns>
    /// True if the publish operation was successful, false otherwise. This result *does not* reflect the success of the
    /// download payload stage.
    /// </returns>
    bool Publish(AnalyticsDocument document, Guid analysisId, IAnalysisInformation information,
        IPresentationViewModel presentation);
}
