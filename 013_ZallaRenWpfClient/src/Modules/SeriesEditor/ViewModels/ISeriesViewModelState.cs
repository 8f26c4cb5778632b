/*
 * Holds the left and right widths as strings.
 */
namespace ZallaRen.WpfClient.Modules.SeriesEditor.ViewModels
{
    public interface ISeriesViewModelState
    {
        string LeftWidth { get; set; }
        string RightWidth { get; set; }
    }
}
