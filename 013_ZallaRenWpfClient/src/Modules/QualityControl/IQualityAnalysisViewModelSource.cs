/*
 * Extends the asynchronous analysis view model source with a synchronous CreateViewModel over the
 * same series input.
 */
using System.Collections.Generic;

using ZallaRen.Common.Entities;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Modules.QualityControl
{
    public interface IQualityAnalysisViewModelSource : IAnalysisViewModelSource
    {
        IAnalysisViewModel CreateViewModel(IEnumerable<Series> series);
    }
}
