using System;
using System.Windows;
using ZallaRen.Analytics.Analyses;

namespace ZallaRen.WpfClient.ViewModels
{
    /// <summary>
    /// Listens weakly to a document's <see cref="IManuscriptDataViewModel.ManuscriptDataChanged"/>,
    /// so that an analysis panel that listens does not keep itself alive through the document.
    /// </summary>
    public static class ManuscriptDataChangedEventManager
    {
        public static void AddHandler(IManuscriptDataViewModel source, EventHandler<PartialCalculationResult> handler)
        {
            WeakEventManager<IManuscriptDataViewModel, PartialCalculationResult>.AddHandler(source,
                nameof(IManuscriptDataViewModel.ManuscriptDataChanged), handler);
        }
    }
}
