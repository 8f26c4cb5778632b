/*
 * Keeps one style template per chart kind (StyleSheetTarget). Each template is an immutable
 * property tree paired with the list of backslash-separated paths it controls. The templates come
 * either from stylesheet XML or from existing analyses. For XML, LoadFromXml reads the settings
 * elements, then Upgrade migrates old versions and fills in missing kinds. From analyses, the
 * constructor copies only the listed paths. SaveToXml writes every template back with a shared
 * string store and a suggested client version. ApplyToAnalysisProperties copies each listed path
 * from a template into an analysis, then for series and scatter charts repeats the copy into every
 * channel pane under "Panes" using pane lists and renaming maps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZallaRen.Analytics.Analyses.BarChart;
using ZallaRen.Analytics.Analyses.PieChart;
using ZallaRen.Analytics.Analyses.TimeChart;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.Binder;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Extensions;
using ZallaRen.Communication;

namespace ZallaRen.AnalyticsProperties.Stylesheet
{
    /// <summary>
    /// All instance state lives in m_extractedData and SuggestedVersion. GetProperties and
    /// SaveToXml use the dictionary indexer, so they throw KeyNotFoundException for any target that
    /// neither construction path has filled.
    /// </summary>
    public sealed class AnalysisStyleSheet : IXmlLoadSave
    {
        /// <summary>
        /// Reads typed values such as the "Analysis" name, serializes property trees, and is passed
        /// to the version and title-mode helpers when saving.
        /// </summary>
        private readonly IConverter m_converter;
        /// <summary>
        /// Migrates loaded trees according to the stored version number (Upgrade) and adjusts each
        /// tree for legacy readers just before it is serialized (PopulateAnalysisSettings).
        /// </summary>
        private readonly IDocumentUpgrade m_upgrade;
        /// <summary>
        /// Called once per LoadFromXml to obtain a fresh store. Saving does not use it and builds a
        /// WpfDocumentStringStore directly.
        /// </summary>
        private readonly Func<IDocumentStringStore> m_stringStoreFactory;
        /// <summary>
        /// Consulted only in LoadFromXml, to skip the suggested-version check on development builds
        /// and to compare against the running client version.
        /// </summary>
        private readonly IApplicationInformation m_applicationInformation;
        /// <summary>
        /// Namespace for every stylesheet-level element and attribute name. The serialized property
        /// trees inside use AnalysisPropertiesTree.DocumentXmlNamespace instead.
        /// </summary>
        private static readonly XNamespace DocumentXmlNamespace = (XNamespace)"http://schemas.garderen.eu/2009/stylesheetdocument";
        /// <summary>
        /// Maps each target to its root property tree and its filter, the paths that applying the
        /// template writes. Entries are created with Add, so a second entry for the same target
        /// throws ArgumentException. That happens, for example, when both a TimeChart and a
        /// CategoryChart analysis are passed to the analyses constructor, or when two settings
        /// elements share a Target.
        /// </summary>
        private readonly Dictionary<StyleSheetTarget, (ImmutableSearchTree<string, object> Properties, IEnumerable<string> Filter)> m_extractedData;

        /// <summary>
        /// Splits a filter path into tree levels, e.g. "Legend\\FontSize" becomes ["Legend",
        /// "FontSize"], which GetNestedValue and BuildBranch walk one key at a time.
        /// </summary>
        private static readonly char[] StyleSheetPropertySeparator = { '\\' };

        private static readonly string[] CalendarChartGraphPropertyFilter =
        {
            "AnimationDelay", "AnimationDuration", "AnimationEndDelay", "ShowValuesOnHover", "AnimateState", "AnimationDelaySource", "AnimationDurationSource", "AnimationEndDelaySource", "ShowValuesOnHoverSource", "AnimateStateSource",

            "Background", "BackgroundSource", "BackgroundColor", "DefaultFontFamily", "DefaultFontFamilySource",
            "DefaultGraphMargin", "DefaultGraphMarginSource",
            "DefaultGroupMargin", "DefaultGroupMarginSource",
            "BorderColor", "BorderColorSource", "BorderWidth", "BorderWidthSource", "BorderRounding", "BorderRoundingSource", "BorderPadding", "BorderPaddingSource",
            "GraphArea", "GraphAreaSource",
            "DefaultAxisValueLabelsIsEnabled", "DefaultAxisValueLabelsIsEnabledSource", "DefaultHorizontalAxisValueLabelsIsEnabled", "DefaultHorizontalAxisValueLabelsIsEnabledSource",
            "DefaultAxisAnnotationLabelsIsEnabled", "DefaultAxisAnnotationLabelsIsEnabledSource",
            "PaneMargin", "PaneMarginSource",
            "MinimumIndentationLeft", "MinimumIndentationLeftSource", "MinimumIndentationRight", "MinimumIndentationRightSource", "MinimumIndentationTop", "MinimumIndentationTopSource", "MinimumIndentationBottom", "MinimumIndentationBottomSource",
            "IsFixedSize", "Unit", "PresentationSizeInUnit",
            "Legend\\Location", "Legend\\LocationSource", "Legend\\ShowAnalysisInLegend", "Legend\\ShowAnalysisInLegendSource", "Legend\\ShowLegend", "Legend\\ShowLegendSource", "Legend\\ShowLegendLabels", "Legend\\ShowLegendLabelsSource", "Legend\\ShowListDescriptionInLegend", "Legend\\ShowListDescriptionInLegendSource", "Legend\\LegendTextMode", "Legend\\LegendTextModeSource", "Legend\\Background", "Legend\\BackgroundSource", "Legend\\BackgroundColor", "Legend\\TextColor", "Legend\\TextColorSource", "Legend\\FontFamily", "Legend\\FontSize", "Legend\\FontStyle", "Legend\\FontWeight", "Legend\\FontStretch", "Legend\\FontSource", "Legend\\SelectedFontUnit", "Legend\\SelectedFontUnitSource", "Legend\\BorderColor", "Legend\\BorderColorSource", "Legend\\BorderWidth", "Legend\\BorderWidthSource", "Legend\\BorderRounding", "Legend\\BorderRoundingSource", "Legend\\LayoutMode", "Legend\\LayoutModeSource", "Legend\\Alignment", "Legend\\AlignmentSource", "Legend\\VerticalFit", "Legend\\VerticalFitSource", "Legend\\HorizontalFit", "Legend\\HorizontalFitSource", "Legend\\Top", "Legend\\TopSource", "Legend\\Left", "Legend\\LeftSource", "Legend\\Right", "Legend\\RightSource", "Legend\\Bottom", "Legend\\BottomSource", "Legend\\Margin", "Legend\\MarginSource", "Legend\\IsReversed", "Legend\\IsReversedSource", "Legend\\Distance", "Legend\\DistanceSource", "Legend\\Spacing", "Legend\\SpacingSource", "Legend\\SampleSize", "Legend\\SampleSizeSource", "Legend\\SampleWidth", "Legend\\SampleWidthSource", "Legend\\HideForecast", "Legend\\HideForecastSource", "Legend\\WordWrap", "Legend\\WordWrapSource",
            "Copyright", "ToolTipStyle", "LocaleName", "LocaleNameSource", "RightAxisDesignator", "RightAxisDesignatorSource", "LeftAxisDesignator", "LeftAxisDesignatorSource", "ShowLabels",
            "GraphGroupsReversedZOrder", "GraphGroupsReversedZOrderSource", "LineGraphGroupReversedZOrder", "LineGraphGroupReversedZOrderSource", "ThousandSeparator", "ThousandSeparatorSource",
            "Variables",
            "TemplateGraphProperties1", "TemplateGraphProperties2", "TemplateGraphProperties3", "TemplateGraphProperties4", "TemplateGraphProperties5", "TemplateGraphProperties6", "TemplateGraphProperties7", "TemplateGraphProperties8",
            "TemplateTextBoxOrnamentProperties", "TemplateLineOrnamentProperties", "TemplateArrowOrnamentProperties", "TemplateCircleOrnamentProperties", "TemplateObservationLabelProperties", "TemplateLineAxisAnnotationProperties", "TemplateAxisAnnotationValueLabelProperties", "TemplateRangePaintProperties", "MagnitudeNameProperties", "FrequencyNameProperties",
            
            "MainTitle\\FontFamily","MainTitle\\FontSize","MainTitle\\FontStyle", "MainTitle\\FontWeight", "MainTitle\\FontStretch", "MainTitle\\FontSource", "MainTitle\\SelectedFontUnit", "MainTitle\\SelectedFontUnitSource", "MainTitle\\TextColor", "MainTitle\\TextColorSource", "MainTitle\\Alignment", "MainTitle\\AlignmentSource", "MainTitle\\Margin", "MainTitle\\MarginSource", TitleRelatedConstants.MainTitleTitleModeFilterPath, TitleRelatedConstants.MainTitleTitleModeSourceFilterPath,  
            "Subtitle\\FontFamily", "Subtitle\\FontSize", "Subtitle\\FontStyle", "Subtitle\\FontWeight", "Subtitle\\FontStretch", "Subtitle\\FontSource", "Subtitle\\SelectedFontUnit", "Subtitle\\SelectedFontUnitSource", "Subtitle\\TextColor", "Subtitle\\TextColorSource", "Subtitle\\Alignment", "Subtitle\\AlignmentSource", "Subtitle\\Margin", "Subtitle\\MarginSource", 
            "Copyright\\Alignment", "Copyright\\Distance", 
            
            "MainScale\\FontFamily", "MainScale\\FontSize", "MainScale\\FontStyle", "MainScale\\FontWeight", "MainScale\\FontStretch", "MainScale\\FontSource", "MainScale\\SelectedFontUnit", "MainScale\\SelectedFontUnitSource", "MainScale\\TextColor", "MainScale\\TextColorSource", "MainScale\\ScaleMode", "MainScale\\ScaleModeSource", "MainScale\\TitleMode", "MainScale\\TitleModeSource", "MainScale\\ShowScaleInTitle", "MainScale\\ShowScaleInTitleSource", "MainScale\\TickMarkColor", "MainScale\\TickMarkColorSource", "MainScale\\GridLines", "MainScale\\GridLinesSource", "MainScale\\MinorGridLines", "MainScale\\MinorGridLinesSource", "MainScale\\AxisTitle", "MainScale\\AxisTitleSource", "MainScale\\ShowMinorTickMarks", "MainScale\\ShowMinorTickMarksSource", "MainScale\\MinorTickMarkDivisions", "MainScale\\MinorTickMarkDivisionsSource", "MainScale\\TickMode", "MainScale\\TickModeSource", "MainScale\\Distance", "MainScale\\DistanceSource", "MainScale\\LabelPrefix", "MainScale\\LabelPrefixSource", "MainScale\\LabelSuffix", "MainScale\\LabelSuffixSource",
            "AlternateScale\\FontFamily", "AlternateScale\\FontSize", "AlternateScale\\FontStyle", "AlternateScale\\FontWeight", "AlternateScale\\FontStretch", "AlternateScale\\FontSource", "AlternateScale\\SelectedFontUnit", "AlternateScale\\SelectedFontUnitSource", "AlternateScale\\TextColor", "AlternateScale\\TextColorSource", "AlternateScale\\ScaleMode", "AlternateScale\\ScaleModeSource", "AlternateScale\\TitleMode", "AlternateScale\\TitleModeSource", "AlternateScale\\ShowScaleInTitle", "AlternateScale\\ShowScaleInTitleSource", "AlternateScale\\TickMarkColor", "AlternateScale\\TickMarkColorSource", "AlternateScale\\AxisTitle", "AlternateScale\\AxisTitleSource", "AlternateScale\\ShowMinorTickMarks", "AlternateScale\\ShowMinorTickMarksSource", "AlternateScale\\MinorTickMarkDivisions", "AlternateScale\\MinorTickMarkDivisionsSource", "AlternateScale\\TickMode", "AlternateScale\\TickModeSource", "AlternateScale\\Distance", "AlternateScale\\DistanceSource", "AlternateScale\\LabelPrefix", "AlternateScale\\LabelPrefixSource", "AlternateScale\\LabelSuffix", "AlternateScale\\LabelSuffixSource",
            "HorizontalScale\\FontFamily", "HorizontalScale\\FontSize", "HorizontalScale\\FontStyle", "HorizontalScale\\FontWeight", "HorizontalScale\\FontStretch", "HorizontalScale\\FontSource", "HorizontalScale\\SelectedFontUnit", "HorizontalScale\\SelectedFontUnitSource", "HorizontalScale\\TextColor", "HorizontalScale\\TextColorSource", "HorizontalScale\\TitleMode", "HorizontalScale\\TitleModeSource", "HorizontalScale\\TickMarkColor", "HorizontalScale\\TickMarkColorSource", "HorizontalScale\\GridLines", "HorizontalScale\\GridLinesSource", "HorizontalScale\\MinorGridLines", "HorizontalScale\\MinorGridLinesSource", "HorizontalScale\\MinimumDetail", "HorizontalScale\\MinimumDetailSource", "HorizontalScale\\IncludeCentury", "HorizontalScale\\IncludeCenturySource", "HorizontalScale\\AlignToLastYear", "HorizontalScale\\AlignToLastYearSource", "HorizontalScale\\AbbreviationLevel", "HorizontalScale\\AbbreviationLevelSource", "HorizontalScale\\AxisTitle", "HorizontalScale\\AxisTitleSource", "HorizontalScale\\DisplayRangeEndMargin", "HorizontalScale\\DisplayRangeEndMarginSource", "HorizontalScale\\TickMode", "HorizontalScale\\TickModeSource", "HorizontalScale\\Spacing", "HorizontalScale\\SpacingSource", "HorizontalScale\\Distance", "HorizontalScale\\DistanceSource"
        };

        /// <summary>
        /// Paths written into every channel pane of a series chart. ApplyToPanes reads them from
        /// the chart-level template and may rename them through CalendarChartGraphPanePropertyMap.
        /// </summary>
        private static readonly string[] CalendarChartGraphPanePropertyFilter =
        {
            "GraphArea",
            "ShowLegendLabels", "ShowLegendLabelsSource", "LegendTextMode", "LegendTextModeSource",
            "DefaultAxisValueLabelsIsEnabled", "DefaultAxisValueLabelsIsEnabledSource",
            "DefaultAxisAnnotationLabelsIsEnabled", "DefaultAxisAnnotationLabelsIsEnabledSource",
            "MainScale\\FontFamily", "MainScale\\FontSize", "MainScale\\FontUnit", "MainScale\\FontStyle", "MainScale\\FontWeight", "MainScale\\FontStretch", "MainScale\\FontSource", "MainScale\\TextColor", "MainScale\\TextColorSource", "MainScale\\ScaleMode", "MainScale\\ScaleModeSource", "MainScale\\TitleMode", "MainScale\\TitleModeSource", "MainScale\\ShowScaleInTitle", "MainScale\\ShowScaleInTitleSource", "MainScale\\TickMarkColor", "MainScale\\TickMarkColorSource", "MainScale\\GridLines", "MainScale\\GridLinesSource", "MainScale\\MinorGridLines", "MainScale\\MinorGridLinesSource", "MainScale\\AxisTitle", "MainScale\\AxisTitleSource", "MainScale\\ShowMinorTickMarks", "MainScale\\ShowMinorTickMarksSource", "MainScale\\MinorTickMarkDivisions", "MainScale\\MinorTickMarkDivisionsSource", "MainScale\\TickMode", "MainScale\\TickModeSource", "MainScale\\Distance", "MainScale\\DistanceSource", "MainScale\\LabelPrefix", "MainScale\\LabelPrefixSource", "MainScale\\LabelSuffix", "MainScale\\LabelSuffixSource",
            "AlternateScale\\FontFamily", "AlternateScale\\FontSize", "AlternateScale\\FontUnit", "AlternateScale\\FontStyle", "AlternateScale\\FontWeight", "AlternateScale\\FontStretch", "AlternateScale\\FontSource", "AlternateScale\\TextColor", "AlternateScale\\TextColorSource", "AlternateScale\\ScaleMode", "AlternateScale\\ScaleModeSource", "AlternateScale\\TitleMode", "AlternateScale\\TitleModeSource", "AlternateScale\\ShowScaleInTitle", "AlternateScale\\ShowScaleInTitleSource", "AlternateScale\\TickMarkColor", "AlternateScale\\TickMarkColorSource", "AlternateScale\\AxisTitle", "AlternateScale\\AxisTitleSource", "AlternateScale\\ShowMinorTickMarks", "AlternateScale\\ShowMinorTickMarksSource", "AlternateScale\\MinorTickMarkDivisions", "AlternateScale\\MinorTickMarkDivisionsSource", "AlternateScale\\TickMode", "AlternateScale\\TickModeSource", "AlternateScale\\Distance", "AlternateScale\\DistanceSource", "AlternateScale\\LabelPrefix", "AlternateScale\\LabelPrefixSource", "AlternateScale\\LabelSuffix", "AlternateScale\\LabelSuffixSource",
            "HorizontalScale\\GridLines", "HorizontalScale\\GridLinesSource", "HorizontalScale\\MinorGridLines", "HorizontalScale\\MinorGridLinesSource",
            "Legend\\ShowLegendLabels", "Legend\\ShowLegendLabelsSource", "Legend\\LegendTextMode", "Legend\\LegendTextModeSource", "Legend\\Background", "Legend\\BackgroundSource", "Legend\\BackgroundColor", "Legend\\TextColor", "Legend\\TextColorSource", "Legend\\FontFamily", "Legend\\FontSize", "Legend\\FontStyle", "Legend\\FontWeight", "Legend\\FontStretch", "Legend\\FontSource", "Legend\\SelectedFontUnit", "Legend\\SelectedFontUnitSource", "Legend\\BorderColor", "Legend\\BorderColorSource", "Legend\\BorderWidth", "Legend\\BorderWidthSource", "Legend\\BorderRounding", "Legend\\BorderRoundingSource", "Legend\\LayoutMode", "Legend\\LayoutModeSource", "Legend\\Alignment", "Legend\\AlignmentSource", "Legend\\VerticalFit", "Legend\\VerticalFitSource", "Legend\\HorizontalFit", "Legend\\HorizontalFitSource", "Legend\\Top", "Legend\\TopSource", "Legend\\Left", "Legend\\LeftSource", "Legend\\Right", "Legend\\RightSource", "Legend\\Bottom", "Legend\\BottomSource", "Legend\\Margin", "Legend\\MarginSource", "Legend\\IsReversed", "Legend\\IsReversedSource", "Legend\\Distance", "Legend\\DistanceSource", "Legend\\Spacing", "Legend\\SpacingSource", "Legend\\SampleSize", "Legend\\SampleSizeSource", "Legend\\SampleWidth", "Legend\\SampleWidthSource", "Legend\\HideForecast", "Legend\\HideForecastSource",
            "Subtitle\\FontFamily", "Subtitle\\FontSize", "Subtitle\\FontUnit", "Subtitle\\FontStyle", "Subtitle\\FontWeight", "Subtitle\\FontStretch", "Subtitle\\FontSource", "Subtitle\\TextColor", "Subtitle\\TextColorSource", "Subtitle\\Alignment", "Subtitle\\AlignmentSource", "Subtitle\\Margin", "Subtitle\\MarginSource"
        };

        /// <summary>
        /// Renames chart-level paths to their pane-level form. When the source is the chart
        /// template, "HorizontalScale\\GridLines" is read under that name and written to
        /// "VerticalGridLines\\MajorGridLines" in each pane. When the source is itself a pane, the
        /// value is read and written under the pane-side name. The "Subtitle" entry maps a name to
        /// itself and so changes nothing.
        /// </summary>
        private static readonly Dictionary<string, string> CalendarChartGraphPanePropertyMap = new Dictionary<string, string>
        {
            {"HorizontalScale\\GridLines", "VerticalGridLines\\MajorGridLines"},
            {"HorizontalScale\\GridLinesSource", "VerticalGridLines\\MajorGridLinesSource"},
            {"HorizontalScale\\MinorGridLines", "VerticalGridLines\\MinorGridLines"},
            {"HorizontalScale\\MinorGridLinesSource", "VerticalGridLines\\MinorGridLinesSource"},
            {"Legend\\ShowLegendLabels", "ShowLegendLabels"},
            {"Legend\\ShowLegendLabelsSource", "ShowLegendLabelsSource"},
            {"Subtitle", "Subtitle"}

        };

        private static readonly string[] ScatterChartGraphPropertyFilter =
        {
            "AnimationDelay", "AnimationDuration", "AnimationEndDelay", "ShowValuesOnHover", "AnimateState", "AnimationDelaySource", "AnimationDurationSource", "AnimationEndDelaySource", "ShowValuesOnHoverSource", "AnimateStateSource",

            "Background", "BackgroundSource", "BackgroundColor", "DefaultFontFamily", "DefaultFontFamilySource", "BorderColor", "BorderColorSource", "BorderWidth", "BorderWidthSource", "BorderRounding", "BorderRoundingSource", "BorderPadding", "BorderPaddingSource", 
            "GraphArea", "DefaultAxisValueLabelsIsEnabled", "DefaultAxisValueLabelsIsEnabledSource", "DefaultHorizontalAxisValueLabelsIsEnabled", "DefaultHorizontalAxisValueLabelsIsEnabledSource", "DefaultAxisAnnotationLabelsIsEnabled", "DefaultAxisAnnotationLabelsIsEnabledSource",
            "PaneMargin", "PaneMarginSource", "MinimumIndentationLeft", "MinimumIndentationLeftSource", "MinimumIndentationTop", "MinimumIndentationTopSource", "MinimumIndentationRight", "MinimumIndentationRightSource", "MinimumIndentationBottom", "MinimumIndentationBottomSource", 
            "IsFixedSize", "Unit", "PresentationSizeInUnit", "GraphGroupsReversedZOrder", "GraphGroupsReversedZOrderSource",
            "Legend\\Location", "Legend\\LocationSource", "Legend\\ShowAnalysisInLegend", "Legend\\ShowAnalysisInLegendSource", "Legend\\ShowLegend", "Legend\\ShowLegendSource", "Legend\\ShowLegendLabels", "Legend\\ShowLegendLabelsSource", "Legend\\LegendTextMode", "Legend\\LegendTextModeSource", "Legend\\ShowListDescriptionInLegend", "Legend\\ShowListDescriptionInLegendSource", "Legend\\Background", "Legend\\BackgroundSource", "Legend\\BackgroundColor", "Legend\\TextColor", "Legend\\TextColorSource", "Legend\\FontFamily", "Legend\\FontSize", "Legend\\FontUnit", "Legend\\FontStyle", "Legend\\FontWeight", "Legend\\FontStretch", "Legend\\FontSource", "Legend\\BorderColor", "Legend\\BorderColorSource", "Legend\\BorderWidth", "Legend\\BorderWidthSource", "Legend\\BorderRounding", "Legend\\BorderRoundingSource", "Legend\\LayoutMode", "Legend\\LayoutModeSource", "Legend\\Alignment", "Legend\\AlignmentSource", "Legend\\VerticalFit", "Legend\\VerticalFitSource", "Legend\\HorizontalFit", "Legend\\HorizontalFitSource", "Legend\\Top", "Legend\\TopSource", "Legend\\Left", "Legend\\LeftSource", "Legend\\Right", "Legend\\RightSource", "Legend\\Bottom", "Legend\\BottomSource", "Legend\\Margin", "Legend\\MarginSource", "Legend\\IsReversed", "Legend\\IsReversedSource", "Legend\\Distance", "Legend\\DistanceSource", "Legend\\Spacing", "Legend\\SpacingSource", "Legend\\SampleSize", "Legend\\SampleSizeSource", "Legend\\SampleWidth", "Legend\\SampleWidthSource", "Legend\\HideForecast", "Legend\\HideForecastSource",
            "Copyright", "ToolTipStyle", "LocaleName", "LocaleNameSource", "RightAxisDesignator", "RightAxisDesignatorSource", "LeftAxisDesignator", "LeftAxisDesignatorSource",  "ShowLabels", "ThousandSeparator", "ThousandSeparatorSource",
            "Variables", "TemplateGraphProperties1", "TemplateGraphProperties2", "TemplateGraphProperties3", "TemplateGraphProperties4", "TemplateGraphProperties5", "TemplateGraphProperties6", "TemplateGraphProperties7", "TemplateGraphProperties8", "TemplateTextBoxOrnamentProperties", "TemplateObservationLabelProperties","TemplateLineOrnamentProperties", "TemplateArrowOrnamentProperties", "TemplateCircleOrnamentProperties", "TemplateLineAxisAnnotationProperties", "TemplateAxisAnnotationValueLabelProperties", "TemplateRangePaintProperties", "MagnitudeNameProperties",

            "MainTitle\\FontFamily","MainTitle\\FontSize","MainTitle\\FontUnit", "MainTitle\\FontStyle", "MainTitle\\FontWeight", "MainTitle\\FontStretch", "MainTitle\\FontSource", "MainTitle\\TextColor", "MainTitle\\TextColorSource", "MainTitle\\Alignment", "MainTitle\\AlignmentSource", "MainTitle\\Margin", "MainTitle\\MarginSource", TitleRelatedConstants.MainTitleTitleModeFilterPath, TitleRelatedConstants.MainTitleTitleModeSourceFilterPath, 
            "Subtitle\\FontFamily", "Subtitle\\FontSize", "Subtitle\\FontUnit", "Subtitle\\FontStyle", "Subtitle\\FontWeight", "Subtitle\\FontStretch", "Subtitle\\FontSource",  "Subtitle\\TextColor", "Subtitle\\TextColorSource", "Subtitle\\Alignment", "Subtitle\\AlignmentSource", "Subtitle\\Margin", "Subtitle\\MarginSource",
            "Copyright\\Alignment", "Copyright\\Distance", "Copyright\\IsInsideChartArea", "Copyright\\LogotypeAnchorPoint", "Copyright\\HorizontalLogoMargin", "Copyright\\VerticalLogoMargin", 
            
            "MainScale\\FontFamily", "MainScale\\FontSize", "MainScale\\FontUnit", "MainScale\\FontStyle", "MainScale\\FontWeight", "MainScale\\FontStretch", "MainScale\\FontSource", "MainScale\\TextColor", "MainScale\\TextColorSource", "MainScale\\ScaleMode", "MainScale\\ScaleModeSource", "MainScale\\TitleMode", "MainScale\\TitleModeSource", "MainScale\\ShowScaleInTitle", "MainScale\\ShowScaleInTitleSource", "MainScale\\TickMarkColor", "MainScale\\TickMarkColorSource", "MainScale\\GridLines", "MainScale\\GridLinesSource", "MainScale\\MinorGridLines", "MainScale\\MinorGridLinesSource", "MainScale\\AxisTitle", "MainScale\\AxisTitleSource", "MainScale\\ShowMinorTickMarks", "MainScale\\ShowMinorTickMarksSource", "MainScale\\MinorTickMarkDivisions", "MainScale\\MinorTickMarkDivisionsSource", "MainScale\\TickMode", "MainScale\\TickModeSource", "MainScale\\Distance", "MainScale\\DistanceSource", "MainScale\\LabelPrefix", "MainScale\\LabelPrefixSource", "MainScale\\LabelSuffix", "MainScale\\LabelSuffixSource",
            "AlternateScale\\FontFamily", "AlternateScale\\FontSize", "AlternateScale\\FontUnit", "AlternateScale\\FontStyle", "AlternateScale\\FontWeight", "AlternateScale\\FontStretch", "AlternateScale\\FontSource", "AlternateScale\\TextColor", "AlternateScale\\TextColorSource", "AlternateScale\\ScaleMode", "AlternateScale\\ScaleModeSource", "AlternateScale\\TitleMode", "AlternateScale\\TitleModeSource", "AlternateScale\\ShowScaleInTitle", "AlternateScale\\ShowScaleInTitleSource", "AlternateScale\\TickMarkColor", "AlternateScale\\TickMarkColorSource", "AlternateScale\\AxisTitle", "AlternateScale\\AxisTitleSource", "AlternateScale\\ShowMinorTickMarks", "AlternateScale\\ShowMinorTickMarksSource", "AlternateScale\\MinorTickMarkDivisions", "AlternateScale\\MinorTickMarkDivisionsSource", "AlternateScale\\TickMode", "AlternateScale\\TickModeSource", "AlternateScale\\Distance", "AlternateScale\\DistanceSource", "AlternateScale\\LabelPrefix", "AlternateScale\\LabelPrefixSource", "AlternateScale\\LabelSuffix", "AlternateScale\\LabelSuffixSource",
            "HorizontalValueScale\\FontFamily", "HorizontalValueScale\\FontSize", "HorizontalValueScale\\FontUnit", "HorizontalValueScale\\FontStyle", "HorizontalValueScale\\FontWeight", "HorizontalValueScale\\FontStretch", "HorizontalValueScale\\FontSource", "HorizontalValueScale\\TextColor", "HorizontalValueScale\\TextColorSource", "HorizontalValueScale\\TitleMode", "HorizontalValueScale\\TitleModeSource", "HorizontalValueScale\\TickMarkColor", "HorizontalValueScale\\TickMarkColorSource", "HorizontalValueScale\\GridLines", "HorizontalValueScale\\GridLinesSource", "HorizontalValueScale\\MinorGridLines", "HorizontalValueScale\\MinorGridLinesSource", "HorizontalValueScale\\AxisTitle", "HorizontalValueScale\\AxisTitleSource", "HorizontalValueScale\\ScaleMode", "HorizontalValueScale\\ScaleModeSource",  "HorizontalValueScale\\TickMode", "HorizontalValueScale\\TickModeSource", "HorizontalValueScale\\Distance", "HorizontalValueScale\\DistanceSource"
        };

        /// <summary>
        /// Pane-level counterpart of CalendarChartGraphPanePropertyFilter for scatter charts, with
        /// the legend text mode under "Legend\\DefaultLegendTextMode".
        /// </summary>
        private static readonly string[] ScatterChartGraphPanePropertyFilter =
        {
            "GraphArea",
            "DefaultAxisValueLabelsIsEnabled", "DefaultAxisValueLabelsIsEnabledSource",
            "DefaultAxisAnnotationLabelsIsEnabled", "DefaultAxisAnnotationLabelsIsEnabledSource",
            "MainScale\\FontFamily", "MainScale\\FontSize", "MainScale\\FontUnit", "MainScale\\FontStyle", "MainScale\\FontWeight", "MainScale\\FontStretch", "MainScale\\FontSource", "MainScale\\TextColor", "MainScale\\TextColorSource", "MainScale\\ScaleMode", "MainScale\\ScaleModeSource", "MainScale\\TitleMode", "MainScale\\TitleModeSource", "MainScale\\ShowScaleInTitle", "MainScale\\ShowScaleInTitleSource", "MainScale\\TickMarkColor", "MainScale\\TickMarkColorSource", "MainScale\\GridLines", "MainScale\\GridLinesSource", "MainScale\\MinorGridLines", "MainScale\\MinorGridLinesSource", "MainScale\\AxisTitle", "MainScale\\AxisTitleSource", "MainScale\\ShowMinorTickMarks", "MainScale\\ShowMinorTickMarksSource", "MainScale\\MinorTickMarkDivisions", "MainScale\\MinorTickMarkDivisionsSource", "MainScale\\TickMode", "MainScale\\TickModeSource", "MainScale\\Distance", "MainScale\\DistanceSource", "MainScale\\LabelPrefix", "MainScale\\LabelPrefixSource", "MainScale\\LabelSuffix", "MainScale\\LabelSuffixSource",
            "AlternateScale\\FontFamily", "AlternateScale\\FontSize", "AlternateScale\\FontUnit", "AlternateScale\\FontStyle", "AlternateScale\\FontWeight", "AlternateScale\\FontStretch", "AlternateScale\\FontSource", "AlternateScale\\TextColor", "AlternateScale\\TextColorSource", "AlternateScale\\ScaleMode", "AlternateScale\\ScaleModeSource", "AlternateScale\\TitleMode", "AlternateScale\\TitleModeSource", "AlternateScale\\ShowScaleInTitle", "AlternateScale\\ShowScaleInTitleSource",  "AlternateScale\\TickMarkColor", "AlternateScale\\TickMarkColorSource", "AlternateScale\\AxisTitle", "AlternateScale\\AxisTitleSource", "AlternateScale\\ShowMinorTickMarks", "AlternateScale\\ShowMinorTickMarksSource", "AlternateScale\\MinorTickMarkDivisions", "AlternateScale\\MinorTickMarkDivisionsSource", "AlternateScale\\TickMode", "AlternateScale\\TickModeSource", "AlternateScale\\Distance", "AlternateScale\\DistanceSource", "AlternateScale\\LabelPrefix", "AlternateScale\\LabelPrefixSource", "AlternateScale\\LabelSuffix", "AlternateScale\\LabelSuffixSource",
            "HorizontalValueScale\\GridLines", "HorizontalValueScale\\GridLinesSource", "HorizontalValueScale\\MinorGridLines", "HorizontalValueScale\\MinorGridLinesSource", 
            "Legend\\ShowLegendLabels", "Legend\\ShowLegendLabelsSource", "Legend\\DefaultLegendTextMode", "Legend\\DefaultLegendTextModeSource", "Legend\\Background", "Legend\\BackgroundSource", "Legend\\BackgroundColor", "Legend\\TextColor", "Legend\\TextColorSource", "Legend\\FontFamily", "Legend\\FontSize", "Legend\\FontStyle", "Legend\\FontWeight", "Legend\\FontStretch", "Legend\\FontSource", "Legend\\SelectedFontUnit", "Legend\\SelectedFontUnitSource", "Legend\\BorderColor", "Legend\\BorderColorSource", "Legend\\BorderWidth", "Legend\\BorderWidthSource", "Legend\\BorderRounding", "Legend\\BorderRoundingSource", "Legend\\LayoutMode", "Legend\\LayoutModeSource", "Legend\\Alignment", "Legend\\AlignmentSource", "Legend\\VerticalFit", "Legend\\VerticalFitSource", "Legend\\HorizontalFit", "Legend\\HorizontalFitSource", "Legend\\Top", "Legend\\TopSource", "Legend\\Left", "Legend\\LeftSource", "Legend\\Right", "Legend\\RightSource", "Legend\\Bottom", "Legend\\BottomSource", "Legend\\Margin", "Legend\\MarginSource", "Legend\\IsReversed", "Legend\\IsReversedSource", "Legend\\Distance", "Legend\\DistanceSource", "Legend\\Spacing", "Legend\\SpacingSource", "Legend\\SampleSize", "Legend\\SampleSizeSource", "Legend\\SampleWidth", "Legend\\SampleWidthSource", "Legend\\HideForecast", "Legend\\HideForecastSource",
            "Subtitle\\FontFamily", "Subtitle\\FontSize", "Subtitle\\FontUnit", "Subtitle\\FontStyle", "Subtitle\\FontWeight", "Subtitle\\FontStretch", "Subtitle\\FontSource",  "Subtitle\\TextColor", "Subtitle\\TextColorSource", "Subtitle\\Alignment", "Subtitle\\AlignmentSource", "Subtitle\\Margin", "Subtitle\\MarginSource"
        };

        /// <summary>
        /// Scatter version of the pane renaming map: horizontal value-scale grid lines become
        /// vertical value grid lines in each pane, and the legend-label flags move to the pane
        /// root.
        /// </summary>
        private static readonly Dictionary<string, string> ScatterChartGraphPanePropertyMap = new Dictionary<string, string>
        {
            {"HorizontalValueScale\\GridLines", "VerticalValueGridLines\\MajorGridLines"},
            {"HorizontalValueScale\\GridLinesSource", "VerticalValueGridLines\\MajorGridLinesSource"},
            {"HorizontalValueScale\\MinorGridLines", "VerticalValueGridLines\\MinorGridLines"},
            {"HorizontalValueScale\\MinorGridLinesSource", "VerticalValueGridLines\\MinorGridLinesSource"},
            {"Legend\\ShowLegendLabels", "ShowLegendLabels"},
            {"Legend\\ShowLegendLabelsSource", "ShowLegendLabelsSource"},
            {"Subtitle", "Subtitle"}
        };

        /// <summary>
        /// Bar chart templates carry only whole template subtrees and variables, so applying one
        /// replaces those subtrees wholesale.
        /// </summary>
        private static readonly string[] BarChartGraphPropertyFilter =
        {
            "ColumnSeparatorTemplate", "GraphColumnTemplate", "TextColumnTemplate", "SymbolColumnTemplate", "GraphTemplate1", "GraphTemplate2", "GraphTemplate3", "GraphTemplate4", "GraphTemplate5", "GraphTemplate6", "GraphTemplate7", "GraphTemplate8", "Template", "Variables"
        };

        /// <summary>
        /// Same as the bar chart list without the column templates.
        /// </summary>
        private static readonly string[] PieChartGraphPropertyFilter =
        {
            "GraphTemplate1", "GraphTemplate2", "GraphTemplate3", "GraphTemplate4", "GraphTemplate5", "GraphTemplate6", "GraphTemplate7", "GraphTemplate8", "Template", "Variables"
        };

        /// <summary>
        /// A binder template copies only its "Template" subtree.
        /// </summary>
        private static readonly string[] BinderPropertyFilter =
        {
            "Template"
        };


        /// <summary>
        /// Appended to a series filter loaded from a version-0 stylesheet, so that the three
        /// axis-title paths are also applied from such files.
        /// </summary>
        private static readonly string[] SeriesChartFilterProperties =
        {
            "MainScale\\AxisTitle", "AlternateScale\\AxisTitle", "HorizontalScale\\AxisTitle"
        };

        /// <summary>
        /// Appended to series and scatter filters loaded from any stylesheet older than version 6.
        /// </summary>
        private static readonly string[] ScatterChartFilterProperties =
        {
            "Legend\\SampleSize"
        };

        /// <summary>
        /// Path to the container whose channels become pane targets. GetChannels turns it into one
        /// path per channel.
        /// </summary>
        private static readonly string[] ChartParts =
        {
            "Panes"
        };

        /// <summary>
        /// Builds the stylesheet from XML. The fields must be assigned before LoadFromXmlDocument
        /// runs, because loading calls the application information, the string store factory and
        /// the upgrader.
        /// </summary>
        public AnalysisStyleSheet(XContainer document, IConverter converter, IDocumentUpgrade upgrade,
            IApplicationInformation applicationInformation, Func<IDocumentStringStore> stringStoreFactory)
        {
            m_converter = converter;
            m_upgrade = upgrade;
            m_stringStoreFactory = stringStoreFactory;
            m_applicationInformation = applicationInformation;
            

            // Created before loading because LoadAnalysisSettings and Upgrade add entries to it.
            m_extractedData =new Dictionary<StyleSheetTarget, (ImmutableSearchTree<string, object> Properties, IEnumerable<string> Filter)>();
            LoadFromXmlDocument(document);
        }

        /// <summary>
        /// Builds a stylesheet from live analyses. Each analysis contributes the paths of its
        /// kind's static filter that hold a value. Series and scatter data are then derived from
        /// each other if one is missing. Bar, pie and binder get empty defaults when absent.
        /// </summary>
        public AnalysisStyleSheet(IEnumerable<AnalysisProperties> data, IConverter converter, IDocumentUpgrade upgrade, IApplicationInformation applicationInformation, Func<IDocumentStringStore> stringStoreFactory)
        {
            m_converter = converter;
            m_extractedData = new Dictionary<StyleSheetTarget, (ImmutableSearchTree<string, object> Properties, IEnumerable<string> Filter)>();
            m_upgrade = upgrade;
            m_stringStoreFactory = stringStoreFactory;
            m_applicationInformation = applicationInformation;

            foreach (AnalysisProperties analysisProperties in data)
            {
                // Every analysis must name its kind. A missing name throws here, and an
                // unsupported name throws from GetTarget.
                string analysisName = analysisProperties.GetProperty<string>("Analysis", m_converter) ??
                                      throw new ArgumentOutOfRangeException(nameof(data), data,
                                          "Required property AnalysisName missing for one or more analysis.");

                StyleSheetTarget target = GetTarget(analysisName);

                ImmutableSearchTree<string, object> properties = ImmutableSearchTree<string, object>.Empty;
                // "Analysis" is appended so the template records its kind name, which the XML load
                // path supplies in LoadAnalysisSettings instead.
                foreach (string path in GetPropertyFilter(analysisName).Append("Analysis"))
                {
                    string[] parts = path.Split(StyleSheetPropertySeparator);
                    // A null result means the path is absent somewhere along its levels, and that
                    // path is left out of the template.
                    object value = GetNestedValue(analysisProperties.ManuscriptPropertyStore, parts);

                    if (value != null)
                    {
                        // BuildBranch returns the existing ancestors of the path, root at the
                        // bottom and deepest parent on top, with Empty for missing levels. Popping
                        // in reverse part order gives each part its parent. AddOrReplace returns a
                        // new parent that becomes the value for the next level. For
                        // "Legend\\FontSize" = 12, pop the legend node to get legend' with
                        // FontSize 12, then pop the root to get root' with Legend = legend'.
                        Stack<object> branch = BuildBranch(properties, parts);
                        foreach (string part in parts.Reverse())
                        {
                            value = ((ImmutableSearchTree<string, object>) branch.Pop()).AddOrReplace(part, value);
                        }

                        // After the last pop the value is the new root, so the immutable tree is
                        // replaced rather than modified.
                        properties = (ImmutableSearchTree<string, object>) value;
                    }
                }

                // The stored filter is the full static list for the kind, including paths that had
                // no value. Applying such a template therefore clears those paths in the target.
                m_extractedData.Add(target, (properties, GetPropertyFilter(analysisName)));
            }


            // Series data is derived first. If neither kind was given,
            // CreateCalendarDataFromScatterData adds a bare "TimeChart" series entry, and the next
            // step derives scatter data from that fresh entry.
            if (!m_extractedData.ContainsKey(StyleSheetTarget.SeriesChart))
            {
                CreateCalendarDataFromScatterData();
            }

            if (!m_extractedData.ContainsKey(StyleSheetTarget.ScatterChart))
            {
                CreateScatterDataFromCalendarData();
            }

            // Kinds without a source analysis get a tree holding only their "Analysis" name and an
            // empty filter. Applying them copies nothing but can still unpin properties.
            if (!m_extractedData.ContainsKey(StyleSheetTarget.BarChart))
            {
                ImmutableSearchTree<string, object> barChartProperties = ImmutableSearchTree<string, object>.Empty
                    .Add("Analysis", "OrdinalBarChart");
                m_extractedData.Add(StyleSheetTarget.BarChart, (barChartProperties, Array.Empty<string>()));
            }

            if (!m_extractedData.ContainsKey(StyleSheetTarget.PieChart))
            {
                ImmutableSearchTree<string, object> pieChartProperties = ImmutableSearchTree<string, object>.Empty
                    .Add("Analysis", "OrdinalPieChart");
                m_extractedData.Add(StyleSheetTarget.PieChart, (pieChartProperties, Array.Empty<string>()));
            }

            if (!m_extractedData.ContainsKey(StyleSheetTarget.Binder))
            {
                ImmutableSearchTree<string, object> pieChartProperties = ImmutableSearchTree<string, object>.Empty
                    .Add("Analysis", "Binder");
                m_extractedData.Add(StyleSheetTarget.Binder, (pieChartProperties, Array.Empty<string>()));
            }
        }

        /// <summary>
        /// Stays null unless LoadFromXml found a stored suggested version newer than the running
        /// client on a non-development build.
        /// </summary>
        public Version SuggestedVersion { get; private set; }

        /// <summary>
        /// Reads both settings element kinds into m_extractedData, then runs Upgrade, then resolves
        /// string references if the document carries a string store. The dictionary is only added
        /// to, so loading into an instance that already holds a target throws.
        /// </summary>
        public void LoadFromXml(XElement document)
        {
            // A missing Version element is treated as version 0, which triggers every migration
            // branch in Upgrade.
            int fromVersion = (int?) document.Element(DocumentXmlNamespace + "Version") ?? 0;

            // All three conditions must hold. An unparsable or missing SuggestedVersion leaves the
            // property unchanged, e.g. stored "3.2" against client 3.1 sets it, while client 3.4
            // leaves it null.
            if (  !m_applicationInformation.IsDevelopmentBuild
                && Version.TryParse((string?) document.Element(DocumentXmlNamespace + "SuggestedVersion"), out Version? suggestedVersion)
                && m_applicationInformation.ClientApplicationVersion < suggestedVersion)
            {
                SuggestedVersion = suggestedVersion;
            }

            foreach (XElement analysisSettings in document.Elements(DocumentXmlNamespace + "AnalysisSettings"))
            {
                // A missing Target attribute means the series chart. An unrecognized name makes
                // Enum.Parse throw ArgumentException.
                XAttribute? targetAttribute = analysisSettings.Attribute(DocumentXmlNamespace + "Target");
                StyleSheetTarget target = StyleSheetTarget.SeriesChart;
                if (targetAttribute != null)
                {
                    target = Enum.Parse<StyleSheetTarget>(targetAttribute.Value);
                }
                LoadAnalysisSettings(analysisSettings, target);
            }

            // Unlike the first element kind, a Target name that does not parse causes the element
            // to be skipped without error.
            foreach (XElement analysisSettings in document.Elements(DocumentXmlNamespace + "AnalysisSettings2"))
            {
                XAttribute? targetAttribute = analysisSettings.Attribute(DocumentXmlNamespace + "Target");
                StyleSheetTarget target = StyleSheetTarget.SeriesChart;
                if (targetAttribute == null || Enum.TryParse(targetAttribute.Value, out target))
                {
                    LoadAnalysisSettings(analysisSettings, target);
                }
            }


            // Runs after both element kinds are loaded so it can see every target, derive scatter
            // data from series data and add missing defaults.
            Upgrade(fromVersion);
            
            // When the document carries a string store, each tree is wrapped, converted by
            // ConvertPropertiesToString, and its store written back. Keys are snapshotted because
            // entries are reassigned inside the loop.
            IDocumentStringStore documentStringStore = m_stringStoreFactory();
            if (documentStringStore.PopulateStoreFromDocument(document))
            {
                //Obtain strings from the document
                foreach (StyleSheetTarget target in m_extractedData.Keys.ToArray())
                {
                    (ImmutableSearchTree<string, object> properties, IEnumerable<string> filter) = m_extractedData[target];
                    // Guid.Empty marks a throwaway wrapper that exists only to reach the
                    // property-tree operations. The converted tree is read back from
                    // ManuscriptPropertyStore.
                    AnalysisProperties analysisProperties =
                        new AnalysisProperties(Guid.Empty, properties);
                    
                    documentStringStore.ConvertPropertiesToString(analysisProperties);
                    m_extractedData[target] = (analysisProperties.ManuscriptPropertyStore, filter.AsList());
                }
            }
        }

        /// <summary>
        /// Applies the template matching the analysis's own kind, using NullTypeMapper for any
        /// unpinning traversal. The changed properties are then written back to the model.
        /// </summary>
        public void Apply(ManuscriptDataModel manuscriptDataModel, Guid analysisId, bool unpinProperties, bool excludeVariables)
        {
            AnalysisProperties analysisProperties = manuscriptDataModel.GetAnalysisProperties(analysisId);
            ApplyToAnalysisProperties(analysisProperties, new NullTypeMapper(), unpinProperties, excludeVariables);
            manuscriptDataModel.UpdateManuscriptProperties(analysisProperties);
        }

        /// <summary>
        /// Both the Properties and UsedProperties children are required, and ElementOrThrow throws
        /// if either is missing. The filter is the list of Name element texts in document order.
        /// </summary>
        private void LoadAnalysisSettings(XElement analysisSettingsElement, StyleSheetTarget target)
        {
            ImmutableSearchTree<string, object> properties =
                AnalysisProperties.DeserializeAnalysisProperties(
                    analysisSettingsElement.ElementOrThrow(AnalysisPropertiesTree.DocumentXmlNamespace + "Properties"));
            List<string> filter = analysisSettingsElement.ElementOrThrow(DocumentXmlNamespace + "UsedProperties")
                .Elements(DocumentXmlNamespace + "Name")
                .Select(x => x.Value).ToList();

            // The stored "Analysis" value is overwritten with the canonical name for the target,
            // so a SeriesChart entry always reads "TimeChart" even if it was saved from a
            // CategoryChart.
            string analysisName;
            switch (target)
            {
                case StyleSheetTarget.SeriesChart:
                    analysisName = "TimeChart";
                    break;
                case StyleSheetTarget.ScatterChart:
                    analysisName = "ScatterChart";
                    break;
                case StyleSheetTarget.BarChart:
                    analysisName = "OrdinalBarChart";
                    break;
                case StyleSheetTarget.PieChart:
                    analysisName = "OrdinalPieChart";
                    break;
                case StyleSheetTarget.Binder:
                    analysisName = "Binder";
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(target), target, "Unknown StyleSheetTarget.");
            }

            // Add throws if the same target appears in more than one settings element, including
            // one of each element kind.
            m_extractedData.Add(target, (properties.AddOrReplace("Analysis", analysisName), filter));
        }

        /// <summary>
        /// Migrates every loaded template to the current layout. The filter extensions and the
        /// scatter derivation depend on the stored version number. It then ensures bar, pie and
        /// binder entries exist and seeds the arrow and circle ornament templates.
        /// </summary>
        private void Upgrade(int fromVersion)
        {
            // For version-0 files the scatter template is rebuilt from the series template,
            // overwriting any scatter entry that was loaded.
            if (fromVersion == 0)
            {
                CreateScatterDataFromCalendarData();
            }

            // Iterates over a snapshot of the keys so the entry updates inside the loop do not
            // affect the enumeration.
            foreach (StyleSheetTarget target in m_extractedData.Keys.ToArray())
            {
                (ImmutableSearchTree<string, object> properties, IEnumerable<string> filter) = m_extractedData[target];

                AnalysisProperties analysisProperties = new AnalysisProperties(Guid.Empty, properties);
                // The upgrader works on the wrapper, and its resulting tree replaces the stored
                // one below. A version-0 series entry gains both extra path lists, while a
                // version-5 scatter entry gains only "Legend\\SampleSize".
                m_upgrade.Upgrade(fromVersion, analysisProperties);

                if (fromVersion == 0 && target == StyleSheetTarget.SeriesChart)
                {
                    filter = filter.Concat(SeriesChartFilterProperties);
                }

                if (fromVersion < 6)
                {
                    if (target == StyleSheetTarget.ScatterChart || target == StyleSheetTarget.SeriesChart)
                    {
                        filter = filter.Concat(ScatterChartFilterProperties);
                    }
                }

                // AsList materializes the concatenated filter so later reads do not rebuild the
                // Concat chain. Duplicate paths may remain, but ApplyToAnalysisProperties
                // enumerates the filter through Except, which yields each path once.
                m_extractedData[target] = (analysisProperties.ManuscriptPropertyStore, filter.AsList());
            }

            // Same defaults as the analyses constructor, for files that lack these kinds.
            if (!m_extractedData.ContainsKey(StyleSheetTarget.BarChart))
            {
                ImmutableSearchTree<string, object> barChartProperties = ImmutableSearchTree<string, object>.Empty
                    .Add("Analysis", "OrdinalBarChart");
                m_extractedData.Add(StyleSheetTarget.BarChart, (barChartProperties, Array.Empty<string>()));
            }

            if (!m_extractedData.ContainsKey(StyleSheetTarget.PieChart))
            {
                ImmutableSearchTree<string, object> pieChartProperties = ImmutableSearchTree<string, object>.Empty
                    .Add("Analysis", "OrdinalPieChart");
                m_extractedData.Add(StyleSheetTarget.PieChart, (pieChartProperties, Array.Empty<string>()));
            }

            if (!m_extractedData.ContainsKey(StyleSheetTarget.Binder))
            {
                ImmutableSearchTree<string, object> pieChartProperties = ImmutableSearchTree<string, object>.Empty
                    .Add("Analysis", "Binder");
                m_extractedData.Add(StyleSheetTarget.Binder, (pieChartProperties, Array.Empty<string>()));
            }

            // Seeds the arrow and circle ornament templates from the line ornament template for
            // series and scatter entries that do not list them yet.
            CopyTemplateLinePropertiesToTarget("TemplateArrowOrnamentProperties");
            CopyTemplateLinePropertiesToTarget("TemplateCircleOrnamentProperties");
        }

        /// <summary>
        /// For series and scatter entries, copies the TemplateLineOrnamentProperties subtree under
        /// the ornament's own key and adds its BorderColor and BorderWidth paths to the filter.
        /// Filters built from the static lists already contain the bare ornament name, so those
        /// entries are left unchanged.
        /// </summary>
        private void CopyTemplateLinePropertiesToTarget(string ornamentTarget)
        {
            void CopyTemplateProperties(StyleSheetTarget target, string analysisName)
            {
                // A missing target is skipped, since Upgrade has only added defaults for bar, pie
                // and binder.
                if (!m_extractedData.TryGetValue(target, out (ImmutableSearchTree<string, object> Properties, IEnumerable<string> Filter) data))
                {
                    return;
                }

                // The check is an exact match on the bare ornament name. Paths such as
                // "TemplateArrowOrnamentProperties\\BorderColor" do not stop the copy.
                if (m_extractedData[target].Filter.Any(f => f == ornamentTarget))
                {
                    return;
                }

                // If no line template exists, the tree keeps no ornament subtree, but the filter
                // is still extended and the "Analysis" name rewritten.
                ImmutableSearchTree<string, object> properties = data.Properties;
                if (properties.TryGetValue("TemplateLineOrnamentProperties", out object templateValue))
                {
                    properties = properties.AddOrReplace(ornamentTarget, templateValue);
                }

                IEnumerable<string> filter = m_extractedData[target].Filter.Append(ornamentTarget + "\\BorderColor")
                    .Append(ornamentTarget + "\\BorderWidth");

                m_extractedData[target] =
                    (properties.AddOrReplace("Analysis", analysisName), filter);
            }

            CopyTemplateProperties(StyleSheetTarget.SeriesChart, "TimeChart");
            CopyTemplateProperties(StyleSheetTarget.ScatterChart, "ScatterChart");
        }

        #region Calendar/Scatter Chart Conversions

        /// <summary>
        /// Derives the scatter template from the series template by dropping the eight series graph
        /// templates and renaming HorizontalScale to HorizontalValueScale. Everything else is kept
        /// and the full static scatter filter is assigned. With no series entry it adds a bare
        /// "ScatterChart" template instead.
        /// </summary>
        private void CreateScatterDataFromCalendarData()
        {
            if (!m_extractedData.TryGetValue(StyleSheetTarget.SeriesChart, out var seriesData))
            {
                //No time chart templates found, generate default ones
                m_extractedData.Add(StyleSheetTarget.ScatterChart,
                    (ImmutableSearchTree<string, object>.Empty.Add("Analysis", "ScatterChart"),
                        ScatterChartGraphPropertyFilter));
                return;
            }
            ImmutableSearchTree<string, object> templateProperties = seriesData.Properties;

            // Removes keys "TemplateGraphProperties1" through "TemplateGraphProperties8".
            // RemoveIfExists tolerates keys that are not there.
            for (int i = 1; i <= 8; i++)
            {
                templateProperties = templateProperties.RemoveIfExists("TemplateGraphProperties" + i);
            }

            if (templateProperties.TryGetValue("HorizontalScale", out object horizontalScale))
            {
                templateProperties = templateProperties.Remove("HorizontalScale");
                templateProperties = templateProperties.Add("HorizontalValueScale", horizontalScale);
            }


            // The indexer set replaces any existing scatter entry, unlike the Add in the
            // early-return branch.
            m_extractedData[StyleSheetTarget.ScatterChart] = (templateProperties.AddOrReplace("Analysis", "ScatterChart"), ScatterChartGraphPropertyFilter);
        }

        /// <summary>
        /// Mirror of CreateScatterDataFromCalendarData. It drops the graph templates, renames
        /// HorizontalValueScale back to HorizontalScale, and assigns the static series filter. With
        /// no scatter entry it adds a bare "TimeChart" template.
        /// </summary>
        private void CreateCalendarDataFromScatterData()
        {
            if (!m_extractedData.TryGetValue(StyleSheetTarget.ScatterChart, out var scatterData))
            {
                //No scatter templates found, generate default ones               
                m_extractedData.Add(StyleSheetTarget.SeriesChart,
                    (ImmutableSearchTree<string, object>.Empty.Add("Analysis", "TimeChart"),
                        CalendarChartGraphPropertyFilter));
                return;
            }

            var templateProperties = scatterData.Properties;

            for (int i = 1; i <= 8; i++)
            {
                templateProperties = templateProperties.RemoveIfExists("TemplateGraphProperties" + i);
            }

            if (templateProperties.TryGetValue("HorizontalValueScale", out object horizontalScale))
            {
                templateProperties = templateProperties.Remove("HorizontalValueScale");
                templateProperties = templateProperties.Add("HorizontalScale", horizontalScale);
            }


            m_extractedData[StyleSheetTarget.SeriesChart] = (templateProperties.AddOrReplace("Analysis", "TimeChart"),
                CalendarChartGraphPropertyFilter);
        }

        #endregion

        #region Save

        /// <summary>
        /// Writes format version 19, then one settings element per target: series and scatter as
        /// AnalysisSettings, the other three as AnalysisSettings2. It then writes the suggested
        /// version and the shared string store. All five targets must be present or the indexers
        /// throw.
        /// </summary>
        public void SaveToXml(XElement document)
        {
            // One store is shared by all five targets, so identical strings are stored once. Its
            // element is added last, after every tree has been converted to references.
            WpfDocumentStringStore documentStringStore = new WpfDocumentStringStore();
            // A file saved here reloads with fromVersion 19, so the version-0 and pre-6 branches
            // of Upgrade do not run for it.
            document.Add(new XElement(DocumentXmlNamespace + "Version", 19));

            foreach (StyleSheetTarget target in new[] {StyleSheetTarget.SeriesChart, StyleSheetTarget.ScatterChart})
            {
                XElement settingsElement = new XElement(DocumentXmlNamespace + "AnalysisSettings");
                PopulateAnalysisSettings(settingsElement, target, m_extractedData[target], documentStringStore);
                document.Add(settingsElement);
            }

            foreach (StyleSheetTarget target in new[] { StyleSheetTarget.BarChart, StyleSheetTarget.PieChart, StyleSheetTarget.Binder })
            {
                XElement settingsElement = new XElement(DocumentXmlNamespace + "AnalysisSettings2");
                PopulateAnalysisSettings(settingsElement, target, m_extractedData[target], documentStringStore);
                document.Add(settingsElement);
            }

            //Suggested version is largest for any anlaysis type
            Version? suggestedVersion = ChartPresentationBase.GetRequiredVersion(new AnalysisProperties(Guid.Empty, m_extractedData[StyleSheetTarget.SeriesChart].Properties), m_converter, true);
            // Only the series, bar and pie trees are consulted, and the largest required version
            // wins. Version's less-than operator treats null as smaller than any version, so a
            // null candidate never replaces a found one. E.g. series 2.1, bar null, pie 2.3 gives
            // 2.3.
            Version? barChartVersion =
                BarChartPresentationBase.GetRequiredVersion(
                    new AnalysisProperties(Guid.Empty, m_extractedData[StyleSheetTarget.BarChart].Properties),
                    m_converter, true);
            if (suggestedVersion == null || suggestedVersion < barChartVersion)
            {
                suggestedVersion = barChartVersion;
            }
            Version? pieChartVersion =
                PieChartPresentationBase.GetRequiredVersion(
                    new AnalysisProperties(Guid.Empty, m_extractedData[StyleSheetTarget.PieChart].Properties),
                    m_converter, true);
            if (suggestedVersion == null || suggestedVersion < pieChartVersion)
            {
                suggestedVersion = pieChartVersion;
            }

            // No element is written when none of the three kinds needs a particular version.
            if (suggestedVersion != null)
            {
                document.Add(new XElement(DocumentXmlNamespace + "SuggestedVersion", suggestedVersion));
            }

            document.Add(documentStringStore.CreateStoreElement());
        }

        /// <summary>
        /// Fills one settings element with namespace prefix declarations, the Target attribute, the
        /// serialized property tree and the UsedProperties list. The enum value is written via its
        /// name, which both Enum.Parse and Enum.TryParse in LoadFromXml accept.
        /// </summary>
        private void PopulateAnalysisSettings(XElement settingsElement, StyleSheetTarget target,
            (ImmutableSearchTree<string, object> Properties, IEnumerable<string> Filter) pair,
            WpfDocumentStringStore documentStringStore)
        {
            settingsElement.Add(new XAttribute(XNamespace.Xmlns + "i",
                XElementExtensions.SchemaInstanceXmlNamespace));
            settingsElement.Add(new XAttribute(XNamespace.Xmlns + "a",
                XElementExtensions.SchemaXmlNamespace));
            settingsElement.Add(new XAttribute(XNamespace.Xmlns + "w",
                XElementExtensions.WsdlTypeXmlNamespace));
            settingsElement.Add(new XAttribute(XNamespace.Xmlns + "m",
                AnalysisPropertiesTree.DocumentXmlNamespace));
            settingsElement.Add(new XAttribute(DocumentXmlNamespace + "Target", target));

            // AdjustForLegacy works on a wrapper around the stored tree with a fresh Version. The
            // in-memory entry in m_extractedData is not reassigned here.
            Version version = new Version();
            AnalysisProperties analysisProperties = new AnalysisProperties(Guid.Empty, pair.Properties);
            m_upgrade.AdjustForLegacy(analysisProperties, ref version);

            // Strings become references into the shared store before serialization, and
            // LoadFromXml's ConvertPropertiesToString reverses this on load.
            documentStringStore.ConvertPropertiesToReferences(analysisProperties);
            settingsElement.Add(AnalysisProperties.SerializeAnalysisProperties(analysisProperties.ManuscriptPropertyStore, m_converter));

            XElement propertiesElement = new XElement(DocumentXmlNamespace + "UsedProperties");
            foreach (string filter in pair.Filter)
            {
                // Title-mode paths that TitleModeHelper reports as automatic for this template are
                // left out of the saved list, so they are not applied after a reload. The check
                // uses the tree as stored, not the legacy-adjusted one.
                if (TitleModeHelper.IsAutomaticTitleModeProperty(target, filter, new AnalysisProperties(Guid.Empty, pair.Properties), m_converter))
                {
                    continue;
                }

                XElement nameElement = new XElement(DocumentXmlNamespace + "Name", filter);
                propertiesElement.Add(nameElement);
            }
            settingsElement.Add(propertiesElement);
        }

        /// <summary>
        /// Wraps the root element from SaveToXmlElement in a new XDocument.
        /// </summary>
        public XDocument SaveToXmlDocument()
        {
            return new XDocument(SaveToXmlElement());
        }

        /// <summary>
        /// Creates the StylesheetDocument root with the "doc" prefix declared, fills it through
        /// SaveToXml, then runs RemoveRedundantNamespaces over the finished tree.
        /// </summary>
        public XElement SaveToXmlElement()
        {
            XElement root = new XElement(DocumentXmlNamespace + "StylesheetDocument");
            root.Add(new XAttribute(XNamespace.Xmlns + "doc", DocumentXmlNamespace));
            
            SaveToXml(root);
            root.RemoveRedundantNamespaces();

            return root;
        }

        #endregion

        #region Load

        /// <summary>
        /// Accepts either the StylesheetDocument element itself or a container holding it, e.g. an
        /// XDocument. Any other element falls back to a child lookup, and ElementOrThrow throws
        /// when no such child exists.
        /// </summary>
        private void LoadFromXmlDocument(XContainer document)
        {
            XElement? root = document as XElement ?? document.Element(DocumentXmlNamespace + "StylesheetDocument");

            if (root == null || root.Name != DocumentXmlNamespace + "StylesheetDocument")
            {
                root = document.ElementOrThrow(DocumentXmlNamespace + "StylesheetDocument");
            }

            LoadFromXml(root);

        }

        #endregion


        #region General
        /// <summary>
        /// Chooses the template from the analysis's own "Analysis" value. When variables are
        /// excluded, the "Variables" path is also dropped from the copied paths.
        /// </summary>
        public void ApplyToAnalysisProperties(ManuscriptPropertiesBase analysisProperties, IRecordTypeMapper typeMapper, bool unpinProperties, bool excludeVariables)
        {
            analysisProperties.ThrowIfNull(nameof(analysisProperties));

            string analysisName = analysisProperties.GetProperty<string>("Analysis", m_converter) ??
                                  throw new ArgumentOutOfRangeException(nameof(analysisProperties), analysisProperties,
                                      "Required property AnalysisName missing for one or more analysis.");

            ApplyToAnalysisProperties(analysisProperties, analysisName, excludeVariables ? new[] { "Variables" } : Array.Empty<string>(), new Dictionary<string, string>(), typeMapper, unpinProperties, excludeVariables);

        }

        /// <summary>
        /// Copies the chosen template's filtered paths into the analysis, overriding or clearing
        /// each one. Series and scatter charts then also get their pane paths per channel, and bar,
        /// pie and binder charts are optionally unpinned. overrideTarget chooses which template is
        /// used, independent of the analysis's own kind.
        /// </summary>
        public void ApplyToAnalysisProperties(ManuscriptPropertiesBase analysisProperties, string overrideTarget,
            IReadOnlyCollection<string> excludeProperties, IReadOnlyDictionary<string, string> propertyConversionMap, IRecordTypeMapper typeMapper, bool unpinProperties, bool excludeVariables)
        {
            analysisProperties.ThrowIfNull(nameof(analysisProperties));
            excludeProperties.ThrowIfNull(nameof(excludeProperties));
            propertyConversionMap.ThrowIfNull(nameof(propertyConversionMap));

            // The size paths are applied only when the series template says IsFixedSize is true,
            // whatever target is being applied. A missing value or false excludes them, while a
            // non-bool value leaves them included.
            if (!m_extractedData[StyleSheetTarget.SeriesChart].Properties.TryGetValue("IsFixedSize", out object fixedSizeValue) ||
                fixedSizeValue is bool isFixed && !isFixed)
            {
                excludeProperties = excludeProperties.Concat(new[]{"PresentationSizeInUnit", "Unit"}).ToArray();
            }

            StyleSheetTarget target = GetTarget(overrideTarget);
            Type targetType = GetTargetType(target);
            (ImmutableSearchTree<string, object> properties, IEnumerable<string> filter) = GetProperties(target);

            // Except yields each remaining path once, so duplicates in the filter are written a
            // single time.
            foreach (string sourceFilter in filter.Except(excludeProperties))
            {
                string[] parts = sourceFilter.Split(StyleSheetPropertySeparator);
                // The value is read under the template's path before any renaming. Null means the
                // template lacks that path, which clears it in the target below.
                object? value = GetNestedValue(properties, parts);

                // Only the first segment is renamed, e.g. a map "A" to "B" turns "A\\X" into
                // "B\\X" in the target.
                if (propertyConversionMap.TryGetValue(parts[0], out string? mappedTarget))
                {
                    parts[0] = mappedTarget;
                }
                
                Stack<object> branch = BuildBranch(analysisProperties.ManuscriptPropertyStore, parts);

                // Rebuilds the target branch bottom-up as in the constructor. The last pop is the
                // root, where StoreProperty sets the top-level key through the analysis properties
                // object. A null value at a lower level removes the key from its parent, and if
                // the resulting node is the Empty instance the next level removes its key as well.
                foreach (string part in parts.Reverse())
                {
                    bool final = branch.Count == 1;
                    ImmutableSearchTree<string, object> temp = (ImmutableSearchTree<string, object>) branch.Pop();

                    if (final)
                    {
                        // An Empty subtree reaching the top is stored as null, so the top-level
                        // key is cleared rather than set to an empty tree.
                        if (value == ImmutableSearchTree<string, object>.Empty)
                        {
                            value = null;
                        }

                        analysisProperties.StoreProperty(part, value);
                    }
                    else if (value == null || value == ImmutableSearchTree<string, object>.Empty)
                    {
                        value = temp.RemoveIfExists(part);
                    }
                    else
                    {
                        value = temp.AddOrReplace(part, value);
                    }
                }
            }

            switch (target)
            {
                case StyleSheetTarget.SeriesChart:
                case StyleSheetTarget.ScatterChart:
                    // GetChannels is called with the store as it stands after the loop above,
                    // because the argument is evaluated at call time. Each channel yields a path
                    // such as ["Panes", "#ch2"] that ApplyToPanes writes under.
                    ApplyToPanes(properties, false, target, analysisProperties, GetChannels(analysisProperties.ManuscriptPropertyStore, ChartParts), excludeProperties, Enumerable.Empty<string>(), propertyConversionMap);
                    break;
                case StyleSheetTarget.BarChart:
                    if (unpinProperties)
                    {
                        // Unpinning traverses the analysis's property tree and clears every
                        // property whose attribute marks it as pinning.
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
                        ManuscriptUtilities.TraverseProperties<BinderProperties>(analysisProperties, typeMapper, UnpinProperty);
                    }
                    break;
            }

            // Passing an empty variable set clears the values templated graphs and text boxes took
            // from variables, using the target's properties type.
            if (excludeVariables)
            {
                //Clears the global properties that templated graphs and text boxes take from variables.
                analysisProperties.ApplyVariables(targetType, new Dictionary<string, ZallaRen.AnalyticsProperties.Analyses.DocumentVariable>(), m_converter);
            }
        }

        /// <summary>
        /// Callback for TraverseProperties. It stores null under the reflected property's name on
        /// the current level only when the attribute's IsPinning flag is set.
        /// </summary>
        private static void UnpinProperty(ManuscriptPropertiesBase analysisProperties, System.Reflection.PropertyInfo propertyInfo,
            ManuscriptPropertyAttribute attribute)
        {
            if (attribute.IsPinning)
            {
                analysisProperties.StoreProperty(propertyInfo.Name, null);
            }
        }

        /// <summary>
        /// Applies a single tree directly to the target's root, since the one pane path is empty.
        /// It uses the pane list and map of the named kind without exclusions and can add extra
        /// paths. Only series and scatter names work here, as GetPaneProperties throws for the
        /// other kinds.
        /// </summary>
        public static void ApplyToPanes(ImmutableSearchTree<string, object> source, bool isSourcePane, ManuscriptPropertiesBase target,
            string analysisName, IReadOnlyCollection<string> additionalIncludeProperties)
        {
            ApplyToPanes(source, isSourcePane, GetTarget(analysisName), target, new[] { Array.Empty<string>() }, Array.Empty<string>(), additionalIncludeProperties, new Dictionary<string, string>());
        }

        /// <summary>
        /// Copies every pane-list path from source into each pane path of target. The renaming map
        /// is used in two directions: to pick the source name when the source is a pane, and to
        /// pick the pane-side target name. The write-back loop mirrors the one in
        /// ApplyToAnalysisProperties.
        /// </summary>
        private static void ApplyToPanes(ImmutableSearchTree<string, object> source, bool isSourcePane, StyleSheetTarget stylesheetTarget, ManuscriptPropertiesBase target, IEnumerable<string[]> panePaths, IReadOnlyCollection<string> excludeProperties, IEnumerable<string> additionalIncludeProperties, IReadOnlyDictionary<string, string> propertyConversionMap)
        {
            (IEnumerable<string> graphPropertyFilter, IDictionary<string, string> sourceToTarget) = GetPaneProperties(stylesheetTarget);

            // Exclusions are removed before the extra paths are added, so an extra path can
            // re-include an excluded one. Distinct keeps each path once.
            List<string> baseInclude = graphPropertyFilter.Except(excludeProperties).Concat(additionalIncludeProperties).Distinct().ToList();

            foreach (string[] panePath in panePaths)
            {
                foreach (string inclusion in baseInclude)
                {
                    string sourceInclusion;
                    // With a pane source, a chart-level entry like "HorizontalScale\\GridLines" is
                    // read from its pane name "VerticalGridLines\\MajorGridLines". That name has
                    // no map entry, so it is also written under that name.
                    if (isSourcePane)
                    {
                        if (!sourceToTarget.TryGetValue(inclusion, out sourceInclusion))
                        {
                            sourceInclusion = inclusion;
                        }
                    }
                    else
                    {
                        sourceInclusion = inclusion;
                    }

                    string[] sourceParts = sourceInclusion.Split(StyleSheetPropertySeparator);
                    object sourceValue = GetNestedValue(source, sourceParts);

                    // The conversion map renames the first source segment. The rejoined path is
                    // then what the renaming map is looked up with.
                    if (propertyConversionMap.TryGetValue(sourceParts[0], out string? mappedSource))
                    {
                        sourceParts[0] = mappedSource;
                        sourceInclusion = string.Join(@"\", sourceParts);
                    }

                    if (!sourceToTarget.TryGetValue(sourceInclusion, out string? targetInclusion))
                    {
                        targetInclusion = sourceInclusion;
                    }

                    // The pane path is prefixed, e.g. ["Panes", "#ch3", "VerticalGridLines",
                    // "MajorGridLines"]. With an empty pane path the value lands at the target's
                    // root.
                    string[] targetParts = panePath.Concat(targetInclusion.Split(StyleSheetPropertySeparator))
                        .ToArray();
                    Stack<object> targetBranch = BuildBranch(target.ManuscriptPropertyStore, targetParts);

                    foreach (string part in targetParts.Reverse())
                    {
                        bool final = targetBranch.Count == 1;
                        ImmutableSearchTree<string, object> tempBranch =
                            (ImmutableSearchTree<string, object>) targetBranch.Pop();

                        // For channel paths the final StoreProperty sets "Panes" on the target,
                        // replacing that top-level key with the rebuilt subtree.
                        if (final)
                        {
                            if (sourceValue == ImmutableSearchTree<string, object>.Empty)
                            {
                                sourceValue = null;
                            }

                            target.StoreProperty(part, sourceValue);
                        }
                        else if (sourceValue == null || sourceValue == ImmutableSearchTree<string, object>.Empty)
                        {
                            sourceValue = tempBranch.RemoveIfExists(part);
                        }
                        else
                        {
                            sourceValue = tempBranch.AddOrReplace(part, sourceValue);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Lazily yields one path per channel found under the given container path. A missing
        /// container yields nothing, so charts without panes skip the pane copy.
        /// </summary>
        private static IEnumerable<string[]> GetChannels(ImmutableSearchTree<string, object> analysisProperties, string[] parts)
        {
            ImmutableSearchTree<string, object> value = (ImmutableSearchTree<string, object>) GetNestedValue(analysisProperties, parts);
            if (value == null)
            {
                yield break;
            }

            // The subtree is wrapped only to enumerate its Channels. Each channel Id becomes the
            // "#ch" key, e.g. Id 2 gives "#ch2".
            AnalysisProperties analysisProps = new AnalysisProperties(Guid.Empty, value);
            foreach (AnalysisChannelProperties channel in analysisProps.Channels)
            {
                yield return parts.Append("#ch" + channel.Id).ToArray();
            }
        }

        /// <summary>
        /// Walks the tree one key per part and returns whatever object sits at the end, which may
        /// be a subtree or a leaf. Any missing key returns null, and an empty part list returns the
        /// tree itself.
        /// </summary>
        private static object GetNestedValue(ImmutableSearchTree<string, object> analysisProperties, string[] parts)
        {
            object root = analysisProperties;
            foreach (string part in parts)
            {
                if (!((ImmutableSearchTree<string, object>) root).TryGetValue(part, out root))
                {
                    return null;
                }
            }

            return root;
        }

        /// <summary>
        /// Returns the root plus one node for each part except the last, so the stack holds exactly
        /// parts.Length items. A one-part path gives just [root], which is why the write loops
        /// treat a count of 1 as the final step.
        /// </summary>
        private static Stack<object> BuildBranch(ImmutableSearchTree<string, object> root, string[] parts)
        {
            Stack<object> stack = new Stack<object>();
            ImmutableSearchTree<string, object> node = root;
            stack.Push(node);
            foreach (string part in parts.Take(parts.Length - 1))
            {
                if (node.TryGetValue(part, out object value))
                {
                    node = (ImmutableSearchTree<string, object>) value;
                }
                else
                {
                    // A missing level is represented by Empty so the write-back loop can still
                    // build the path from scratch.
                    node = ImmutableSearchTree<string, object>.Empty;
                }

                stack.Push(node);
            }

            return stack;
        }
        #endregion

        /// <summary>
        /// Returns the stored pair as is and throws KeyNotFoundException for a target with no
        /// entry.
        /// </summary>
        public (ImmutableSearchTree<string, object> Properties, IEnumerable<string> Filter) GetProperties(
            StyleSheetTarget target)
        {
            return m_extractedData[target];
        }

        /// <summary>
        /// The normalizer receives the dictionary itself, so it can change the stored templates in
        /// place.
        /// </summary>
        public void NormalizeProperties()
        {
            AnalysisStyleSheetNormalizer.Normalize(m_extractedData, m_converter);
        }

        #region Static Collections

        /// <summary>
        /// Only series and scatter charts have pane lists. Item2 is used because the map element of
        /// the local tuple is unnamed.
        /// </summary>
        private static (IEnumerable<string> Filter, IDictionary<string, string> Map) GetPaneProperties(StyleSheetTarget target)
        {
            (string[] Filter, Dictionary<string, string>) dataSource;
            switch (target)
            {
                case StyleSheetTarget.SeriesChart:
                    dataSource = (CalendarChartGraphPanePropertyFilter, CalendarChartGraphPanePropertyMap);
                    break;
                case StyleSheetTarget.ScatterChart:
                    dataSource = (ScatterChartGraphPanePropertyFilter, ScatterChartGraphPanePropertyMap);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(target), target, "Unknown target.");
            }

            return (dataSource.Filter, dataSource.Item2);
        }

        /// <summary>
        /// Each of the series and scatter kinds accepts two analysis names. Any other name throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private static StyleSheetTarget GetTarget(string analysisName)
        {
            switch (analysisName)
            {
                case "TimeChart":
                case "CategoryChart":
                    return StyleSheetTarget.SeriesChart;
                case "ScatterChart":
                case "OrdinalScatterChart":
                    return StyleSheetTarget.ScatterChart;
                case "OrdinalBarChart":
                    return StyleSheetTarget.BarChart;
                case "OrdinalPieChart":
                    return StyleSheetTarget.PieChart;
                case "Binder":
                    return StyleSheetTarget.Binder;
                default:
                    throw new ArgumentOutOfRangeException(nameof(analysisName), analysisName, "Unsupported analysis.");
            }
        }

        /// <summary>
        /// Scatter charts share the series properties type. The binder maps to object, and that
        /// type reaches only the ApplyVariables call.
        /// </summary>
        private static Type GetTargetType(StyleSheetTarget target)
        {
            switch (target)
            {
                case StyleSheetTarget.SeriesChart:
                case StyleSheetTarget.ScatterChart:
                    return typeof(TimeChartProperties);
                case StyleSheetTarget.BarChart:
                    return typeof(BarChartProperties);
                case StyleSheetTarget.PieChart:
                    return typeof(PieChartProperties);
                case StyleSheetTarget.Binder:
                    return typeof(object);
                default:
                    throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Returns the shared static arrays themselves, which the analyses constructor and the
        /// derivation helpers store directly as filters.
        /// </summary>
        private static string[] GetPropertyFilter(string analysisName)
        {
            switch (analysisName)
            {
                case "TimeChart":
                case "CategoryChart":
                    return CalendarChartGraphPropertyFilter;
                case "ScatterChart":
                case "OrdinalScatterChart":
                    return ScatterChartGraphPropertyFilter;
                case "OrdinalBarChart":
                    return BarChartGraphPropertyFilter;
                case "OrdinalPieChart":
                    return PieChartGraphPropertyFilter;
                case "Binder":
                    return BinderPropertyFilter;
                default:
                    throw new ArgumentOutOfRangeException(nameof(analysisName), analysisName, "Unsupported analysis.");
            }
        }

        #endregion
    }
}
