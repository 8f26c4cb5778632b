using ZallaRen.Analytics.DynamicText;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;

namespace ZallaRen.WpfClient.Chart
{
    /// <summary>
    /// The copyright line of a chart as the chart view model shows it: its text is a dynamic text
    /// that the user edits (the custom title), shown as the title it evaluates to.
    /// </summary>
    public sealed class CopyrightViewProperties : CopyrightProperties, IEditableDynamicTextItem
    {
        public string Description => "Copyright";

        public string UserText
        {
            get => CustomTitle;
            set => CustomTitle = value;
        }

        public string TextOutput => Title;
    }
}
