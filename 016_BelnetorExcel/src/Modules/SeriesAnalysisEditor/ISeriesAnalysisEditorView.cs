using ZallaRen.WpfClient;

namespace Belnetor.Excel.Modules.SeriesAnalysisEditor
{
    /// <summary>
    /// The dialog that edits a series' analyses.
    /// </summary>
    public interface ISeriesAnalysisEditorView : IDialogView<SeriesAnalysisEditorViewModel>
    {
    }
}
