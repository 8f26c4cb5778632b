/*
 * Creates an analysis view model from two strings, series and spikeSeries.
 */
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Modules.QualityControl.ViewModel
{
    public interface ISpikeChartViewModel
    {
        IAnalysisViewModel CreateViewModel(string series, string spikeSeries);
    }
}
