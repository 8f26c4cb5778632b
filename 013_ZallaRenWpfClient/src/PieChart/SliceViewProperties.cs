using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.WpfClient.ChartCommon;
using ZallaRen.WpfClient.Metadata.Style.Chart;

namespace ZallaRen.WpfClient.PieChart
{
    /// <summary>
    /// A slice of a pie chart as the chart view model shows it: one of the elements the user picks
    /// from the selection list, whose style is copied and pasted.
    /// </summary>
    public sealed class SliceViewProperties : SliceProperties, ISelectableViewModel, IStyledElement
    {
        private bool m_isSelected;

        public string SelectionDescription => string.IsNullOrEmpty(LegendText) ? FallbackLegendText : LegendText;

        public bool IsSelected
        {
            get => m_isSelected;
            set => UpdateProperty(ref m_isSelected, value);
        }

        public bool CanApply(StyleData data) => data?.Fill != null;

        public void Apply(StyleData data)
        {
            GradientColor = data.Fill;
            if (data.ForecastFill != null)
                ForecastGradientColor = data.ForecastFill;
        }

        public StyleData CreateStyleData() => new StyleData(GradientColor, ForecastGradientColor);
    }
}
