using Belnetor.Excel.Core.EmbeddedDataStore.SeriesData;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;

namespace Belnetor.Excel.Modules.SeriesAnalysisEditor
{
    /// <summary>
    /// Edits the analyses (scale, rate of change) that a series of a data set goes through.
    /// </summary>
    public interface ISeriesAnalysisEditorController
    {
        void EditAnalysis(SeriesCalculationSetting seriesCalculationSetting, TitleMode titleMode);
    }
}
