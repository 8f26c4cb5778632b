using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Chart
{
    /// <summary>
    /// The command bar of a chart's annotations (ornaments and axis annotations).
    /// </summary>
    public sealed class ChartAnnotationsCommandBar : PresentationCommandBar
    {
        private ChartViewModel m_properties;

        public override string Description => "Annotations";

        public ChartViewModel Properties
        {
            get => m_properties;
            set => UpdateProperty(ref m_properties, value);
        }
    }

    /// <summary>
    /// The command bar of the chart as a whole, the last of the chart's bars.
    /// </summary>
    public sealed class ChartCommandBar : PresentationCommandBar
    {
        private ChartViewModel m_properties;

        public override string Description => "Chart";

        public ChartViewModel Properties
        {
            get => m_properties;
            set => UpdateProperty(ref m_properties, value);
        }
    }
}
