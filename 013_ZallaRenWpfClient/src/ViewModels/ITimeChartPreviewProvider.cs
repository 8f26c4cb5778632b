using ZallaRen.Common.Entities;

namespace ZallaRen.WpfClient.ViewModels
{
    /// <summary>
    /// Makes the small time chart that a search or recent-list row shows of its series.
    /// </summary>
    public interface ITimeChartPreviewProvider
    {
        IAnalysisViewModel CreatePreview(IEntity entity);
    }
}
