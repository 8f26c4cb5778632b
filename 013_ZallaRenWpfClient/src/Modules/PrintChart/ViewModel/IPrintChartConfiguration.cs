/*
 * Settable print options for a chart: four integer margins, orientation, whether proportions are
 * kept, and the chosen printer's name.
 */
namespace ZallaRen.WpfClient.Modules.PrintChart.ViewModel
{
    public interface IPrintChartConfiguration
    {
        int LeftMargin { get; set; }
        int RightMargin { get; set; }
        int TopMargin { get; set; }
        int BottomMargin { get; set; }
        bool IsLandscape { get; set; }
        bool KeepProportions { get; set; }
        string SelectedPrinterName { get; set; }
    }
}
