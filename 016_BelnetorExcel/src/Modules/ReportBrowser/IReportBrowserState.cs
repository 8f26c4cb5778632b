namespace Belnetor.Excel.Modules.ReportBrowser
{
    /// <summary>
    /// The layout of the report browser that is kept between sessions.
    /// </summary>
    public interface IReportBrowserState
    {
        double SplitterPosition { get; set; }

        bool IsBrowseExpanded { get; set; }
    }
}
