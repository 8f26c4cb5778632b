/*
 * Gets a manuscript's calculation result for an analysis ID by forwarding the call to the
 * manuscript view model, through an interface that tests can replace.
 */
using ZallaRen.Analytics.Analyses;
using ZallaRen.WpfClient.ViewModels;
using System;

namespace Belnetor.MainApp.Documents
{
    public sealed class DocumentCalculationResultProvider : IDocumentCalculationResultProvider
    {
        FullReadOnlyCalculationResult? IDocumentCalculationResultProvider.GetCalculationResult(IManuscriptDataViewModel manuscriptViewModel, Guid analysisId)
        {
            return manuscriptViewModel.GetCalculationResult(analysisId);
        }
    }
}
