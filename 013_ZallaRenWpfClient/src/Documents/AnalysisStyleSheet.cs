/*
 * Holds a chart stylesheet as one property tree plus one list of used property paths for each
 * StyleSheetTarget, and copies those properties onto an analysis. A stylesheet is built either
 * from a StylesheetDocument XML element or from existing analyses. The XML route is loaded,
 * upgraded from its stored version and has its string references resolved; the analyses route cuts
 * each analysis's tree down to its filter paths. Missing series or scatter entries are derived
 * from each other, and bar, pie and binder entries default to trees holding only the analysis
 * name. Applying writes every filtered path into the destination store, stores null for or removes
 * paths the stylesheet lacks, and for series and scatter charts repeats the pane paths in every
 * channel under Panes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.Binder;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Extensions;
using ZallaRen.Communication;

namespace ZallaRen.WpfClient.Documents
{
    public sealed class AnalysisStyleSheet : IXmlLoadSave
    {
        /// <summary>
        /// Namespace of every element and attribute this class reads and writes, apart from the
        /// Properties payload, which uses the AnalysisPropertiesTree namespace.
        /// </summary>
        private static readonly XNamespace DocumentXmlNamespace = "http://schemas.garderen.eu/2009/stylesheetdocument";
        /// <summary>
        /// Splits a filter path into tree keys, so "Legend\\ShowLegend" becomes the two keys
        /// "Legend" and "ShowLegend".
        /// </summary>
        private static readonly char[] StyleSheetPropertySeparator = new[] { '\\' };
        /// <summary>
        /// Paths copied from a time or category chart when the stylesheet is built from analyses;
        /// also the filter given to a SeriesChart entry derived from scatter data. Most paths come
        /// in pairs of a value and its matching "Source" key.
        /// </summary>
        private static readonly string[] CalendarChartGraphPropertyFilter = new[] { "AnimationDelay", "AnimationDuration", "AnimationEndDelay", "ShowValuesOnHover", "AnimateState", "AnimationDelaySource", "AnimationDurationSource", "AnimationEndDelaySource", "ShowValuesOnHoverSource", "AnimateStateSource", "Background", "BackgroundSource", "BackgroundColor", "DefaultFontFamily", "DefaultFontFamilySource", "DefaultGraphMargin", "DefaultGraphMarginSource", "DefaultGroupMargin", "DefaultGroupMarginSource", "BorderColor", "BorderColorSource", "BorderWidth", "BorderWidthSource", "BorderRounding", "BorderRoundingSource", "BorderPadding", "BorderPaddingSource", "GraphArea", "GraphAreaSource", "DefaultAxisValueLabelsIsEnabled", "DefaultAxisValueLabelsIsEnabledSource", "DefaultHorizontalAxisValueLabelsIsEnabled", "DefaultHorizontalAxisValueLabelsIsEnabledSource", "DefaultAxisAnnotationLabelsIsEnabled", "DefaultAxisAnnotationLabelsIsEnabledSource", "PaneMargin", "PaneMarginSource", "MinimumIndentationLeft", "MinimumIndentationLeftSource", "MinimumIndentationRight", "MinimumIndentationRightSource", "Legend\\Location", "Legend\\LocationSource", "Legend\\ShowAnalysisInLegend", "Legend\\ShowAnalysisInLegendSource", "Legend\\ShowLegend", "Legend\\ShowLegendSource", "Legend\\ShowLegendLabels", "Legend\\ShowLegendLabelsSource", "Legend\\Background", "Legend\\BackgroundSource", "Legend\\BackgroundColor", "Legend\\TextColor", "Legend\\TextColorSource", "Legend\\FontFamily", "Legend\\FontSize", "Legend\\FontStyle", "Legend\\FontWeight", "Legend\\FontStretch", "Legend\\FontSource", "Legend\\SelectedFontUnit", "Legend\\SelectedFontUnitSource", "Legend\\BorderColor", "Legend\\BorderColorSource", "Legend\\BorderWidth", "Legend\\BorderWidthSource", "Legend\\BorderRounding", "Legend\\BorderRoundingSource", "Legend\\LayoutMode", "Legend\\LayoutModeSource", "Legend\\Alignment", "Legend\\AlignmentSource", "Legend\\VerticalFit", "Legend\\VerticalFitSource", "Legend\\HorizontalFit", "Legend\\HorizontalFitSource", "Legend\\Top", "Legend\\TopSource", "Legend\\Left", "Legend\\LeftSource", "Legend\\Right", "Legend\\RightSource", "Legend\\Bottom", "Legend\\BottomSource", "Legend\\Margin", "Legend\\MarginSource", "Legend\\IsReversed", "Legend\\IsReversedSource", "Legend\\Distance", "Legend\\DistanceSource", "Legend\\Spacing", "Legend\\SpacingSource", "Legend\\SampleSize", "Legend\\SampleSizeSource", "Legend\\SampleWidth", "Legend\\SampleWidthSource", "Legend\\HideForecast", "Legend\\HideForecastSource", "Copyright", "ToolTipStyle", "LocaleName", "LocaleNameSource", "RightAxisDesignator", "RightAxisDesignatorSource", "LeftAxisDesignator", "LeftAxisDesignatorSource", "ThousandSeparator", "ThousandSeparatorSource", "Variables", "TemplateGraphProperties1", "TemplateGraphProperties2", "TemplateGraphProperties3", "TemplateGraphProperties4", "TemplateGraphProperties5", "TemplateGraphProperties6", "TemplateGraphProperties7", "TemplateGraphProperties8", "TemplateTextBoxOrnamentProperties", "TemplateLineOrnamentProperties", "TemplateArrowOrnamentProperties", "TemplateObservationLabelProperties", "TemplateLineAxisAnnotationProperties", "TemplateAxisAnnotationValueLabelProperties", "TemplateRangePaintProperties", "MagnitudeNameProperties", "FrequencyNameProperties", "MainTitle\\FontFamily", "MainTitle\\FontSize", "MainTitle\\FontStyle", "MainTitle\\FontWeight", "MainTitle\\FontStretch", "MainTitle\\FontSource", "MainTitle\\SelectedFontUnit", "MainTitle\\SelectedFontUnitSource", "MainTitle\\TextColor", "MainTitle\\TextColorSource", "MainTitle\\Alignment", "MainTitle\\AlignmentSource", "MainTitle\\Margin", "MainTitle\\MarginSource", "Subtitle\\FontFamily", "Subtitle\\FontSize", "Subtitle\\FontStyle", "Subtitle\\FontWeight", "Subtitle\\FontStretch", "Subtitle\\FontSource", "Subtitle\\SelectedFontUnit", "Subtitle\\SelectedFontUnitSource", "Subtitle\\TextColor", "Subtitle\\TextColorSource", "Subtitle\\Alignment", "Subtitle\\AlignmentSource", "Subtitle\\Margin", "Subtitle\\MarginSource", "Copyright\\Alignment", "Copyright\\Distance", "MainScale\\FontFamily", "MainScale\\FontSize", "MainScale\\FontStyle", "MainScale\\FontWeight", "MainScale\\FontStretch", "MainScale\\FontSource", "MainScale\\SelectedFontUnit", "MainScale\\SelectedFontUnitSource", "MainScale\\TextColor", "MainScale\\TextColorSource", "MainScale\\ScaleMode", "MainScale\\ScaleModeSource", "MainScale\\ShowScaleInTitle", "MainScale\\ShowScaleInTitleSource", "MainScale\\TickMarkColor", "MainScale\\TickMarkColorSource", "MainScale\\GridLines", "MainScale\\GridLinesSource", "MainScale\\MinorGridLines", "MainScale\\MinorGridLinesSource", "MainScale\\AxisTitle", "MainScale\\AxisTitleSource", "MainScale\\ShowMinorTickMarks", "MainScale\\ShowMinorTickMarksSource", "MainScale\\MinorTickMarkDivisions", "MainScale\\MinorTickMarkDivisionsSource", "MainScale\\TickMode", "MainScale\\TickModeSource", "MainScale\\Distance", "MainScale\\DistanceSource", "AlternateScale\\FontFamily", "AlternateScale\\FontSize", "AlternateScale\\FontStyle", "AlternateScale\\FontWeight", "AlternateScale\\FontStretch", "AlternateScale\\FontSource", "AlternateScale\\SelectedFontUnit", "AlternateScale\\SelectedFontUnitSource", "AlternateScale\\TextColor", "AlternateScale\\TextColorSource", "AlternateScale\\ScaleMode", "AlternateScale\\ScaleModeSource", "AlternateScale\\ShowScaleInTitle", "AlternateScale\\ShowScaleInTitleSource", "AlternateScale\\TickMarkColor", "AlternateScale\\TickMarkColorSource", "AlternateScale\\AxisTitle", "AlternateScale\\AxisTitleSource", "AlternateScale\\ShowMinorTickMarks", "AlternateScale\\ShowMinorTickMarksSource", "AlternateScale\\MinorTickMarkDivisions", "AlternateScale\\MinorTickMarkDivisionsSource", "AlternateScale\\TickMode", "AlternateScale\\TickModeSource", "AlternateScale\\Distance", "AlternateScale\\DistanceSource", "HorizontalScale\\FontFamily", "HorizontalScale\\FontSize", "HorizontalScale\\FontStyle", "HorizontalScale\\FontWeight", "HorizontalScale\\FontStretch", "HorizontalScale\\FontSource", "HorizontalScale\\SelectedFontUnit", "HorizontalScale\\SelectedFontUnitSource", "HorizontalScale\\TextColor", "HorizontalScale\\TextColorSource", "HorizontalScale\\TickMarkColor", "HorizontalScale\\TickMarkColorSource", "HorizontalScale\\GridLines", "HorizontalScale\\GridLinesSource", "HorizontalScale\\MinorGridLines", "HorizontalScale\\MinorGridLinesSource", "HorizontalScale\\MinimumDetail", "HorizontalScale\\MinimumDetailSource", "HorizontalScale\\IncludeCentury", "HorizontalScale\\IncludeCenturySource", "HorizontalScale\\AlignToLastYear", "HorizontalScale\\AlignToLastYearSource", "HorizontalScale\\AbbreviationLevel", "HorizontalScale\\AbbreviationLevelSource", "HorizontalScale\\AxisTitle", "HorizontalScale\\AxisTitleSource", "HorizontalScale\\DisplayRangeEndMargin", "HorizontalScale\\DisplayRangeEndMarginSource", "HorizontalScale\\TickMode", "HorizontalScale\\TickModeSource", "HorizontalScale\\Spacing", "HorizontalScale\\SpacingSource", "HorizontalScale\\Distance", "HorizontalScale\\DistanceSource" };
        /// <summary>
        /// Paths that ApplyToPanes writes into each series chart pane, after excluded paths are
        /// removed and extra paths are added.
        /// </summary>
        private static readonly string[] CalendarChartGraphPanePropertyFilter = new[] { "GraphArea", "ShowLegendLabels", "ShowLegendLabelsSource", "DefaultAxisValueLabelsIsEnabled", "DefaultAxisValueLabelsIsEnabledSource", "DefaultAxisAnnotationLabelsIsEnabled", "DefaultAxisAnnotationLabelsIsEnabledSource", "MainScale\\FontFamily", "MainScale\\FontSize", "MainScale\\FontUnit", "MainScale\\FontStyle", "MainScale\\FontWeight", "MainScale\\FontStretch", "MainScale\\FontSource", "MainScale\\TextColor", "MainScale\\TextColorSource", "MainScale\\ScaleMode", "MainScale\\ScaleModeSource", "MainScale\\ShowScaleInTitle", "MainScale\\ShowScaleInTitleSource", "MainScale\\TickMarkColor", "MainScale\\TickMarkColorSource", "MainScale\\GridLines", "MainScale\\GridLinesSource", "MainScale\\MinorGridLines", "MainScale\\MinorGridLinesSource", "MainScale\\AxisTitle", "MainScale\\AxisTitleSource", "MainScale\\ShowMinorTickMarks", "MainScale\\ShowMinorTickMarksSource", "MainScale\\MinorTickMarkDivisions", "MainScale\\MinorTickMarkDivisionsSource", "MainScale\\TickMode", "MainScale\\TickModeSource", "MainScale\\Distance", "MainScale\\DistanceSource", "AlternateScale\\FontFamily", "AlternateScale\\FontSize", "AlternateScale\\FontUnit", "AlternateScale\\FontStyle", "AlternateScale\\FontWeight", "AlternateScale\\FontStretch", "AlternateScale\\FontSource", "AlternateScale\\TextColor", "AlternateScale\\TextColorSource", "AlternateScale\\ScaleMode", "AlternateScale\\ScaleModeSource", "AlternateScale\\ShowScaleInTitle", "AlternateScale\\ShowScaleInTitleSource", "AlternateScale\\TickMarkColor", "AlternateScale\\TickMarkColorSource", "AlternateScale\\AxisTitle", "AlternateScale\\AxisTitleSource", "AlternateScale\\ShowMinorTickMarks", "AlternateScale\\ShowMinorTickMarksSource", "AlternateScale\\MinorTickMarkDivisions", "AlternateScale\\MinorTickMarkDivisionsSource", "AlternateScale\\TickMode", "AlternateScale\\TickModeSource", "AlternateScale\\Distance", "AlternateScale\\DistanceSource", "HorizontalScale\\GridLines", "HorizontalScale\\GridLinesSource", "HorizontalScale\\MinorGridLines", "HorizontalScale\\MinorGridLinesSource", "Legend\\ShowLegendLabels", "Legend\\ShowLegendLabelsSource", "Subtitle\\FontFamily", "Subtitle\\FontSize", "Subtitle\\FontUnit", "Subtitle\\FontStyle", "Subtitle\\FontWeight", "Subtitle\\FontStretch", "Subtitle\\FontSource", "Subtitle\\TextColor", "Subtitle\\TextColorSource", "Subtitle\\Alignment", "Subtitle\\AlignmentSource", "Subtitle\\Margin", "Subtitle\\MarginSource" };
        /// <summary>
        /// Renames pane paths between chart level and pane level. For example, the chart's
        /// "HorizontalScale\\GridLines" is written to a pane as
        /// "VerticalGridLines\\MajorGridLines". "Subtitle" maps to itself, so that name stays the
        /// same.
        /// </summary>
        private static readonly IDictionary<string, string> CalendarChartGraphPanePropertyMap = new Dictionary<string, string> { { "HorizontalScale\\GridLines", "VerticalGridLines\\MajorGridLines" }, { "HorizontalScale\\GridLinesSource", "VerticalGridLines\\MajorGridLinesSource" }, { "HorizontalScale\\MinorGridLines", "VerticalGridLines\\MinorGridLines" }, { "HorizontalScale\\MinorGridLinesSource", "VerticalGridLines\\MinorGridLinesSource" }, { "Legend\\ShowLegendLabels", "ShowLegendLabels" }, { "Legend\\ShowLegendLabelsSource", "ShowLegendLabelsSource" }, { "Subtitle", "Subtitle" } };
        /// <summary>
        /// Scatter counterpart of the series filter, with HorizontalValueScale in place of
        /// HorizontalScale; also the filter given to a ScatterChart entry derived from series data.
        /// </summary>
        private static readonly string[] ScatterChartGraphPropertyFilter = new[] { "AnimationDelay", "AnimationDuration", "AnimationEndDelay", "ShowValuesOnHover", "AnimateState", "AnimationDelaySource", "AnimationDurationSource", "AnimationEndDelaySource", "ShowValuesOnHoverSource", "AnimateStateSource", "Background", "BackgroundSource", "BackgroundColor", "DefaultFontFamily", "DefaultFontFamilySource", "BorderColor", "BorderColorSource", "BorderWidth", "BorderWidthSource", "BorderRounding", "BorderRoundingSource", "BorderPadding", "BorderPaddingSource", "GraphArea", "DefaultAxisValueLabelsIsEnabled", "DefaultAxisValueLabelsIsEnabledSource", "DefaultHorizontalAxisValueLabelsIsEnabled", "DefaultHorizontalAxisValueLabelsIsEnabledSource", "DefaultAxisAnnotationLabelsIsEnabled", "DefaultAxisAnnotationLabelsIsEnabledSource", "PaneMargin", "PaneMarginSource", "MinimumIndentationLeft", "MinimumIndentationLeftSource", "MinimumIndentationRight", "MinimumIndentationRightSource", "Legend\\Location", "Legend\\LocationSource", "Legend\\ShowAnalysisInLegend", "Legend\\ShowAnalysisInLegendSource", "Legend\\ShowLegend", "Legend\\ShowLegendSource", "Legend\\ShowLegendLabels", "Legend\\ShowLegendLabelsSource", "Legend\\Background", "Legend\\BackgroundSource", "Legend\\BackgroundColor", "Legend\\TextColor", "Legend\\TextColorSource", "Legend\\FontFamily", "Legend\\FontSize", "Legend\\FontUnit", "Legend\\FontStyle", "Legend\\FontWeight", "Legend\\FontStretch", "Legend\\FontSource", "Legend\\BorderColor", "Legend\\BorderColorSource", "Legend\\BorderWidth", "Legend\\BorderWidthSource", "Legend\\BorderRounding", "Legend\\BorderRoundingSource", "Legend\\LayoutMode", "Legend\\LayoutModeSource", "Legend\\Alignment", "Legend\\AlignmentSource", "Legend\\VerticalFit", "Legend\\VerticalFitSource", "Legend\\HorizontalFit", "Legend\\HorizontalFitSource", "Legend\\Top", "Legend\\TopSource", "Legend\\Left", "Legend\\LeftSource", "Legend\\Right", "Legend\\RightSource", "Legend\\Bottom", "Legend\\BottomSource", "Legend\\Margin", "Legend\\MarginSource", "Legend\\IsReversed", "Legend\\IsReversedSource", "Legend\\Distance", "Legend\\DistanceSource", "Legend\\Spacing", "Legend\\SpacingSource", "Legend\\SampleSize", "Legend\\SampleSizeSource", "Legend\\SampleWidth", "Legend\\SampleWidthSource", "Legend\\HideForecast", "Legend\\HideForecastSource", "Copyright", "ToolTipStyle", "LocaleName", "LocaleNameSource", "RightAxisDesignator", "RightAxisDesignatorSource", "LeftAxisDesignator", "LeftAxisDesignatorSource", "ThousandSeparator", "ThousandSeparatorSource", "Variables", "TemplateGraphProperties1", "TemplateGraphProperties2", "TemplateGraphProperties3", "TemplateGraphProperties4", "TemplateGraphProperties5", "TemplateGraphProperties6", "TemplateGraphProperties7", "TemplateGraphProperties8", "TemplateTextBoxOrnamentProperties", "TemplateObservationLabelProperties", "TemplateLineOrnamentProperties", "TemplateArrowOrnamentProperties", "TemplateLineAxisAnnotationProperties", "TemplateAxisAnnotationValueLabelProperties", "TemplateRangePaintProperties", "MagnitudeNameProperties", "MainTitle\\FontFamily", "MainTitle\\FontSize", "MainTitle\\FontUnit", "MainTitle\\FontStyle", "MainTitle\\FontWeight", "MainTitle\\FontStretch", "MainTitle\\FontSource", "MainTitle\\TextColor", "MainTitle\\TextColorSource", "MainTitle\\Alignment", "MainTitle\\AlignmentSource", "MainTitle\\Margin", "MainTitle\\MarginSource", "Subtitle\\FontFamily", "Subtitle\\FontSize", "Subtitle\\FontUnit", "Subtitle\\FontStyle", "Subtitle\\FontWeight", "Subtitle\\FontStretch", "Subtitle\\FontSource", "Subtitle\\TextColor", "Subtitle\\TextColorSource", "Subtitle\\Alignment", "Subtitle\\AlignmentSource", "Subtitle\\Margin", "Subtitle\\MarginSource", "Copyright\\Alignment", "Copyright\\Distance", "MainScale\\FontFamily", "MainScale\\FontSize", "MainScale\\FontUnit", "MainScale\\FontStyle", "MainScale\\FontWeight", "MainScale\\FontStretch", "MainScale\\FontSource", "MainScale\\TextColor", "MainScale\\TextColorSource", "MainScale\\ScaleMode", "MainScale\\ScaleModeSource", "MainScale\\ShowScaleInTitle", "MainScale\\ShowScaleInTitleSource", "MainScale\\TickMarkColor", "MainScale\\TickMarkColorSource", "MainScale\\GridLines", "MainScale\\GridLinesSource", "MainScale\\MinorGridLines", "MainScale\\MinorGridLinesSource", "MainScale\\AxisTitle", "MainScale\\AxisTitleSource", "MainScale\\ShowMinorTickMarks", "MainScale\\ShowMinorTickMarksSource", "MainScale\\MinorTickMarkDivisions", "MainScale\\MinorTickMarkDivisionsSource", "MainScale\\TickMode", "MainScale\\TickModeSource", "MainScale\\Distance", "MainScale\\DistanceSource", "AlternateScale\\FontFamily", "AlternateScale\\FontSize", "AlternateScale\\FontUnit", "AlternateScale\\FontStyle", "AlternateScale\\FontWeight", "AlternateScale\\FontStretch", "AlternateScale\\FontSource", "AlternateScale\\TextColor", "AlternateScale\\TextColorSource", "AlternateScale\\ScaleMode", "AlternateScale\\ScaleModeSource", "AlternateScale\\ShowScaleInTitle", "AlternateScale\\ShowScaleInTitleSource", "AlternateScale\\TickMarkColor", "AlternateScale\\TickMarkColorSource", "AlternateScale\\AxisTitle", "AlternateScale\\AxisTitleSource", "AlternateScale\\ShowMinorTickMarks", "AlternateScale\\ShowMinorTickMarksSource", "AlternateScale\\MinorTickMarkDivisions", "AlternateScale\\MinorTickMarkDivisionsSource", "AlternateScale\\TickMode", "AlternateScale\\TickModeSource", "AlternateScale\\Distance", "AlternateScale\\DistanceSource", "HorizontalValueScale\\FontFamily", "HorizontalValueScale\\FontSize", "HorizontalValueScale\\FontUnit", "HorizontalValueScale\\FontStyle", "HorizontalValueScale\\FontWeight", "HorizontalValueScale\\FontStretch", "HorizontalValueScale\\FontSource", "HorizontalValueScale\\TextColor", "HorizontalValueScale\\TextColorSource", "HorizontalValueScale\\TickMarkColor", "HorizontalValueScale\\TickMarkColorSource", "HorizontalValueScale\\GridLines", "HorizontalValueScale\\GridLinesSource", "HorizontalValueScale\\MinorGridLines", "HorizontalValueScale\\MinorGridLinesSource", "HorizontalValueScale\\AxisTitle", "HorizontalValueScale\\AxisTitleSource", "HorizontalValueScale\\ScaleMode", "HorizontalValueScale\\ScaleModeSource", "HorizontalValueScale\\TickMode", "HorizontalValueScale\\TickModeSource", "HorizontalValueScale\\Distance", "HorizontalValueScale\\DistanceSource" };
        private static readonly string[] ScatterChartGraphPanePropertyFilter = new[] { "GraphArea", "DefaultAxisValueLabelsIsEnabled", "DefaultAxisValueLabelsIsEnabledSource", "DefaultAxisAnnotationLabelsIsEnabled", "DefaultAxisAnnotationLabelsIsEnabledSource", "MainScale\\FontFamily", "MainScale\\FontSize", "MainScale\\FontUnit", "MainScale\\FontStyle", "MainScale\\FontWeight", "MainScale\\FontStretch", "MainScale\\FontSource", "MainScale\\TextColor", "MainScale\\TextColorSource", "MainScale\\ScaleMode", "MainScale\\ScaleModeSource", "MainScale\\ShowScaleInTitle", "MainScale\\ShowScaleInTitleSource", "MainScale\\TickMarkColor", "MainScale\\TickMarkColorSource", "MainScale\\GridLines", "MainScale\\GridLinesSource", "MainScale\\MinorGridLines", "MainScale\\MinorGridLinesSource", "MainScale\\AxisTitle", "MainScale\\AxisTitleSource", "MainScale\\ShowMinorTickMarks", "MainScale\\ShowMinorTickMarksSource", "MainScale\\MinorTickMarkDivisions", "MainScale\\MinorTickMarkDivisionsSource", "MainScale\\TickMode", "MainScale\\TickModeSource", "MainScale\\Distance", "MainScale\\DistanceSource", "AlternateScale\\FontFamily", "AlternateScale\\FontSize", "AlternateScale\\FontUnit", "AlternateScale\\FontStyle", "AlternateScale\\FontWeight", "AlternateScale\\FontStretch", "AlternateScale\\FontSource", "AlternateScale\\TextColor", "AlternateScale\\TextColorSource", "AlternateScale\\ScaleMode", "AlternateScale\\ScaleModeSource", "AlternateScale\\ShowScaleInTitle", "AlternateScale\\ShowScaleInTitleSource", "AlternateScale\\TickMarkColor", "AlternateScale\\TickMarkColorSource", "AlternateScale\\AxisTitle", "AlternateScale\\AxisTitleSource", "AlternateScale\\ShowMinorTickMarks", "AlternateScale\\ShowMinorTickMarksSource", "AlternateScale\\MinorTickMarkDivisions", "AlternateScale\\MinorTickMarkDivisionsSource", "AlternateScale\\TickMode", "AlternateScale\\TickModeSource", "AlternateScale\\Distance", "AlternateScale\\DistanceSource", "HorizontalValueScale\\GridLines", "HorizontalValueScale\\GridLinesSource", "HorizontalValueScale\\MinorGridLines", "HorizontalValueScale\\MinorGridLinesSource", "Legend\\ShowLegendLabels", "Legend\\ShowLegendLabelsSource", "Subtitle\\FontFamily", "Subtitle\\FontSize", "Subtitle\\FontUnit", "Subtitle\\FontStyle", "Subtitle\\FontWeight", "Subtitle\\FontStretch", "Subtitle\\FontSource", "Subtitle\\TextColor", "Subtitle\\TextColorSource", "Subtitle\\Alignment", "Subtitle\\AlignmentSource", "Subtitle\\Margin", "Subtitle\\MarginSource" };
        /// <summary>
        /// Scatter counterpart of the series pane map, sending HorizontalValueScale grid lines to
        /// VerticalValueGridLines.
        /// </summary>
        private static readonly IDictionary<string, string> ScatterChartGraphPanePropertyMap = new Dictionary<string, string> { { "HorizontalValueScale\\GridLines", "VerticalValueGridLines\\MajorGridLines" }, { "HorizontalValueScale\\GridLinesSource", "VerticalValueGridLines\\MajorGridLinesSource" }, { "HorizontalValueScale\\MinorGridLines", "VerticalValueGridLines\\MinorGridLines" }, { "HorizontalValueScale\\MinorGridLinesSource", "VerticalValueGridLines\\MinorGridLinesSource" }, { "Legend\\ShowLegendLabels", "ShowLegendLabels" }, { "Legend\\ShowLegendLabelsSource", "ShowLegendLabelsSource" }, { "Subtitle", "Subtitle" } };
        /// <summary>
        /// Top-level keys copied from an ordinal bar chart; each names a whole subtree, so the
        /// entire subtree is taken.
        /// </summary>
        private static readonly string[] BarChartGraphPropertyFilter = new[] { "ColumnSeparatorTemplate", "GraphColumnTemplate", "TextColumnTemplate", "SymbolColumnTemplate", "GraphTemplate1", "GraphTemplate2", "GraphTemplate3", "GraphTemplate4", "GraphTemplate5", "GraphTemplate6", "GraphTemplate7", "GraphTemplate8", "Template", "Variables" };
        private static readonly string[] PieChartGraphPropertyFilter = new[] { "GraphTemplate1", "GraphTemplate2", "GraphTemplate3", "GraphTemplate4", "GraphTemplate5", "GraphTemplate6", "GraphTemplate7", "GraphTemplate8", "Template", "Variables" };
        /// <summary>
        /// Only the Template subtree is copied from a binder.
        /// </summary>
        private static readonly string[] BinderPropertyFilter = new[] { "Template" };
        /// <summary>
        /// Appended to the series filter when a version 0 document is upgraded.
        /// </summary>
        private static readonly string[] SeriesChartFilterProperties = new[] { "MainScale\\AxisTitle", "AlternateScale\\AxisTitle", "HorizontalScale\\AxisTitle" };
        /// <summary>
        /// Appended to the series and scatter filters when a document older than version 6 is
        /// upgraded.
        /// </summary>
        private static readonly string[] ScatterChartFilterProperties = new[] { "Legend\\SampleSize" };
        /// <summary>
        /// Path of the subtree whose channels receive pane properties.
        /// </summary>
        private static readonly string[] ChartParts = new[] { "Panes" };
        private readonly IConverter m_converter;
        private readonly IDocumentUpgrade m_upgrade;
        private readonly Func<IDocumentStringStore> m_stringStoreFactory;
        private readonly IApplicationInformation m_applicationInformation;
        /// <summary>
        /// One entry per target: the stylesheet's property tree and the paths it applies. The data
        /// constructor fills all five targets. The XML route always fills bar, pie and binder, and
        /// series and scatter only as the document and the upgrade provide them.
        /// </summary>
        private readonly Dictionary<StyleSheetTarget, ( ImmutableSearchTree<string, object> data, IEnumerable<string> propertyFilter)> m_extractedData;

        /// <summary>
        /// The container must hold a StylesheetDocument element, or LoadFromXmlDocument throws.
        /// </summary>
        public AnalysisStyleSheet(XContainer document, IConverter converter, IDocumentUpgrade upgrade, IApplicationInformation applicationInformation, Func<IDocumentStringStore> stringStoreFactory)
        {
            m_converter = converter;
            m_upgrade = upgrade;
            m_stringStoreFactory = stringStoreFactory;
            m_applicationInformation = applicationInformation;
            m_extractedData = new Dictionary<StyleSheetTarget, (ImmutableSearchTree<string, object> data, IEnumerable<string> propertyFilter)>();

            // Loading runs last, after every field it uses has been set.
            LoadFromXmlDocument(document);
        }

        public AnalysisStyleSheet(IEnumerable<AnalysisProperties> data, IConverter converter, IDocumentUpgrade upgrade, IApplicationInformation applicationInformation, Func<IDocumentStringStore> stringStoreFactory)
        {
            m_converter = converter;
            m_extractedData = new Dictionary<StyleSheetTarget, (ImmutableSearchTree<string, object> data, IEnumerable<string> propertyFilter)>();
            m_upgrade = upgrade;
            m_stringStoreFactory = stringStoreFactory;
            m_applicationInformation = applicationInformation;

            // Each analysis must map to a different target. For example, a TimeChart and a
            // CategoryChart both map to SeriesChart, and the second Add throws.
            foreach (var analysisProperty in data)
            {
                // The Analysis property decides both the target and which filter list cuts down
                // the tree.
                var analysisName = analysisProperty.GetProperty<string>("Analysis", m_converter);
                if (analysisName == null)
                {
                    // The exception carries the whole input sequence as its actual value, not the
                    // one analysis that failed.
                    throw new ArgumentOutOfRangeException(nameof(data), data, "Required property AnalysisName missing for one or more analysis.");
                }

                var target = GetTarget(analysisName);
                var analysisPropertyStore = ImmutableSearchTree<string, object>.Empty;

                // "Analysis" is appended so the copied tree still records its analysis name.
                foreach (var filterProperty in GetPropertyFilter(analysisName).Concat(new[] { "Analysis" }))
                {
                    var parts = filterProperty.Split(StyleSheetPropertySeparator);
                    // A null value means the path is absent in the source; such paths are left out
                    // of the copy rather than stored as empty.
                    var value = GetNestedValue((ImmutableSearchTree<string, object>) analysisProperty.ManuscriptPropertyStore, parts);
                    if (value != null)
                    {
                        // The stack collects the existing node at each level of the path, starting
                        // with the root. Levels that do not exist yet get an empty tree.
                        var stack = new Stack<object>();
                        object current = analysisPropertyStore;
                        stack.Push(current);
                        foreach (string part in parts.Take(parts.Length - 1))
                        {
                            if (((ImmutableSearchTree<string, object>) current).TryGetValue(part, out current))
                            {
                                stack.Push(current);
                            }
                            else
                            {
                                stack.Push(ImmutableSearchTree<string, object>.Empty);
                            }
                        }
                        // Pops from the deepest node outward, so each node gets the rebuilt child
                        // under its key. For "Legend\\Location", Location is first added to the
                        // Legend node, and that node is then added to the root under "Legend".
                        foreach (string part in parts.Reverse())
                        {
                            value = ((ImmutableSearchTree<string, object>) stack.Pop()).AddOrReplace(part, value);
                        }
                        // After the last pop, value holds the new root tree, which replaces the
                        // store for the next path.
                        analysisPropertyStore = (ImmutableSearchTree<string, object>) value;
                    }
                }

                // The filter stored with the tree is the analysis's list without "Analysis", so
                // later Apply calls do not overwrite the destination's analysis name.
                m_extractedData.Add(target, (analysisPropertyStore, GetPropertyFilter(analysisName)));
            }

            // When both series and scatter are missing, this call first adds an empty TimeChart
            // entry. The next check then finds SeriesChart and derives the scatter entry from it.
            if (!m_extractedData.ContainsKey(StyleSheetTarget.SeriesChart))
            {
                CreateCalendarDataFromScatterData();
            }

            if (!m_extractedData.ContainsKey(StyleSheetTarget.ScatterChart))
            {
                CreateScatterDataFromCalendarData();
            }

            if (!m_extractedData.ContainsKey(StyleSheetTarget.BarChart))
            {
                // An empty filter means Apply copies no top-level paths for this target; only
                // unpinning and the variables step can still change the destination.
                var emptyBarChartData = ImmutableSearchTree<string, object>.Empty.Add("Analysis", "OrdinalBarChart");
                m_extractedData.Add(StyleSheetTarget.BarChart, (emptyBarChartData, Array.Empty<string>()));
            }

            if (!m_extractedData.ContainsKey(StyleSheetTarget.PieChart))
            {
                var emptyPieChartData = ImmutableSearchTree<string, object>.Empty.Add("Analysis", "OrdinalPieChart");
                m_extractedData.Add(StyleSheetTarget.PieChart, (emptyPieChartData, Array.Empty<string>()));
            }

            if (!m_extractedData.ContainsKey(StyleSheetTarget.Binder))
            {
                var emptyBinderChartData = ImmutableSearchTree<string, object>.Empty.Add("Analysis", "Binder");
                m_extractedData.Add(StyleSheetTarget.Binder, (emptyBinderChartData, Array.Empty<string>()));
            }
        }

        /// <summary>
        /// Steps run in a fixed order: read the version, load every settings element, upgrade them
        /// all, then resolve strings. String resolution therefore sees upgraded trees.
        /// </summary>
        public void LoadFromXml(XElement document)
        {
            // A missing Version element counts as 0, which selects the oldest upgrade steps.
            // Non-numeric text makes the explicit int? conversion throw.
            var suggestedVersion = (int?) document.Element(DocumentXmlNamespace + "Version") ?? 0;

            // Development builds never set SuggestedVersion, so it stays null for them.
            if (!m_applicationInformation.IsDevelopmentBuild)
            {
                if (Version.TryParse((string) document.Element(DocumentXmlNamespace + "SuggestedVersion"),
                    out var minimumVersion))
                {
                    // SuggestedVersion is only set when this client is older than the version the
                    // document asks for; an unparsable value is ignored.
                    if (m_applicationInformation.ClientApplicationVersion < minimumVersion)
                    {
                        SuggestedVersion = minimumVersion;
                    }
                }
            }

            foreach (var analysisSettingsElement in document.Elements(DocumentXmlNamespace + "AnalysisSettings"))
            {
                // A missing Target attribute means SeriesChart.
                var targetAttribute = analysisSettingsElement.Attribute(DocumentXmlNamespace + "Target");
                var target = StyleSheetTarget.SeriesChart;
                if (targetAttribute != null)
                {
                    // Enum.Parse throws on a target name it does not know, so the whole load fails
                    // for an unknown AnalysisSettings target.
                    target = (StyleSheetTarget) Enum.Parse(typeof(StyleSheetTarget), targetAttribute.Value);
                }

                LoadAnalysisSettings(analysisSettingsElement, target);
            }

            foreach (var analysisSettingsElement in document.Elements(DocumentXmlNamespace + "AnalysisSettings2"))
            {
                var targetAttribute = analysisSettingsElement.Attribute(DocumentXmlNamespace + "Target");
                var target = StyleSheetTarget.SeriesChart;
                // Unlike the loop above, an AnalysisSettings2 element with an unknown target is
                // skipped and the load goes on.
                if (targetAttribute == null || Enum.TryParse(targetAttribute.Value, out target))
                {
                    LoadAnalysisSettings(analysisSettingsElement, target);
                }
            }

            // Upgrade also adds any missing bar, pie and binder entries and copies line ornament
            // templates into arrow templates.
            Upgrade(suggestedVersion);

            var stringStore = m_stringStoreFactory();
            // Conversion only runs when the document's string store was populated; otherwise the
            // trees are kept as loaded.
            if (stringStore.PopulateStoreFromDocument(document))
            {
                // ToArray snapshots the keys, because entries are reassigned inside the loop.
                foreach (var target in m_extractedData.Keys.ToArray())
                {
                    var data = m_extractedData[target];
                    // The tree is wrapped only so the string store can work on it. The converted
                    // store is read back from the wrapper, and the filter is carried over
                    // unchanged.
                    var analysisProperties = new AnalysisProperties(Guid.Empty, data.data);
                    stringStore.ConvertPropertiesToString(analysisProperties);
                    m_extractedData[target] = ((ImmutableSearchTree<string, object>) analysisProperties.ManuscriptPropertyStore, data.propertyFilter.AsList());
                }
            }
        }

        /// <summary>
        /// Applies this stylesheet to one analysis of a manuscript model, with no type mapping,
        /// then writes the changed properties back to the model.
        /// </summary>
        public void Apply(Analytics.Document.ManuscriptDataModel manuscriptDataModel, Guid analysisId, bool unpinProperties, bool excludeVariables)
        {
            var source = manuscriptDataModel.GetAnalysisProperties(analysisId);

            // The "Analysis" property of the stored analysis picks the target. Variables are
            // removed and reset only when excludeVariables is set.
            ApplyToAnalysisProperties(source, new NullTypeMapper(), unpinProperties, excludeVariables);

            manuscriptDataModel.UpdateManuscriptProperties(source);
        }

        private void LoadAnalysisSettings(XElement analysisSettingsElement, StyleSheetTarget target)
        {
            // Both Properties and UsedProperties are required; a settings element missing either
            // one makes ElementOrThrow fail.
            var data = AnalysisProperties.DeserializeAnalysisProperties(analysisSettingsElement.ElementOrThrow(AnalysisPropertiesTree.DocumentXmlNamespace + "Properties"));
            var propertyFilter = analysisSettingsElement
                .ElementOrThrow(DocumentXmlNamespace + "UsedProperties")
                .Elements(DocumentXmlNamespace + "Name")
                .Select(x => x.Value)
                .ToList();
            // The stored analysis name is fixed by the target, not read from the document. For
            // example, a SeriesChart entry is always named "TimeChart", even if it came from a
            // category chart.
            var analysis = target switch
            {
                StyleSheetTarget.SeriesChart => "TimeChart",
                StyleSheetTarget.ScatterChart => "ScatterChart",
                StyleSheetTarget.BarChart => "OrdinalBarChart",
                StyleSheetTarget.PieChart => "OrdinalPieChart",
                StyleSheetTarget.Binder => "Binder",
                _ => throw new ArgumentOutOfRangeException(nameof(target), target, "Unknown StyleSheetTarget.")
            };

            // Add throws when the document holds two settings elements for the same target.
            m_extractedData.Add(target, (data.AddOrReplace("Analysis", analysis), propertyFilter));
        }

        private void Upgrade(int fromVersion)
        {
            // For version 0 this replaces any ScatterChart entry loaded from the document with one
            // derived from the series data. If no series data was loaded, it adds an empty scatter
            // entry instead.
            if (fromVersion == 0)
            {
                // We need to make sure we do this before upgrading the data for the new definition.

                CreateScatterDataFromCalendarData();
            }

            // ToArray snapshots the keys so entries can be reassigned while looping.
            foreach (var target in m_extractedData.Keys.ToArray())
            {
                var data = m_extractedData[target];
                var analysisProperties = new AnalysisProperties(Guid.Empty, data.data);
                // The upgrader changes the wrapper in place; the result is read back from its
                // ManuscriptPropertyStore below.
                m_upgrade.Upgrade(fromVersion, analysisProperties);
                var propertyFilter = data.propertyFilter;
                // Filters only grow here. A version 0 series entry gains the three axis title
                // paths, and, because 0 is below 6, also Legend\\SampleSize.
                if (fromVersion == 0 && target == StyleSheetTarget.SeriesChart)
                {
                    propertyFilter = propertyFilter.Concat(SeriesChartFilterProperties);
                }
                if (fromVersion < 6)
                {
                    if (target == StyleSheetTarget.ScatterChart || target == StyleSheetTarget.SeriesChart)
                    {
                        propertyFilter = propertyFilter.Concat(ScatterChartFilterProperties);
                    }
                }

                // Paths already in the filter may now appear twice; ApplyToAnalysisProperties
                // drops repeats through Except.
                m_extractedData[target] = ((ImmutableSearchTree<string, object>) analysisProperties.ManuscriptPropertyStore, propertyFilter.AsList());
            }

            // Defaults are added after the upgrade loop, so they never pass through the upgrader;
            // they hold only the analysis name.
            if (!m_extractedData.ContainsKey(StyleSheetTarget.BarChart))
            {
                var emptyBarChartData = ImmutableSearchTree<string, object>.Empty.Add("Analysis", "OrdinalBarChart");
                m_extractedData.Add(StyleSheetTarget.BarChart, (emptyBarChartData, Array.Empty<string>()));
            }

            if (!m_extractedData.ContainsKey(StyleSheetTarget.PieChart))
            {
                var emptyPieChartData = ImmutableSearchTree<string, object>.Empty.Add("Analysis", "OrdinalPieChart");
                m_extractedData.Add(StyleSheetTarget.PieChart, (emptyPieChartData, Array.Empty<string>()));
            }

            if (!m_extractedData.ContainsKey(StyleSheetTarget.Binder))
            {
                var emptyBinderChartData = ImmutableSearchTree<string, object>.Empty.Add("Analysis", "Binder");
                m_extractedData.Add(StyleSheetTarget.Binder, (emptyBinderChartData, Array.Empty<string>()));
            }

            // Runs on every load, last, once the series and scatter entries have been upgraded.
            CopyTemplateLinePropertiesToTemplateArrowProperties();
        }

        /// <summary>
        /// For the series and scatter entries, seeds arrow ornament templates from line ornament
        /// templates and makes the filter include the arrow border colour and width.
        /// </summary>
        void CopyTemplateLinePropertiesToTemplateArrowProperties()
        {
            void Copy(StyleSheetTarget target, string analysisName)
            {
                // Targets that were never loaded or derived are skipped.
                if (!m_extractedData.TryGetValue(target, out var data)) return;
                // Only an exact "TemplateArrowOrnamentProperties" entry counts. The built-in
                // series and scatter filters contain it, so entries built from those filters are
                // left alone.
                if (m_extractedData[target].propertyFilter.Any(f => f == "TemplateArrowOrnamentProperties")) return;

                var propertyStore = data.data;
                // A missing line template leaves the tree without an arrow template, but the two
                // arrow paths are still added to the filter below.
                if (propertyStore.TryGetValue("TemplateLineOrnamentProperties", out var nestedValue))
                {
                    propertyStore = propertyStore.AddOrReplace("TemplateArrowOrnamentProperties", nestedValue!);
                }

                var propertyFilter = m_extractedData[target].propertyFilter.Append("TemplateArrowOrnamentProperties\\BorderColor").Append("TemplateArrowOrnamentProperties\\BorderWidth");

                // The analysis name is set again, so the entry keeps its canonical name.
                m_extractedData[target] = (propertyStore.AddOrReplace("Analysis", analysisName), propertyFilter);
            }

            Copy(StyleSheetTarget.SeriesChart, "TimeChart");
            Copy(StyleSheetTarget.ScatterChart, "ScatterChart");
        }

        /// <summary>
        /// Builds the ScatterChart entry from the SeriesChart entry, or adds an empty one if there
        /// is no series entry. The derived entry always gets the full built-in scatter filter, not
        /// the series filter.
        /// </summary>
        private void CreateScatterDataFromCalendarData()
        {
            if (!m_extractedData.TryGetValue(StyleSheetTarget.SeriesChart, out var calendarChartData))
            {
                // Add throws if a ScatterChart entry already exists.
                m_extractedData.Add(StyleSheetTarget.ScatterChart, (ImmutableSearchTree<string, object>.Empty.Add("Analysis", "ScatterChart"), ScatterChartGraphPropertyFilter));
                return;
            }

            var propertyStore = calendarChartData.data;
            // The eight per-graph template subtrees, TemplateGraphProperties1 to
            // TemplateGraphProperties8, are not carried over.
            for (var i = 1; i <= 8; i++)
            {
                propertyStore = propertyStore.RemoveIfExists("TemplateGraphProperties" + i);
            }

            // The series horizontal scale subtree moves under the key the scatter filter uses for
            // its horizontal value axis.
            if (propertyStore.TryGetValue("HorizontalScale", out var nestedValue))
            {
                propertyStore = propertyStore.Remove("HorizontalScale");
                propertyStore = propertyStore.Add("HorizontalValueScale", nestedValue);
            }

            // The indexer replaces any existing ScatterChart entry.
            m_extractedData[StyleSheetTarget.ScatterChart] = (propertyStore.AddOrReplace("Analysis", "ScatterChart"), ScatterChartGraphPropertyFilter);
        }

        /// <summary>
        /// Mirror of CreateScatterDataFromCalendarData: builds the SeriesChart entry from scatter
        /// data, renaming HorizontalValueScale back to HorizontalScale and using the built-in
        /// series filter.
        /// </summary>
        private void CreateCalendarDataFromScatterData()
        {
            if (!m_extractedData.TryGetValue(StyleSheetTarget.ScatterChart, out var scatterChartData))
            {
                // Add throws if a SeriesChart entry already exists.
                m_extractedData.Add(StyleSheetTarget.SeriesChart, (ImmutableSearchTree<string, object>.Empty.Add("Analysis", "TimeChart"), CalendarChartGraphPropertyFilter));
                return;
            }

            var propertyStore = scatterChartData.data;
            for (var i = 1; i <= 8; i++)
            {
                propertyStore = propertyStore.RemoveIfExists("TemplateGraphProperties" + i);
            }

            if (propertyStore.TryGetValue("HorizontalValueScale", out var nestedValue))
            {
                propertyStore = propertyStore.Remove("HorizontalValueScale");
                propertyStore = propertyStore.Add("HorizontalScale", nestedValue);
            }

            // The indexer replaces any existing SeriesChart entry.
            m_extractedData[StyleSheetTarget.SeriesChart] = (propertyStore.AddOrReplace("Analysis", "TimeChart"), CalendarChartGraphPropertyFilter);
        }

        /// <summary>
        /// Every one of the five targets must have an entry, because each is read with the indexer
        /// and a missing key throws.
        /// </summary>
        public void SaveToXml(XElement document)
        {
            // One string store is shared by all targets; each target adds its references to it
            // before the store element is written.
            var documentStringStore = new WpfDocumentStringStore();

            // Saved documents record version 15, so the version 0 and below-6 upgrade steps do not
            // run again when they are reloaded.
            document.Add(new XElement(DocumentXmlNamespace + "Version", 15));

            // Series and scatter go into AnalysisSettings, which LoadFromXml reads with
            // Enum.Parse.
            foreach (var target in new[] { StyleSheetTarget.SeriesChart, StyleSheetTarget.ScatterChart })
            {
                var settingsElement = new XElement(DocumentXmlNamespace + "AnalysisSettings");
                PopulateAnalysisSettings(settingsElement, target, m_extractedData[target], documentStringStore);
                document.Add(settingsElement);
            }

            // Bar, pie and binder go into AnalysisSettings2, whose unknown targets LoadFromXml
            // skips instead of failing.
            foreach (var target in new[] { StyleSheetTarget.BarChart, StyleSheetTarget.PieChart, StyleSheetTarget.Binder })
            {
                var settingsElement = new XElement(DocumentXmlNamespace + "AnalysisSettings2");
                PopulateAnalysisSettings(settingsElement, target, m_extractedData[target], documentStringStore);
                document.Add(settingsElement);
            }

            // Only a top-level Variables key in the series tree makes the document ask for
            // DocumentUpgrade.VariableVersion. LoadFromXml compares that value with the client
            // version.
            if (m_extractedData[StyleSheetTarget.SeriesChart].data.ContainsKey("Variables"))
            {
                document.Add(new XElement(DocumentXmlNamespace + "SuggestedVersion", DocumentUpgrade.VariableVersion));
            }

            // The store element is added last, after every target has filled the store.
            document.Add(documentStringStore.CreateStoreElement());
        }

        /// <summary>
        /// Writes one target as namespace declarations, a Target attribute, the serialized property
        /// tree and the list of used paths.
        /// </summary>
        private void PopulateAnalysisSettings(XElement settingsElement, StyleSheetTarget target, (ImmutableSearchTree<string, object> data, IEnumerable<string> propertyFilter) pair, WpfDocumentStringStore documentStringStore)
        {
            // Declaring these prefixes on each settings element gives its serialized content short
            // prefixes to use.
            settingsElement.Add(new XAttribute(XNamespace.Xmlns + "i", XElementExtensions.SchemaInstanceXmlNamespace));
            settingsElement.Add(new XAttribute(XNamespace.Xmlns + "a", XElementExtensions.SchemaXmlNamespace));
            settingsElement.Add(new XAttribute(XNamespace.Xmlns + "w", XElementExtensions.WsdlTypeXmlNamespace));
            settingsElement.Add(new XAttribute(XNamespace.Xmlns + "m", AnalysisPropertiesTree.DocumentXmlNamespace));
            // The enum is written by name, which is the form Enum.Parse and Enum.TryParse read
            // back.
            settingsElement.Add(new XAttribute(DocumentXmlNamespace + "Target", target));

            // AdjustForLegacy needs a version passed by reference; the value it produces is not
            // used.
            var ignoredDocumentVersion = new Version();
            // Legacy adjustment and reference conversion work on this wrapper only; they replace
            // the store inside it and leave the stored entry as it is.
            var analysisProperties = new AnalysisProperties(Guid.Empty, pair.data);
            m_upgrade.AdjustForLegacy(analysisProperties, ref ignoredDocumentVersion);
            documentStringStore.ConvertPropertiesToReferences(analysisProperties);

            // The adjusted tree with string references is what gets serialized.
            settingsElement.Add(AnalysisProperties.SerializeAnalysisProperties((ImmutableSearchTree<string, object>) analysisProperties.ManuscriptPropertyStore, m_converter));

            // Paths are written in filter order, including any repeats added by Upgrade.
            var propertyFilterElement = new XElement(DocumentXmlNamespace + "UsedProperties");
            foreach (var property in pair.propertyFilter)
            {
                var settingElement = new XElement(DocumentXmlNamespace + "Name", property);
                propertyFilterElement.Add(settingElement);
            }
            settingsElement.Add(propertyFilterElement);
        }

        public XDocument SaveToXmlDocument()
        {
            return new XDocument(SaveToXmlElement());
        }

        public XElement SaveToXmlElement()
        {
            // The doc prefix is declared on the root, and redundant declarations are then removed
            // from the finished tree.
            var element = new XElement(DocumentXmlNamespace + "StylesheetDocument");
            element.Add(new XAttribute(XNamespace.Xmlns + "doc", DocumentXmlNamespace));
            SaveToXml(element);
            element.RemoveRedundantNamespaces();
            return element;
        }

        private void LoadFromXmlDocument(XContainer document)
        {
            // Throws when the container has no StylesheetDocument element in the stylesheet
            // namespace.
            var stylesheetElement = document.ElementOrThrow(DocumentXmlNamespace + "StylesheetDocument");
            LoadFromXml(stylesheetElement);
        }

        /// <summary>
        /// Picks the target from the destination's own "Analysis" property. No properties are
        /// renamed, and only "Variables" is excluded, when excludeVariables is set.
        /// </summary>
        public void ApplyToAnalysisProperties(ManuscriptPropertiesBase analysisProperties, IRecordTypeMapper typeMapper, bool unpinProperties, bool excludeVariables)
        {
            ArgumentNullExceptionEx.ThrowIfNull(analysisProperties, nameof(analysisProperties));

            var analysisName = analysisProperties.GetProperty<string>("Analysis", m_converter);

            ApplyToAnalysisProperties(analysisProperties,
                analysisName,
                excludeVariables ? new string[] { "Variables" } : Array.Empty<string>(),
                new Dictionary<string, string>(),
                typeMapper,
                unpinProperties,
                excludeVariables);
        }

        /// <summary>
        /// overrideTarget is an analysis name, not a StyleSheetTarget. Null or an unknown name
        /// makes GetTarget throw. excludeProperties removes whole filter paths, and
        /// propertyConversionMap renames only the first segment of a path in the destination.
        /// </summary>
        public void ApplyToAnalysisProperties(ManuscriptPropertiesBase analysisProperties, string? overrideTarget, IReadOnlyCollection<string> excludeProperties, IReadOnlyDictionary<string, string> propertyConversionMap, IRecordTypeMapper typeMapper, bool unpinProperties, bool excludeVariables)
        {
            ArgumentNullExceptionEx.ThrowIfNull(analysisProperties, nameof(analysisProperties));
            ArgumentNullExceptionEx.ThrowIfNull(excludeProperties, nameof(excludeProperties));
            ArgumentNullExceptionEx.ThrowIfNull(propertyConversionMap, nameof(propertyConversionMap));

            var target = GetTarget(overrideTarget);
            // The type is only used for the variables reset at the end.
            var targetType = GetTargetType(target);
            // Throws KeyNotFoundException if the stylesheet has no entry for this target.
            var properties = GetProperties(target);

            var sourceProperties = properties.data;

            // Except also drops repeated filter paths, so each path is applied once.
            foreach (var filterProperty in properties.propertyFilter.Except(excludeProperties))
            {
                var parts = filterProperty.Split(StyleSheetPropertySeparator);
                // A path the stylesheet lacks yields null, and the steps below then clear that
                // path in the destination.
                var value = GetNestedValue(sourceProperties, parts);
                // The value was already read under the original name. For a map entry from "A" to
                // "B", the value found at "A\\X" is written to "B\\X".
                if (propertyConversionMap.TryGetValue(parts[0], out var conversionTo))
                {
                    parts[0] = conversionTo;
                }

                // Collects the destination's existing node at each level of the path, using an
                // empty tree where a level is missing.
                var stack = new Stack<object>();
                object current = analysisProperties.ManuscriptPropertyStore;
                stack.Push(current);
                foreach (string part in parts.Take(parts.Length - 1))
                {
                    if (((ImmutableSearchTree<string, object>) current).TryGetValue(part, out current))
                    {
                        stack.Push(current);
                    }
                    else
                    {
                        stack.Push(ImmutableSearchTree<string, object>.Empty);
                    }
                }
                // Rebuilds the path from the deepest node outward. Only the root level goes
                // through StoreProperty; lower levels are rebuilt as new trees.
                foreach (string part in parts.Reverse())
                {
                    var node = (ImmutableSearchTree<string, object>) stack.Pop();
                    if (node == (ImmutableSearchTree<string, object>) analysisProperties.ManuscriptPropertyStore)
                    {
                        // An empty subtree is stored as null at the top level.
                        if (value == ImmutableSearchTree<string, object>.Empty)
                        {
                            value = null;
                        }
                        analysisProperties.StoreProperty(part, value);
                    }
                    else
                    {
                        // For "Legend\\ShowLegend" with no stylesheet value, ShowLegend is removed
                        // from the Legend node. If that leaves Legend empty, the root step stores
                        // null for "Legend".
                        if (value == null || value == ImmutableSearchTree<string, object>.Empty)
                        {
                            value = node.RemoveIfExists(part);
                        }
                        else
                        {
                            value = node.AddOrReplace(part, value);
                        }
                    }
                }
            }

            switch (target)
            {
                case StyleSheetTarget.SeriesChart:
                case StyleSheetTarget.ScatterChart:
                    // Series and scatter charts also get pane properties in every channel under
                    // Panes of the updated destination store. Excluded paths are removed from the
                    // pane list too. unpinProperties has no effect for these targets.
                    ApplyToPanes(sourceProperties, false, target, analysisProperties, GetChannels((ImmutableSearchTree<string, object>) analysisProperties.ManuscriptPropertyStore, ChartParts), excludeProperties, Enumerable.Empty<string>(), propertyConversionMap);
                    break;
                case StyleSheetTarget.BarChart:
                    // Unpinning clears every traversed property whose attribute is marked as
                    // pinning.
                    if (unpinProperties)
                    {
                        ManuscriptUtilities.TraverseProperties<BarChartProperties>(analysisProperties, typeMapper, UnpinProperty);
                    }
                    break;
                case StyleSheetTarget.PieChart:
                    if (unpinProperties)
                    {
                        ManuscriptUtilities.TraverseProperties<PieChartProperties>(analysisProperties, typeMapper, UnpinProperty);
                    }
                    break;
                case StyleSheetTarget.Binder:
                    if (unpinProperties)
                    {
                        ManuscriptUtilities.TraverseProperties<BinderProperties<BinderDefaultProperties, PageDefaultProperties<TextDefaultProperties, ChartTextDefaultProperties>, TextDefaultProperties, ChartTextDefaultProperties, BinderTemplateProperties, PageTemplateProperties<TextTemplateProperties, ChartTextTemplateProperties>, TextTemplateProperties, ChartTextTemplateProperties>>(analysisProperties, typeMapper, UnpinProperty);
                    }
                    break;
            }

            // Removes all variables by applying an empty variable set for the target's view model
            // type.
            if (excludeVariables)
            {
                analysisProperties.ApplyVariables(targetType, new Dictionary<string, DocumentVariable>(), m_converter);
            }
        }

        /// <summary>
        /// Used as the traversal callback; properties that are not pinning are left untouched.
        /// </summary>
        private static void UnpinProperty(ManuscriptPropertiesBase analysisProperties, System.Reflection.PropertyInfo propertyInfo, ManuscriptPropertyAttribute attribute)
        {
            if (attribute.IsPinning)
            {
                // Storing null is how a pinned property is cleared.
                analysisProperties.StoreProperty(propertyInfo.Name, null);
            }
        }

        /// <summary>
        /// Applies pane properties directly to the target's root store, since the single empty pane
        /// path adds no prefix. analysisName must be a series or scatter chart name, or GetTarget
        /// or GetPaneProperties throws. Nothing is excluded, and no names are converted.
        /// </summary>
        public static void ApplyToPanes(ImmutableSearchTree<string, object> source, bool isSourcePane, ManuscriptPropertiesBase target, string analysisName, IReadOnlyCollection<string> additionalIncludeProperties)
        {
            ApplyToPanes(source, isSourcePane, GetTarget(analysisName), target, new[] { Array.Empty<string>() }, Array.Empty<string>(), additionalIncludeProperties, new Dictionary<string, string>());
        }

        /// <summary>
        /// For every pane path, writes each pane property from source into target under that path,
        /// using the same clear-or-replace rules as the top-level copy.
        /// </summary>
        private static void ApplyToPanes(ImmutableSearchTree<string, object> source, bool isSourcePane, StyleSheetTarget stylesheetTarget, ManuscriptPropertiesBase target, IEnumerable<string[]> panePaths, IReadOnlyCollection<string> excludeProperties, IEnumerable<string> additionalIncludeProperties, IReadOnlyDictionary<string, string> propertyConversionMap)
        {
            (IEnumerable<string> paneProperties, IDictionary<string, string> paneConversionMap) = GetPaneProperties(stylesheetTarget);
            // Distinct keeps one copy of an added path that is already in the pane list.
            var paneFilterProperties = paneProperties.Except(excludeProperties)
                .Concat(additionalIncludeProperties)
                .Distinct()
                .ToList();

            foreach (var panePath in panePaths)
            {
                foreach (var paneProperty in paneFilterProperties)
                {
                    string sourceName;
                    // When the source is itself a pane, values are read under their pane-level
                    // names. For example, "HorizontalScale\\GridLines" is read from
                    // "VerticalGridLines\\MajorGridLines".
                    if (isSourcePane)
                    {
                        if (!paneConversionMap.TryGetValue(paneProperty, out sourceName!))
                        {
                            sourceName = paneProperty;
                        }
                    }
                    else
                    {
                        sourceName = paneProperty;
                    }

                    var sourcePath = sourceName.Split(StyleSheetPropertySeparator);
                    var value = GetNestedValue(source, sourcePath);
                    // Renaming changes only the first segment and updates sourceName, so the
                    // destination lookup below uses the renamed path.
                    if (propertyConversionMap.TryGetValue(sourcePath[0], out var conversionTo))
                    {
                        sourcePath[0] = conversionTo;
                        sourceName = string.Join("\\", sourcePath);
                    }

                    // With a chart-level source, "HorizontalScale\\GridLines" is written to
                    // "VerticalGridLines\\MajorGridLines". With a pane source, the name is already
                    // pane-level, finds no entry in the map, and stays the same.
                    if (!paneConversionMap.TryGetValue(sourceName, out var destinationName))
                    {
                        destinationName = sourceName;
                    }

                    // The pane path is put in front of the destination path. A channel path of
                    // "Panes" and "#ch3" with "Subtitle\\FontSize" gives four keys.
                    var fullPath = panePath.Concat(destinationName.Split(StyleSheetPropertySeparator)).ToArray();

                    var stack = new Stack<object>();
                    object current = target.ManuscriptPropertyStore;
                    stack.Push(current);
                    foreach (string part in fullPath.Take(fullPath.Length - 1))
                    {
                        if (((ImmutableSearchTree<string, object>) current).TryGetValue(part, out current))
                        {
                            stack.Push(current);
                        }
                        else
                        {
                            stack.Push(ImmutableSearchTree<string, object>.Empty);
                        }
                    }
                    foreach (string part in fullPath.Reverse())
                    {
                        var node = (ImmutableSearchTree<string, object>) stack.Pop();
                        // Only the target's root store goes through StoreProperty; an empty
                        // subtree at that level is stored as null.
                        if (node == (ImmutableSearchTree<string, object>) target.ManuscriptPropertyStore)
                        {
                            if (value == ImmutableSearchTree<string, object>.Empty)
                            {
                                value = null;
                            }
                            target.StoreProperty(part, value);
                        }
                        else
                        {
                            // A missing or empty value removes the key, so the stylesheet's lack
                            // of a pane property clears it in every pane.
                            if (value == null || value == ImmutableSearchTree<string, object>.Empty)
                            {
                                value = node.RemoveIfExists(part);
                            }
                            else
                            {
                                value = node.AddOrReplace(part, value);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Yields one pane path per channel of the subtree found at parts, for example "Panes"
        /// followed by "#ch" and the channel Id. When the subtree is missing, it yields nothing,
        /// and no pane properties are written.
        /// </summary>
        private static IEnumerable<string[]> GetChannels(ImmutableSearchTree<string, object> analysisProperties, ICollection<string> parts)
        {
            // The iterator runs lazily, but it reads the tree passed in at the call, so later
            // writes to the destination store do not change the channel list.
            var chartData = (ImmutableSearchTree<string, object>) GetNestedValue(analysisProperties, parts);
            if (chartData == null)
            {
                yield break;
            }

            var chartProperties = new AnalysisProperties(Guid.Empty, chartData);
            foreach (var channelProperties in chartProperties.Channels)
            {
                yield return parts.Concat(new[] { "#ch" + channelProperties.Id }).ToArray();
            }
        }

        /// <summary>
        /// Follows parts key by key from the root and returns null as soon as a key is missing. No
        /// parts returns the root itself. Every value along the way except the last must be a
        /// subtree, or the cast throws.
        /// </summary>
        private static object? GetNestedValue(ImmutableSearchTree<string, object> analysisProperties, IEnumerable<string> parts)
        {
            object value = analysisProperties;
            foreach (var part in parts)
            {
                if (!((ImmutableSearchTree<string, object>) value).TryGetValue(part, out value))
                {
                    return null;
                }
            }

            return value;
        }

        /// <summary>
        /// Throws KeyNotFoundException for a target with no entry.
        /// </summary>
        public (ImmutableSearchTree<string, object> data, IEnumerable<string> propertyFilter) GetProperties(StyleSheetTarget target)
        {
            return m_extractedData[target];
        }

        /// <summary>
        /// Null unless loading found a valid SuggestedVersion newer than this client in a
        /// non-development build.
        /// </summary>
        public Version SuggestedVersion { get; private set; }

        /// <summary>
        /// Only series and scatter charts have panes; any other target throws.
        /// </summary>
        private static (IEnumerable<string> propertyFilter, IDictionary<string, string> paneConversionMap) GetPaneProperties(StyleSheetTarget target)
        {
            (string[] propertyFilter, IDictionary<string, string> paneConversionMap) = target switch
            {
                StyleSheetTarget.SeriesChart => (CalendarChartGraphPanePropertyFilter, CalendarChartGraphPanePropertyMap),
                StyleSheetTarget.ScatterChart => (ScatterChartGraphPanePropertyFilter, ScatterChartGraphPanePropertyMap),
                _ => throw new ArgumentOutOfRangeException(nameof(target), target, "Unknown target.")
            };

            return (propertyFilter, paneConversionMap);
        }

        /// <summary>
        /// Maps an analysis name to its target. Time and category charts share SeriesChart, and
        /// both scatter kinds share ScatterChart. Null or any other name throws.
        /// </summary>
        private static StyleSheetTarget GetTarget(string? analysisName)
        {
            return analysisName switch
            {
                "TimeChart" => StyleSheetTarget.SeriesChart,
                "CategoryChart" => StyleSheetTarget.SeriesChart,
                "ScatterChart" => StyleSheetTarget.ScatterChart,
                "OrdinalScatterChart" => StyleSheetTarget.ScatterChart,
                "OrdinalBarChart" => StyleSheetTarget.BarChart,
                "OrdinalPieChart" => StyleSheetTarget.PieChart,
                "Binder" => StyleSheetTarget.Binder,
                _ => throw new ArgumentOutOfRangeException(nameof(analysisName), analysisName, "Unsupported analysis.")
            };
        }

        /// <summary>
        /// Series and scatter targets resolve to the same view model type.
        /// </summary>
        private static Type GetTargetType(StyleSheetTarget target)
        {
            return target switch
            {
                StyleSheetTarget.SeriesChart => typeof(ViewModels.StyleSheet.StyleSheetCalendarChartViewModel),
                StyleSheetTarget.ScatterChart => typeof(ViewModels.StyleSheet.StyleSheetCalendarChartViewModel),
                StyleSheetTarget.BarChart => typeof(ViewModels.StyleSheet.StyleSheetCalendarBarChartViewModel),
                StyleSheetTarget.PieChart => typeof(ViewModels.StyleSheet.StyleSheetCalendarPieChartViewModel),
                StyleSheetTarget.Binder => typeof(ViewModels.StyleSheet.StyleSheetBinderViewModel),
                _ => throw new ArgumentOutOfRangeException(nameof(target), target, "Unknown target.")
            };
        }

        /// <summary>
        /// Uses the same names as GetTarget and returns the filter used when building from
        /// analyses. Null or an unknown name throws.
        /// </summary>
        private static string[] GetPropertyFilter(string? analysisName)
        {
            return analysisName switch
            {
                "TimeChart" => CalendarChartGraphPropertyFilter,
                "CategoryChart" => CalendarChartGraphPropertyFilter,
                "ScatterChart" => ScatterChartGraphPropertyFilter,
                "OrdinalScatterChart" => ScatterChartGraphPropertyFilter,
                "OrdinalBarChart" => BarChartGraphPropertyFilter,
                "OrdinalPieChart" => PieChartGraphPropertyFilter,
                "Binder" => BinderPropertyFilter,
                _ => throw new ArgumentOutOfRangeException(nameof(analysisName), analysisName, "Unsupported analysis.")
            };
        }
    }
}
