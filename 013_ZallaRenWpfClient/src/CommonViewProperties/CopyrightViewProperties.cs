using ZallaRen.Analytics.DynamicText;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Common;

namespace ZallaRen.WpfClient.CommonViewProperties
{
    /// <summary>
    /// The copyright strip of a bar or pie chart as the chart view model shows it: its text is a
    /// dynamic text that the user edits, shown as the text it evaluates to.
    /// </summary>
    public sealed class CopyrightViewProperties : CopyrightProperties, IEditableDynamicTextItem
    {
        public string Description => "Copyright";

        /// <summary>
        /// Text the user writes replaces the style's copyright.
        /// </summary>
        public string UserText
        {
            get => Text;
            set
            {
                Text = value;
                TextMode = TextMode.Custom;
            }
        }
    }
}
