using ZallaRen.Analytics.DynamicText;
using ZallaRen.WpfClient.Analyses.BarChart;
using System.Collections.Generic;

namespace ZallaRen.WpfClient.BarChart
{
    /// <summary>
    /// View properties for copyright text in chart template
    /// </summary>
    public sealed class CopyrightTemplateViewProperties : CopyrightTemplateProperties, IEditableDynamicTextItem, IDynamicTextEditorConfiguration
    {
        #region Construction and destruction

        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="barChartView">ViewProperties instance to which this copyright belongs</param>
        public CopyrightTemplateViewProperties(BarChartViewProperties barChartView) => BarChartView = barChartView;

        #endregion

        #region Public members

        /// <summary>
        /// ViewProperties instance to which this copyright belongs
        /// </summary>
        public BarChartViewProperties BarChartView { get; }

        #endregion

        #region IEditableDynamicTextItem Members

        string IEditableDynamicTextItem.Description => "copyright";

        string IEditableDynamicTextItem.UserText
        {
            get
            {
                // Text is converted once for the check and again for the result. An empty
                // converted text in Logo mode falls back to TextOutput instead of showing an empty
                // string.
                if (string.IsNullOrEmpty(BarChartView.ConvertDynamicText(Text)) && TextMode == TextMode.Logo)
                    return TextOutput;

                return BarChartView.ConvertDynamicText(Text);
            }
            set
            {
                Text = BarChartView.ConvertDynamicTextBack(value);
                // Any edit switches the mode to Custom, so the edited text is stored with Custom
                // mode whatever the previous mode was.
                TextMode = TextMode.Custom;
            }
        }

        #endregion

        #region IDynamicTextEditorConfiguration Members

        /// <summary>
        /// For this text the editor turns off samples and legend text, puts all series in its
        /// context, and ignores implicit-series errors.
        /// </summary>
        bool IDynamicTextEditorConfiguration.ShowSamples => false;
        bool IDynamicTextEditorConfiguration.IncludeLegendText => false;
        IDictionary<string, DocumentPropertyMetadata> IDynamicTextEditorConfiguration.AllDocumentProperties => WellKnownChartDocumentProperties.AllDocumentProperties;
        bool IDynamicTextEditorConfiguration.IncludeAllSeriesInContext => true;
        bool IDynamicTextEditorConfiguration.IgnoreNoImplicitSeriesErrors => true;
        bool IDynamicTextEditorConfiguration.ExcludeErrorSeriesFromContext => false;

        #endregion
    }
}
