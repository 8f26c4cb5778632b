using ZallaRen.Analytics.Analyses;
using ZallaRen.WpfClient.ViewModels;
using System;

namespace Belnetor.MainApp.Documents
{
    // Is used to make it possible to extract static methods from DocumentCalculationResultProvider for improved unit testing ability
    public interface IDocumentCalculationResultProvider
    {
        /// <summary>
        /// Returns the result of the given analysis from the manuscript view model.
        /// </summary>
        FullReadOnlyCalculationResult? GetCalculationResult(IManuscriptDataViewModel manuscriptViewModel, Guid analysisId);
    }
}
