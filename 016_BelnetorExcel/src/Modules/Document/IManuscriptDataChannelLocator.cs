using System;
using ZallaRen.WpfClient.ViewModels;
using ZallaRen.Analytics.Document;

namespace Belnetor.Excel.Modules.Document
{
    /// <summary>
    /// Finds the analyses of a document's data model; SetDataModel comes before any lookup.
    /// </summary>
    public interface IManuscriptDataChannelLocator
    {
        void SetDataModel(ManuscriptDataModel dataModel);

        bool TryGetAnalysisViewModel(Guid analysisId, bool recursive, out AnalysisViewModel? viewModel);

        AnalysisViewModel? GetAnalysisViewModel();

        bool TryGetAnalysisDescription(Guid analysisId, out string? description);
    }
}
