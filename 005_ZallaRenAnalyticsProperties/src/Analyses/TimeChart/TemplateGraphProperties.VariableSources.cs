/*
 * Gives the time-chart template graph a string "variable source" property beside each styling
 * setting. Each source carries a ManuscriptProperty attribute with IsSource set. Its
 * VariableTargets array names, through nameof, the styling properties that the source is tied to.
 * Most sources list one target; the font sources for the legend, value and axis-value labels list
 * five each. Every getter returns its backing field, and every setter hands that field by
 * reference to the base class's SetProperty. The link between a source and its targets lives only
 * in this attribute data, not in the accessors.
 */
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common.Enums;
using System.Windows;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
    public partial class TemplateGraphProperties: PropertyChangedBase, IPropertyDefault, IGraphTemplate
    {
        /// <summary>
        /// The attribute, not the property body, carries the link. nameof(GradientColor) compiles
        /// to the constant "GradientColor" and is checked against a real member. A misspelt target
        /// therefore fails to build, and a refactoring rename of GradientColor updates this array
        /// as well. Every source below repeats this pattern with its own target names.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{nameof(GradientColor)})]
        public string GradientColorSource
        {
            get => m_gradientColorSource;
            // The field is passed by ref so that SetProperty writes it itself. Assigning
            // m_gradientColorSource directly would bypass whatever SetProperty does on a change,
            // which every other source setter here relies on.
            set => SetProperty(ref m_gradientColorSource, value);
        }

        /// <summary>
        /// Up and down colours get separate sources, so each of UpColor and DownColor can be tied
        /// to its own variable independently; each array holds exactly one name.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{nameof(UpColor)})]
        public string UpColorSource
        {
            get => m_upColorSource;
            set => SetProperty(ref m_upColorSource, value);
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{nameof(DownColor)})]
        public string DownColorSource
        {
            get => m_downColorSource;
            set => SetProperty(ref m_downColorSource, value);
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{nameof(BorderColor)})]
        public string BorderColorSource
        {
            get => m_borderColorSource;
            set => SetProperty(ref m_borderColorSource, value);
        }

        /// <summary>
        /// Like every source here, this is a string no matter what type its target LineWidth has.
        /// The property does no conversion between the source text and the target value.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{nameof(LineWidth)})]
        public string LineWidthSource
        {
            get => m_lineWidthSource;
            set => SetProperty(ref m_lineWidthSource, value);
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{nameof(BorderWidth)})]
        public string BorderWidthSource
        {
            get => m_borderWidthSource;
            set => SetProperty(ref m_borderWidthSource, value);
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{nameof(LineDashStyle)})]
        public string LineDashStyleSource
        {
            get => m_lineDashStyleSource;
            set => SetProperty(ref m_lineDashStyleSource, value);
        }

        /// <summary>
        /// Marker style, colour and size each get their own source rather than one shared entry,
        /// unlike the label fonts further down, so each marker setting can be sourced separately.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{nameof(MarkerStyle)})]
        public string MarkerStyleSource
        {
            get => m_markerStyleSource;
            set => SetProperty(ref m_markerStyleSource, value);
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{nameof(MarkerColor)})]
        public string MarkerColorSource
        {
            get => m_markerColorSource;
            set => SetProperty(ref m_markerColorSource, value);
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{nameof(MarkerSize)})]
        public string MarkerSizeSource
        {
            get => m_markerSizeSource;
            set => SetProperty(ref m_markerSizeSource, value);
        }

        /// <summary>
        /// The forecast block mirrors the ten series settings above one for one, each pointing at
        /// its Forecast-prefixed counterpart. Plain and forecast styling can therefore be sourced
        /// from different variables. A setting added to the first block has no forecast source
        /// until a matching entry is added here.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{nameof(ForecastGradientColor)})]
        public string ForecastGradientColorSource
        {
            get => m_forecastGradientColorSource;
            set => SetProperty(ref m_forecastGradientColorSource, value);
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{nameof(ForecastUpColor)})]
        public string ForecastUpColorSource
        {
            get => m_forecastUpColorSource;
            set => SetProperty(ref m_forecastUpColorSource, value);
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{nameof(ForecastDownColor)})]
        public string ForecastDownColorSource
        {
            get => m_forecastDownColorSource;
            set => SetProperty(ref m_forecastDownColorSource, value);
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{nameof(ForecastBorderColor)})]
        public string ForecastBorderColorSource
        {
            get => m_forecastBorderColorSource;
            set => SetProperty(ref m_forecastBorderColorSource, value);
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{nameof(ForecastLineWidth)})]
        public string ForecastLineWidthSource
        {
            get => m_forecastLineWidthSource;
            set => SetProperty(ref m_forecastLineWidthSource, value);
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{nameof(ForecastBorderWidth)})]
        public string ForecastBorderWidthSource
        {
            get => m_forecastBorderWidthSource;
            set => SetProperty(ref m_forecastBorderWidthSource, value);
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{nameof(ForecastLineDashStyle)})]
        public string ForecastLineDashStyleSource
        {
            get => m_forecastLineDashStyleSource;
            set => SetProperty(ref m_forecastLineDashStyleSource, value);
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{nameof(ForecastMarkerStyle)})]
        public string ForecastMarkerStyleSource
        {
            get => m_forecastMarkerStyleSource;
            set => SetProperty(ref m_forecastMarkerStyleSource, value);
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{nameof(ForecastMarkerColor)})]
        public string ForecastMarkerColorSource
        {
            get => m_forecastMarkerColorSource;
            set => SetProperty(ref m_forecastMarkerColorSource, value);
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{nameof(ForecastMarkerSize)})]
        public string ForecastMarkerSizeSource
        {
            get => m_forecastMarkerSizeSource;
            set => SetProperty(ref m_forecastMarkerSizeSource, value);
        }

        /// <summary>
        /// The legend label sources follow the shape the value-label block repeats later:
        /// background, text colour, font, border colour, border width, border rounding and margin.
        /// The axis value label block reuses the same shape with alignment entries added.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{nameof(LegendLabelBackground)})]
        public string LegendLabelBackgroundSource
        {
            get => m_legendLabelBackgroundSource;
            set => SetProperty(ref m_legendLabelBackgroundSource, value);
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{nameof(LegendLabelTextColor)})]
        public string LegendLabelTextColorSource
        {
            get => m_legendLabelTextColorSource;
            set => SetProperty(ref m_legendLabelTextColorSource, value);
        }

        /// <summary>
        /// One source here drives five targets: LegendLabelFontFamily, FontSize, FontStyle,
        /// FontWeight and FontStretch. Tracing the array gives length 5, against length 1 for every
        /// non-font source in this file. Dropping a name from the list removes that font part from
        /// the declared targets while the other four stay listed.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{nameof(LegendLabelFontFamily), nameof(LegendLabelFontSize), nameof(LegendLabelFontStyle), nameof(LegendLabelFontWeight), nameof(LegendLabelFontStretch)})]
        public string LegendLabelFontSource
        {
            get => m_legendLabelFontSource;
            set => SetProperty(ref m_legendLabelFontSource, value);
        }

        // --------------
        // legendLabelBorder
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{nameof(LegendLabelBorderColor)})]
        public string LegendLabelBorderColorSource
        {
            get => m_legendLabelBorderColorSource;
            set => SetProperty(ref m_legendLabelBorderColorSource, value);
        }

        /// <summary>
        /// Border width is listed apart from border colour, so the two border settings of the
        /// legend label are separate entries in the attribute data.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{nameof(LegendLabelBorderWidth)})]
        public string LegendLabelBorderWidthSource
        {
            get => m_legendLabelBorderWidthSource;
            set => SetProperty(ref m_legendLabelBorderWidthSource, value);
        }

        /// <summary>
        /// Rounding gets its own source, separate from width and colour, so all three legend border
        /// settings can be sourced independently.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{nameof(LegendLabelBorderRounding)})]
        public string LegendLabelBorderRoundingSource
        {
            get => m_legendLabelBorderRoundingSource;
            set => SetProperty(ref m_legendLabelBorderRoundingSource, value);
        }

        /// <summary>
        /// Margin closes the legend label set, and the value-label region that follows starts the
        /// same sequence again with ValueLabel-prefixed targets.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{nameof(LegendLabelMargin)})]
        public string LegendLabelMarginSource
        {
            get => m_legendLabelMarginSource;
            set => SetProperty(ref m_legendLabelMarginSource, value);
        }
        #region value label
        /// <summary>
        /// The value label sources match the legend label ones member for member, differing only in
        /// the target names.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{nameof(ValueLabelBackground)})]
        public string ValueLabelBackgroundSource
        {
            get => m_valueLabelBackgroundSource;
            set => SetProperty(ref m_valueLabelBackgroundSource, value);
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{nameof(ValueLabelTextColor)})]
        public string ValueLabelTextColorSource
        {
            get => m_valueLabelTextColorSource;
            set => SetProperty(ref m_valueLabelTextColorSource, value);
        }

        /// <summary>
        /// As with the legend font, this single source lists the five font-part targets
        /// ValueLabelFontFamily, FontSize, FontStyle, FontWeight and FontStretch. All five appear
        /// under one source rather than five.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{nameof(ValueLabelFontFamily), nameof(ValueLabelFontSize), nameof(ValueLabelFontStyle), nameof(ValueLabelFontWeight), nameof(ValueLabelFontStretch)})]
        public string ValueLabelFontSource
        {
            get => m_valueLabelFontSource;
            set => SetProperty(ref m_valueLabelFontSource, value);
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{nameof(ValueLabelBorderColor)})]
        public string ValueLabelBorderColorSource
        {
            get => m_valueLabelBorderColorSource;
            set => SetProperty(ref m_valueLabelBorderColorSource, value);
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{nameof(ValueLabelBorderWidth)})]
        public string ValueLabelBorderWidthSource
        {
            get => m_valueLabelBorderWidthSource;
            set => SetProperty(ref m_valueLabelBorderWidthSource, value);
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{nameof(ValueLabelBorderRounding)})]
        public string ValueLabelBorderRoundingSource
        {
            get => m_valueLabelBorderRoundingSource;
            set => SetProperty(ref m_valueLabelBorderRoundingSource, value);
        }

        /// <summary>
        /// Margin ends the value label set; its one target is ValueLabelMargin.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{nameof(ValueLabelMargin)})]
        public string ValueLabelMarginSource
        {
            get => m_valueLabelMarginSource;
            set => SetProperty(ref m_valueLabelMarginSource, value);
        }

        #endregion
        
        #region ValueAxis Label
        /// <summary>
        /// The axis value label set keeps the seven entries of the other label sets and adds two
        /// alignment sources, giving nine in this region.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{nameof(AxisValueLabelBackground)})]
        public string AxisValueLabelBackgroundSource
        {
            get => m_axisValueLabelBackgroundSource;
            set => SetProperty(ref m_axisValueLabelBackgroundSource, value);
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{nameof(AxisValueLabelTextColor)})]
        public string AxisValueLabelTextColorSource
        {
            get => m_axisValueLabelTextColorSource;
            set => SetProperty(ref m_axisValueLabelTextColorSource, value);
        }

        /// <summary>
        /// This is the third font source with five targets, covering AxisValueLabelFontFamily,
        /// FontSize, FontStyle, FontWeight and FontStretch. Together with the legend and value
        /// label font sources, these are the three sources in the file whose arrays hold more than
        /// one name.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{nameof(AxisValueLabelFontFamily), nameof(AxisValueLabelFontSize), nameof(AxisValueLabelFontStyle), nameof(AxisValueLabelFontWeight), nameof(AxisValueLabelFontStretch)})]
        public string AxisValueLabelFontSource
        {
            get => m_axisValueLabelFontSource;
            set => SetProperty(ref m_axisValueLabelFontSource, value);
        }

        /// <summary>
        /// This source targets AxisValueLabelAlignment only. The horizontal alignment source
        /// further down is a separate entry with its own target, and neither array lists the
        /// other's target.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{nameof(AxisValueLabelAlignment)})]
        public string AxisValueLabelAlignmentSource
        {
            get => m_axisValueLabelAlignmentSource;
            set => SetProperty(ref m_axisValueLabelAlignmentSource, value);
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{nameof(AxisValueLabelBorderColor)})]
        public string AxisValueLabelBorderColorSource
        {
            get => m_axisValueLabelBorderColorSource;
            set => SetProperty(ref m_axisValueLabelBorderColorSource, value);
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{nameof(AxisValueLabelBorderWidth)})]
        public string AxisValueLabelBorderWidthSource
        {
            get => m_axisValueLabelBorderWidthSource;
            set => SetProperty(ref m_axisValueLabelBorderWidthSource, value);
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{nameof(AxisValueLabelBorderRounding)})]
        public string AxisValueLabelBorderRoundingSource
        {
            get => m_axisValueLabelBorderRoundingSource;
            set => SetProperty(ref m_axisValueLabelBorderRoundingSource, value);
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{nameof(AxisValueLabelMargin)})]
        public string AxisValueLabelMarginSource
        {
            // Axis value label margin is sourced on its own, the same as in the legend and value
            // label sets.
            get => m_axisValueLabelMarginSource;
            set => SetProperty(ref m_axisValueLabelMarginSource, value);
        }

        /// <summary>
        /// This target is AxisValueLabelHorizontalAlignment, a different member from the
        /// AxisValueLabelAlignment target above. Setting one source leaves the other's declared
        /// target out of its array.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{nameof(AxisValueLabelHorizontalAlignment)})]
        public string AxisValueLabelHorizontalAlignmentSource
        {
            get => m_axisValueLabelHorizontalAlignmentSource;
            set => SetProperty(ref m_axisValueLabelHorizontalAlignmentSource, value);
        }
        #endregion
    }
}
