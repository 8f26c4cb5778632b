using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Modules.ChartSize
{
    /// <summary>
    /// A chart whose size the user sets through the chart size command bar.
    /// </summary>
    public interface IChartSizeProperties
    {
        ChartSizeViewModel ChartSizes { get; }
    }

    /// <summary>
    /// The command bar of a chart's size (the size mode, unit and favorites).
    /// </summary>
    public sealed class ChartSizeCommandBar : PresentationCommandBar
    {
        private IChartSizeProperties m_properties;

        public override string Description => "Chart size";

        public IChartSizeProperties Properties
        {
            get => m_properties;
            set => UpdateProperty(ref m_properties, value);
        }
    }
}
