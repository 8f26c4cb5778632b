/*
 * Resolves the border and margin values that the legend and chart area draw. Each Actual property
 * reads the local value when its UseCustom flag is set, and the template's value otherwise. A
 * write through an Actual setter is skipped when it equals the current resolved value; otherwise
 * it is handed to an ActualPropertyHelper. The same helper gets the first look at every
 * property-change notice this object raises.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.WpfClient.Analyses;
using ZallaRen.WpfClient.Analyses.BarChart;
using ZallaRen.WpfClient.Utilities;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;

namespace ZallaRen.WpfClient.BarChart
{
    /// <summary>
    /// View properties used by both legend and chart area
    /// </summary>
    public class BorderViewProperties : BorderProperties, IMarginViewProperties
    {
        #region Private members

        /// <summary>
        /// All the Actual setters and OnPropertyChanged use this helper. It is built from this
        /// object, its template, the owning chart view and the change callback.
        /// </summary>
        private readonly ActualPropertyHelper m_helper;

        #endregion

        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="barChartView">ViewProperties instance to which this border belongs</param>
        /// <param name="template">Template used for default property values</param>
        public BorderViewProperties(BarChartViewProperties barChartView, BorderTemplateProperties template)
        {
            BarChartView = barChartView;
            Template = template;
            // The helper is created after BarChartView and Template are assigned, so it gets the
            // same chart view and template that the getters read.
            m_helper = new ActualPropertyHelper(barChartView, OnPropertyChanged, this, template);
        }

        /// <summary>
        /// ViewProperties instance to which this border belongs
        /// </summary>
        public BarChartViewProperties BarChartView { get; }

        /// <summary>
        /// Template used for default property values
        /// </summary>
        public BorderTemplateProperties Template { get; }

        #region Actual properties

        /// <summary>Actual background color</summary>
        [ManuscriptNestedProperty(TreatAsValueType = true)]
        [ActualProperty(UseCustomName = nameof(UseCustomBackgroundColor))]
        public GradientColor ActualBackground
        {
            // Template is read without a null check, so a null template makes this getter, and
            // each getter below, throw whenever its UseCustom flag is false.
            get => UseCustomBackgroundColor
                ? Background
                : Template.Background;
            set
            {
                // The comparison is against the resolved value. Writing the template's own
                // background while UseCustomBackgroundColor is false is therefore a no-op and does
                // not switch the property to custom.
                if (ActualBackground != value)
                    m_helper.SetValue(value);
            }
        }

        /// <summary>Actual border color</summary>
        [ActualProperty]
        public Color ActualBorderColor
        {
            get => UseCustomBorderColor
                ? BorderColor
                : Template.BorderColor;
            set
            {
                if (ActualBorderColor != value)
                    m_helper.SetValue(value);
            }
        }

        /// <summary>Actual margin state</summary>
        [ActualProperty(UseCustomName = nameof(UseCustomMargin))]
        public bool ActualUniformMargin
        {
            // UseCustomMargin governs both this flag and ActualMargin, so the uniform setting and
            // the thickness always come from the same source, local or template.
            get => UseCustomMargin
                ? UniformMargin
                : Template.UniformMargin;
            set
            {
                if (ActualUniformMargin != value)
                    m_helper.SetValue(value);
            }
        }

        /// <summary>Actual margin</summary>
        [ActualProperty(nameof(Margin2), PropertyName = nameof(Margin2), UseCustomName = nameof(UseCustomMargin))]
        public Thickness ActualMargin
        {
            get => UseCustomMargin
                ? Margin2
                : Template.Margin2;
            set
            {
                // The local property is Margin2, so its name is passed explicitly, matching the
                // PropertyName given in the attribute above.
                if (ActualMargin != value)
                    m_helper.SetValue(value, nameof(Margin2));
            }
        }

        /// <summary>Actual border width</summary>
        [ActualProperty]
        public double ActualBorderWidth
        {
            get => UseCustomBorderWidth
                ? BorderWidth
                : Template.BorderWidth;
            set
            {
                if (ActualBorderWidth != value)
                    m_helper.SetValue(value);
            }
        }

        /// <summary>Actual rounded border indicator</summary>
        [ActualProperty]
        public bool ActualBorderRounding
        {
            get => UseCustomBorderRounding
                ? BorderRounding
                : Template.BorderRounding;
            set
            {
                if (ActualBorderRounding != value)
                    m_helper.SetValue(value);
            }
        }

        #endregion

        #region Notify property changed

        /// <summary>Property changed</summary>
        /// <param name="propertyName">Property name</param>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // When the helper reports the name as handled, the base notice is not raised here;
            // only names the helper leaves unhandled reach the base implementation.
            if (m_helper.HandlePropertyChanged(propertyName))
                return;

            base.OnPropertyChanged(propertyName);
        }

        #endregion
    }
}
