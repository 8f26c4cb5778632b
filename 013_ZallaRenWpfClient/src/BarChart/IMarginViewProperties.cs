/*
 * Exposes a read-write uniform-margin flag and the WPF Thickness actually used as margin.
 */
namespace ZallaRen.WpfClient.BarChart
{
    public interface IMarginViewProperties
    {
        bool ActualUniformMargin { set; get; }
        System.Windows.Thickness ActualMargin { get; set; }
    }
}
