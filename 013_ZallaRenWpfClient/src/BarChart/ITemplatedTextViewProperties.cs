/*
 * Read-only pairing of a text output string with a BarChartViewProperties object.
 */
namespace ZallaRen.WpfClient.BarChart
{
    public interface ITemplatedTextViewProperties
    {
        string TextOutput { get; }

        BarChartViewProperties BarChartView { get; }                
    }
}
