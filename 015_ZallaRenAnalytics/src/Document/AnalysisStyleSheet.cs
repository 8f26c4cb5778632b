/*
 * Keeps one styling entry per StyleSheetTarget (series chart, scatter chart, bar chart, binder)
 * and moves these entries between analyses and an XML stylesheet document. Each entry pairs an
 * immutable property tree, tagged with an "Analysis" name, with the list of backslash-separated
 * property paths that the entry governs. Entries are built either from existing analyses, by
 * copying the paths in a per-analysis filter, or from XML, where the stored version drives an
 * upgrade pass and missing bar chart and binder entries get defaults. ApplyToAnalysisProperties
 * writes an entry's listed paths back into an analysis, rebuilding each nested immutable tree from
 * leaf to root. For series and scatter charts it then repeats a narrower pane-level set for every
 * channel found under "Panes".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZallaRen.Analytics.Analyses.BarChart;
using ZallaRen.Analytics.Analyses.Binder;
using ZallaRen.Collections;
using ZallaRen.Communication;
using ZallaRen.Utilities;
using ZallaRen.Common;
using ZallaRen.Common.Utilities;
using ManuscriptPropertyAssociationPair = System.ValueTuple<ZallaRen.Collections.IImmutableSearchTree<string, object>, System.Collections.Generic.IEnumerable<string>>;

namespace ZallaRen.Analytics.Document
{
    public sealed class AnalysisStyleSheet : IXmlLoadSave
    {
        /// <summary>
        /// XML namespace used for every stylesheet element and attribute this class reads or
        /// writes, including Version, AnalysisSettings, AnalysisSettings2, Target, UsedProperties
        /// and Name.
        /// </summary>
        private static readonly XNamespace DocumentXmlNamespace = "http://schemas.vendor.example/2009/stylesheetdocument";
        /// <summary>
        /// Splits a property path such as "Legend\\FontSize" into its tree keys, one per nesting
        /// level; the same character is used to join paths again when the first key is renamed.
        /// </summary>
        private static readonly char[] StyleSheetPropertySeparator = {'\\'};

        /// <summary>
        /// Paths copied from a "TimeChart" or "CategoryChart" analysis into the series chart entry
        /// and applied back from it. Order matters on apply, because later paths overwrite earlier
        /// ones that touch the same key. Compared with the scatter list, it adds
        /// DefaultGraphMargin, DefaultGroupMargin and FrequencyNameProperties, and it styles the
        /// horizontal axis through HorizontalScale, which has date-related entries such as
        /// IncludeCentury and AbbreviationLevel.
        /// </summary>
        private static readonly string[] CalendarChartGraphPropertyFilter =
        {
            "Background",
            "BackgroundColor",
            "DefaultFontFamily",
            "DefaultGraphMargin",
            "DefaultGroupMargin",
            "BorderColor",
            "BorderWidth",
            "BorderRounding",
            "BorderPadding",
            "GraphArea",
            "DefaultAxisValueLabelsIsEnabled",
            "DefaultHorizontalAxisValueLabelsIsEnabled",
            "DefaultAxisAnnotationLabelsIsEnabled",
            "PaneMargin",
            "MinimumIndentationLeft",
            "MinimumIndentationRight",
            "Legend\\Location",
            "Legend\\ShowAnalysisInLegend",
            "Legend\\ShowLegend",
            "Legend\\ShowLegendLabels",
            "Legend\\Background",
            "Legend\\BackgroundColor",
            "Legend\\TextColor",
            "Legend\\FontFamily",
            "Legend\\FontSize",
            "Legend\\FontStyle",
            "Legend\\FontWeight",
            "Legend\\FontStretch",
            "Legend\\BorderColor",
            "Legend\\BorderWidth",
            "Legend\\BorderRounding",
            "Legend\\LayoutMode",
            "Legend\\Alignment",
            "Legend\\VerticalFit",
            "Legend\\HorizontalFit",
            "Legend\\Top",
            "Legend\\Left",
            "Legend\\Right",
            "Legend\\Bottom",
            "Legend\\Margin",
            "Legend\\IsReversed",
            "Legend\\Distance",
            "Legend\\Spacing",
            "Copyright",
            "LocaleName",
            "RightAxisDesignator",
            "LeftAxisDesignator",
            "TemplateGraphProperties1",
            "TemplateGraphProperties2",
            "TemplateGraphProperties3",
            "TemplateGraphProperties4",
            "TemplateGraphProperties5",
            "TemplateGraphProperties6",
            "TemplateGraphProperties7",
            "TemplateGraphProperties8",
            "TemplateTextBoxOrnamentProperties",
            "TemplateLineOrnamentProperties",
            "TemplateArrowOrnamentProperties",
            "TemplateObservationLabelProperties",
            "TemplateLineAxisAnnotationProperties",
            "TemplateAxisAnnotationValueLabelProperties",
            "TemplateRangePaintProperties",
            "MagnitudeNameProperties",
            "FrequencyNameProperties",
            "MainTitle\\FontFamily",
            "MainTitle\\FontSize",
            "MainTitle\\FontStyle",
            "MainTitle\\FontWeight",
            "MainTitle\\FontStretch",
            "MainTitle\\TextColor",
            "MainTitle\\Alignment",
            "MainTitle\\Margin",
            "Subtitle\\FontFamily",
            "Subtitle\\FontSize",
            "Subtitle\\FontStyle",
            "Subtitle\\FontWeight",
            "Subtitle\\FontStretch",
            "Subtitle\\TextColor",
            "Subtitle\\Alignment",
            "Subtitle\\Margin",
            "Copyright\\Alignment",
            "Copyright\\Distance",
            "MainScale\\FontFamily",
            "MainScale\\FontSize",
            "MainScale\\FontStyle",
            "MainScale\\FontWeight",
            "MainScale\\FontStretch",
            "MainScale\\TextColor",
            "MainScale\\ScaleMode",
            "MainScale\\ShowScaleInTitle",
            "MainScale\\TickMarkColor",
            "MainScale\\GridLines",
            "MainScale\\MinorGridLines",
            "MainScale\\AxisTitle",
            "MainScale\\ShowMinorTickMarks",
            "MainScale\\MinorTickMarkDivisions",
            "MainScale\\TickMode",
            "MainScale\\Distance",
            "AlternateScale\\FontFamily",
            "AlternateScale\\FontSize",
            "AlternateScale\\FontStyle",
            "AlternateScale\\FontWeight",
            "AlternateScale\\FontStretch",
            "AlternateScale\\TextColor",
            "AlternateScale\\ScaleMode",
            "AlternateScale\\ShowScaleInTitle",
            "AlternateScale\\TickMarkColor",
            "AlternateScale\\AxisTitle",
            "AlternateScale\\ShowMinorTickMarks",
            "AlternateScale\\MinorTickMarkDivisions",
            "AlternateScale\\TickMode",
            "AlternateScale\\Distance",
            "HorizontalScale\\FontFamily",
            "HorizontalScale\\FontSize",
            "HorizontalScale\\FontStyle",
            "HorizontalScale\\FontWeight",
            "HorizontalScale\\FontStretch",
            "HorizontalScale\\TextColor",
            "HorizontalScale\\TickMarkColor",
            "HorizontalScale\\GridLines",
            "HorizontalScale\\MinorGridLines",
            "HorizontalScale\\MinimumDetail",
            "HorizontalScale\\IncludeCentury",
            "HorizontalScale\\AbbreviationLevel",
            "HorizontalScale\\AxisTitle",
            "HorizontalScale\\DisplayRangeEndMargin",
            "HorizontalScale\\TickMode",
            "HorizontalScale\\Spacing",
            "HorizontalScale\\Distance",
        };

        /// <summary>
        /// Subset of series chart paths that ApplyToPanes writes into every pane channel. Both
        /// "ShowLegendLabels" and "Legend\\ShowLegendLabels" land on the pane's "ShowLegendLabels"
        /// key, and because the Legend path comes later in this list, its value is the one that
        /// remains.
        /// </summary>
        private static readonly string[] CalendarChartGraphPanePropertyFilter =
        {
            "GraphArea",
            "ShowLegendLabels",
            "DefaultAxisValueLabelsIsEnabled",
            "DefaultAxisAnnotationLabelsIsEnabled",
            "MainScale\\FontFamily",
            "MainScale\\FontSize",
            "MainScale\\FontStyle",
            "MainScale\\FontWeight",
            "MainScale\\FontStretch",
            "MainScale\\TextColor",
            "MainScale\\ScaleMode",
            "MainScale\\ShowScaleInTitle",
            "MainScale\\TickMarkColor",
            "MainScale\\GridLines",
            "MainScale\\MinorGridLines",
            "MainScale\\AxisTitle",
            "MainScale\\ShowMinorTickMarks",
            "MainScale\\MinorTickMarkDivisions",
            "MainScale\\TickMode",
            "MainScale\\Distance",
            "AlternateScale\\FontFamily",
            "AlternateScale\\FontSize",
            "AlternateScale\\FontStyle",
            "AlternateScale\\FontWeight",
            "AlternateScale\\FontStretch",
            "AlternateScale\\TextColor",
            "AlternateScale\\ScaleMode",
            "AlternateScale\\ShowScaleInTitle",
            "AlternateScale\\TickMarkColor",
            "AlternateScale\\AxisTitle",
            "AlternateScale\\ShowMinorTickMarks",
            "AlternateScale\\MinorTickMarkDivisions",
            "AlternateScale\\TickMode",
            "AlternateScale\\Distance",
            "HorizontalScale\\GridLines",
            "HorizontalScale\\MinorGridLines",
            "Legend\\ShowLegendLabels",
            "Subtitle\\FontFamily",
            "Subtitle\\FontSize",
            "Subtitle\\FontStyle",
            "Subtitle\\FontWeight",
            "Subtitle\\FontStretch",
            "Subtitle\\TextColor",
            "Subtitle\\Alignment",
            "Subtitle\\Margin",
        };

        /// <summary>
        /// Renames graph-level paths to their pane-level names. For example, the horizontal scale
        /// grid lines of the graph become the pane's vertical grid lines. ApplyToPanes looks up
        /// keys here both for the source path, when the source is itself a pane, and for the target
        /// path.
        /// </summary>
        private static readonly IDictionary<string, string> CalendarChartGraphPanePropertyMap = new Dictionary<string, string>
        {
            { "HorizontalScale\\GridLines", "VerticalGridLines\\MajorGridLines" },
            { "HorizontalScale\\MinorGridLines", "VerticalGridLines\\MinorGridLines" },
            { "Legend\\ShowLegendLabels", "ShowLegendLabels" },
            { "Subtitle", "Subtitle" },
        };

        /// <summary>
        /// Scatter chart counterpart of the series filter. The horizontal axis is styled through
        /// HorizontalValueScale, which carries ScaleMode and lacks the date-oriented entries of
        /// HorizontalScale.
        /// </summary>
        private static readonly string[] ScatterChartGraphPropertyFilter =
        {
            "Background",
            "BackgroundColor",
            "DefaultFontFamily",
            "BorderColor",
            "BorderWidth",
            "BorderRounding",
            "BorderPadding",
            "GraphArea",
            "DefaultAxisValueLabelsIsEnabled",
            "DefaultHorizontalAxisValueLabelsIsEnabled",
            "DefaultAxisAnnotationLabelsIsEnabled",
            "PaneMargin",
            "MinimumIndentationLeft",
            "MinimumIndentationRight",
            "Legend\\Location",
            "Legend\\ShowAnalysisInLegend",
            "Legend\\ShowLegend",
            "Legend\\ShowLegendLabels",
            "Legend\\Background",
            "Legend\\BackgroundColor",
            "Legend\\TextColor",
            "Legend\\FontFamily",
            "Legend\\FontSize",
            "Legend\\FontStyle",
            "Legend\\FontWeight",
            "Legend\\FontStretch",
            "Legend\\BorderColor",
            "Legend\\BorderWidth",
            "Legend\\BorderRounding",
            "Legend\\LayoutMode",
            "Legend\\Alignment",
            "Legend\\VerticalFit",
            "Legend\\HorizontalFit",
            "Legend\\Top",
            "Legend\\Left",
            "Legend\\Right",
            "Legend\\Bottom",
            "Legend\\Margin",
            "Legend\\IsReversed",
            "Legend\\Distance",
            "Legend\\Spacing",
            "Copyright",
            "LocaleName",
            "RightAxisDesignator",
            "LeftAxisDesignator",
            "TemplateGraphProperties1",
            "TemplateGraphProperties2",
            "TemplateGraphProperties3",
            "TemplateGraphProperties4",
            "TemplateGraphProperties5",
            "TemplateGraphProperties6",
            "TemplateGraphProperties7",
            "TemplateGraphProperties8",
            "TemplateTextBoxOrnamentProperties",
            "TemplateObservationLabelProperties",
            "TemplateLineOrnamentProperties",
            "TemplateArrowOrnamentProperties",
            "TemplateLineAxisAnnotationProperties",
            "TemplateAxisAnnotationValueLabelProperties",
            "TemplateRangePaintProperties",
            "MagnitudeNameProperties",
            "MainTitle\\FontFamily",
            "MainTitle\\FontSize",
            "MainTitle\\FontStyle",
            "MainTitle\\FontWeight",
            "MainTitle\\FontStretch",
            "MainTitle\\TextColor",
            "MainTitle\\Alignment",
            "MainTitle\\Margin",
            "Subtitle\\FontFamily",
            "Subtitle\\FontSize",
            "Subtitle\\FontStyle",
            "Subtitle\\FontWeight",
            "Subtitle\\FontStretch",
            "Subtitle\\TextColor",
            "Subtitle\\Alignment",
            "Subtitle\\Margin",
            "Copyright\\Alignment",
            "Copyright\\Distance",
            "MainScale\\FontFamily",
            "MainScale\\FontSize",
            "MainScale\\FontStyle",
            "MainScale\\FontWeight",
            "MainScale\\FontStretch",
            "MainScale\\TextColor",
            "MainScale\\ScaleMode",
            "MainScale\\ShowScaleInTitle",
            "MainScale\\TickMarkColor",
            "MainScale\\GridLines",
            "MainScale\\MinorGridLines",
            "MainScale\\AxisTitle",
            "MainScale\\ShowMinorTickMarks",
            "MainScale\\MinorTickMarkDivisions",
            "MainScale\\TickMode",
            "MainScale\\Distance",
            "AlternateScale\\FontFamily",
            "AlternateScale\\FontSize",
            "AlternateScale\\FontStyle",
            "AlternateScale\\FontWeight",
            "AlternateScale\\FontStretch",
            "AlternateScale\\TextColor",
            "AlternateScale\\ScaleMode",
            "AlternateScale\\ShowScaleInTitle",
            "AlternateScale\\TickMarkColor",
            "AlternateScale\\AxisTitle",
            "AlternateScale\\ShowMinorTickMarks",
            "AlternateScale\\MinorTickMarkDivisions",
            "AlternateScale\\TickMode",
            "AlternateScale\\Distance",
            "HorizontalValueScale\\FontFamily",
            "HorizontalValueScale\\FontSize",
            "HorizontalValueScale\\FontStyle",
            "HorizontalValueScale\\FontWeight",
            "HorizontalValueScale\\FontStretch",
            "HorizontalValueScale\\TextColor",
            "HorizontalValueScale\\TickMarkColor",
            "HorizontalValueScale\\GridLines",
            "HorizontalValueScale\\MinorGridLines",
            "HorizontalValueScale\\AxisTitle",
            "HorizontalValueScale\\ScaleMode",
            "HorizontalValueScale\\TickMode",
            "HorizontalValueScale\\Distance",
        };

        /// <summary>
        /// Scatter chart paths written into each pane channel. Unlike the series pane list, it has
        /// no top-level "ShowLegendLabels", so only the Legend path feeds that pane key.
        /// </summary>
        private static readonly string[] ScatterChartGraphPanePropertyFilter =
        {
            "GraphArea", "DefaultAxisValueLabelsIsEnabled", "DefaultAxisAnnotationLabelsIsEnabled", "MainScale\\FontFamily", "MainScale\\FontSize", "MainScale\\FontStyle", "MainScale\\FontWeight",
            "MainScale\\FontStretch", "MainScale\\TextColor", "MainScale\\ScaleMode", "MainScale\\ShowScaleInTitle", "MainScale\\TickMarkColor", "MainScale\\GridLines", "MainScale\\MinorGridLines",
            "MainScale\\AxisTitle", "MainScale\\ShowMinorTickMarks", "MainScale\\MinorTickMarkDivisions", "MainScale\\TickMode", "MainScale\\Distance", "AlternateScale\\FontFamily", "AlternateScale\\FontSize",
            "AlternateScale\\FontStyle", "AlternateScale\\FontWeight", "AlternateScale\\FontStretch", "AlternateScale\\TextColor", "AlternateScale\\ScaleMode", "AlternateScale\\ShowScaleInTitle", "AlternateScale\\TickMarkColor",
            "AlternateScale\\AxisTitle", "AlternateScale\\ShowMinorTickMarks", "AlternateScale\\MinorTickMarkDivisions", "AlternateScale\\TickMode", "AlternateScale\\Distance", "HorizontalValueScale\\GridLines",
            "HorizontalValueScale\\MinorGridLines", "Legend\\ShowLegendLabels", "Subtitle\\FontFamily", "Subtitle\\FontSize", "Subtitle\\FontStyle", "Subtitle\\FontWeight", "Subtitle\\FontStretch", "Subtitle\\TextColor",
            "Subtitle\\Alignment", "Subtitle\\Margin",
        };

        /// <summary>
        /// Same role as the series pane map, but targets VerticalValueGridLines to match the
        /// scatter chart's value-based horizontal axis.
        /// </summary>
        private static readonly IDictionary<string, string> ScatterChartGraphPanePropertyMap = new Dictionary<string, string>
        {
            { "HorizontalValueScale\\GridLines", "VerticalValueGridLines\\MajorGridLines" },
            { "HorizontalValueScale\\MinorGridLines", "VerticalValueGridLines\\MinorGridLines" },
            { "Legend\\ShowLegendLabels", "ShowLegendLabels" },
            { "Subtitle", "Subtitle" },
        };

        /// <summary>
        /// Bar chart paths extracted from an "OrdinalBarChart" analysis; these are whole template
        /// subtrees rather than individual leaf settings.
        /// </summary>
        private static readonly string[] BarChartGraphPropertyFilter =
        {
            "ColumnSeparatorTemplate",
            "GraphColumnTemplate",
            "TextColumnTemplate",
            "GraphTemplate1",
            "GraphTemplate2",
            "GraphTemplate3",
            "GraphTemplate4",
            "GraphTemplate5",
            "GraphTemplate6",
            "GraphTemplate7",
            "GraphTemplate8",
            "Template",
        };

        /// <summary>
        /// A binder contributes only its "Template" subtree to the stylesheet.
        /// </summary>
        private static readonly string[] BinderPropertyFilter =
        {
            "Template",
        };

        /// <summary>
        /// Used to read the "Analysis" name from property stores and to serialize property trees
        /// into XML.
        /// </summary>
        private readonly IConverter m_converter;
        /// <summary>
        /// Receives each loaded entry during Upgrade, together with the document's stored version.
        /// </summary>
        private readonly IDocumentUpgrade m_upgrade;
        /// <summary>
        /// Per-target pair: Item1 is the property tree holding the styling values plus an
        /// "Analysis" name; Item2 is the sequence of paths that the entry applies. Paths listed in
        /// Item2 but absent from Item1 are still applied, and they clear the matching value in the
        /// target analysis.
        /// </summary>
        private readonly Dictionary<StyleSheetTarget, ManuscriptPropertyAssociationPair> m_extractedData;

        /// <summary>
        /// Builds the stylesheet from a document that holds a StylesheetDocument root element; the
        /// load ends with Upgrade, which fills in defaults.
        /// </summary>
        public AnalysisStyleSheet(XContainer document, IConverter converter, IDocumentUpgrade upgrade)
        {
            m_converter = converter;
            m_upgrade = upgrade;
            m_extractedData = new Dictionary<StyleSheetTarget, ManuscriptPropertyAssociationPair>();

            // Must run after both fields and the dictionary are assigned, because loading calls
            // Upgrade, which uses m_upgrade and fills m_extractedData.
            LoadFromXmlDocument(document);
        }

        /// <summary>
        /// Builds the stylesheet from live analyses, one per target, and then guarantees that all
        /// four targets have an entry, which SaveToXml relies on. Two analyses that map to the same
        /// target, such as a TimeChart and a CategoryChart, make the dictionary Add throw.
        /// </summary>
        public AnalysisStyleSheet(IEnumerable<AnalysisProperties> data, IConverter converter, IDocumentUpgrade upgrade)
        {
            m_converter = converter;
            m_extractedData = new Dictionary<StyleSheetTarget, ManuscriptPropertyAssociationPair>();
            m_upgrade = upgrade;

            // Extract analysis properties
            foreach (var analysisProperties in data)
            {
                // Every analysis must name its kind; without it, neither the target nor the filter
                // can be chosen.
                var analysisName = analysisProperties.GetProperty<string>("Analysis", m_converter);
                if (analysisName == null)
                {
                    throw new ArgumentOutOfRangeException(nameof(data), data, "Required property AnalysisName missing for one or more analysis.");
                }

                // Throws ArgumentOutOfRangeException for any name outside the six supported
                // analysis names.
                var target = GetTarget(analysisName);

                IImmutableSearchTree<string, object> extractedAnalysisProperties = ImmutableSearchTree<string, object>.Empty;
                // "Analysis" is appended so the extracted tree keeps the analysis name even though
                // no filter lists it.
                foreach (var path in GetPropertyFilter(analysisName).Concat(new[] { "Analysis" }))
                {
                    var nestedProperties = path.Split(StyleSheetPropertySeparator);
                    // GetNestedValue returns null when any key along the path is missing, so
                    // absent settings are simply not copied.
                    var nestedValue = GetNestedValue(analysisProperties.ManuscriptPropertyStore, nestedProperties);

                    if (nestedValue == null)
                    {
                        continue;
                    }

                    // The stack records the tree at each level of the path, starting with the tree
                    // built so far, so the path can be rebuilt bottom-up in the immutable
                    // structure.
                    var stack = new Stack<object>();

                    var currentObject = (object)extractedAnalysisProperties;
                    stack.Push(currentObject);

                    // Walks only the parent keys; the last key is the leaf that receives the
                    // value.
                    foreach (var property in nestedProperties.Take(nestedProperties.Length - 1))
                    {
                        if (((IImmutableSearchTree<string, object>)currentObject).TryGetValue(property, out currentObject))
                        {
                            stack.Push(currentObject);
                        }
                        else
                        {
                            // A missing parent level starts from an empty tree, so the fold below
                            // creates it.
                            stack.Push(ImmutableSearchTree<string, object>.Empty);
                        }
                    }

                    // Folds from leaf to root. For "Legend\\FontSize" with value 12, the stack
                    // holds [root, Legend tree]; the first step gives
                    // LegendTree.AddOrReplace("FontSize", 12), and the second gives
                    // root.AddOrReplace("Legend", that new Legend tree).
                    foreach (var property in nestedProperties.Reverse())
                    {
                        var propertySet = (IImmutableSearchTree<string, object>)stack.Pop();
                        nestedValue = propertySet.AddOrReplace(property, nestedValue);
                    }

                    // After the last pop, nestedValue is the new root tree, which includes this
                    // path's value on top of all earlier ones.
                    extractedAnalysisProperties = (IImmutableSearchTree<string, object>)nestedValue;
                }

                // The filter array itself becomes the included list, so applying this entry later
                // touches exactly the extracted paths, including those that were missing here.
                m_extractedData.Add(target, new ManuscriptPropertyAssociationPair(extractedAnalysisProperties, GetPropertyFilter(analysisName)));
            }

            // If a chart style was not included, include one, as this is needed for inline styles. Also generate graph styles
            if (!m_extractedData.ContainsKey(StyleSheetTarget.SeriesChart))
            {
                // Runs before the scatter check, so when neither chart analysis was given, a
                // default series entry is created first and the scatter entry is then derived from
                // it.
                CreateCalendarDataFromScatterData();
            }

            if (!m_extractedData.ContainsKey(StyleSheetTarget.ScatterChart))
            {
                CreateScatterDataFromCalendarData();
            }

            if (!m_extractedData.ContainsKey(StyleSheetTarget.BarChart))
            {
                // The default bar chart entry carries only its analysis name and an empty included
                // list, so applying it copies no values.
                IImmutableSearchTree<string, object> extractedData = ImmutableSearchTree<string, object>.Empty
                    .Add("Analysis", "OrdinalBarChart");
                m_extractedData.Add(StyleSheetTarget.BarChart, new ManuscriptPropertyAssociationPair(extractedData, ArrayEx.Empty<string>()));
            }

            if (!m_extractedData.ContainsKey(StyleSheetTarget.Binder))
            {
                IImmutableSearchTree<string, object> extractedData = ImmutableSearchTree<string, object>.Empty
                    .Add("Analysis", "Binder");
                m_extractedData.Add(StyleSheetTarget.Binder, new ManuscriptPropertyAssociationPair(extractedData, ArrayEx.Empty<string>()));
            }
        }

        /// <summary>
        /// Reads every AnalysisSettings and AnalysisSettings2 child into m_extractedData and then
        /// upgrades the result to the current layout. A document without a Version element is
        /// treated as version 0.
        /// </summary>
        public void LoadFromXml(XElement document)
        {
            var version = (int?)document.Element(DocumentXmlNamespace + "Version") ?? 0;

            // Load
            foreach (var analysisSettings in document.Elements(DocumentXmlNamespace + "AnalysisSettings"))
            {
                var targetAttribute = analysisSettings.Attribute(DocumentXmlNamespace + "Target");
                // A first-format element without a Target attribute is treated as the series
                // chart.
                var target = StyleSheetTarget.SeriesChart;
                if (targetAttribute != null)
                {
                    // Enum.Parse throws on a target name it does not know, so an unknown value in
                    // a first-format element fails the whole load.
                    target = (StyleSheetTarget)Enum.Parse(typeof(StyleSheetTarget), targetAttribute.Value);
                }

                LoadAnalysisSettings(analysisSettings, target);
            }

            foreach (var analysisSettings in document.Elements(DocumentXmlNamespace + "AnalysisSettings2"))
            {
                var targetAttribute = analysisSettings.Attribute(DocumentXmlNamespace + "Target");
                StyleSheetTarget target = StyleSheetTarget.SeriesChart;
                // Second-format elements with an unrecognized target are skipped instead of
                // failing. A numeric Target that is not one of the four values still parses and
                // then throws in LoadAnalysisSettings.
                if (targetAttribute == null || Enum.TryParse(targetAttribute.Value, out target))
                {
                    LoadAnalysisSettings(analysisSettings, target);
                }
            }

            // Upgrade
            Upgrade(version);
        }

        /// <summary>
        /// Turns one settings element into an entry: the serialized property tree, plus the
        /// included path names from UsedProperties, tagged with the analysis name that matches the
        /// target.
        /// </summary>
        private void LoadAnalysisSettings(XElement analysisSettingsElement, StyleSheetTarget target)
        {
            // Both the Properties and the UsedProperties child elements are required;
            // ElementOrThrow fails when either one is missing.
            var properties = AnalysisProperties.DeserializeAnalysisProperties(analysisSettingsElement.ElementOrThrow(AnalysisPropertiesTree.DocumentXmlNamespace + "Properties"));

            var usedProperties = analysisSettingsElement.ElementOrThrow(DocumentXmlNamespace + "UsedProperties").Elements(DocumentXmlNamespace + "Name").Select(x => x.Value).ToList();

            string analysis;
            // Each target has one canonical analysis name. For example, a series chart is always
            // tagged "TimeChart", even if a "CategoryChart" analysis was its source.
            switch (target)
            {
                case StyleSheetTarget.SeriesChart:
                    analysis = "TimeChart";
                    break;
                case StyleSheetTarget.ScatterChart:
                    analysis = "ScatterChart";
                    break;
                case StyleSheetTarget.BarChart:
                    analysis = "OrdinalBarChart";
                    break;
                case StyleSheetTarget.Binder:
                    analysis = "Binder";
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(target), target, "Unknown StyleSheetTarget.");
            }

            // A second settings element for the same target makes Add throw, so a document may
            // hold at most one entry per target.
            m_extractedData.Add(target, new ManuscriptPropertyAssociationPair(properties.AddOrReplace("Analysis", analysis), usedProperties));
        }

        /// <summary>
        /// Brings entries loaded from an older document up to the current layout, then adds the bar
        /// chart and binder defaults and copies line ornament styling to the arrow ornament
        /// template.
        /// </summary>
        private void Upgrade(int fromVersion)
        {
            // Version 0 documents carry no scatter entry of their own, so one is derived from the
            // series entry before the per-entry upgrade runs over it.
            if (fromVersion == 0)
            {
                // In version 0, this had to be generated
                CreateScatterDataFromCalendarData();
            }

            // The keys are copied to an array first, so entries can be replaced through the
            // indexer inside the loop.
            foreach (var target in m_extractedData.Keys.ToArray())
            {
                var item = m_extractedData[target];
                // Each tree is wrapped in a throwaway AnalysisProperties so that the shared
                // upgrader can work on it; the upgraded tree is read back from
                // ManuscriptPropertyStore afterwards.
                var analysisProperties = new AnalysisProperties(Guid.Empty, item.Item1);

                m_upgrade.Upgrade(fromVersion, analysisProperties);
                var includedProperties = item.Item2;

                // Version 0 series entries did not list the axis titles, so the three AxisTitle
                // paths are added to their included list.
                if (fromVersion == 0 && target == StyleSheetTarget.SeriesChart)
                {
                    includedProperties = includedProperties.Concat(
                    new[]
                    {
                        "MainScale\\AxisTitle",
                        "AlternateScale\\AxisTitle",
                        "HorizontalScale\\AxisTitle",
                    }).ToList();
                }

                m_extractedData[target] = new ManuscriptPropertyAssociationPair(analysisProperties.ManuscriptPropertyStore, includedProperties);
            }

            // If a chart style was not included, include one, as this is needed for inline styles
            if (!m_extractedData.ContainsKey(StyleSheetTarget.BarChart))
            {
                IImmutableSearchTree<string, object> extractedData = ImmutableSearchTree<string, object>.Empty
                    .Add("Analysis", "OrdinalBarChart");
                m_extractedData.Add(StyleSheetTarget.BarChart, new ManuscriptPropertyAssociationPair(extractedData, ArrayEx.Empty<string>()));
            }

            if (!m_extractedData.ContainsKey(StyleSheetTarget.Binder))
            {
                IImmutableSearchTree<string, object> extractedData = ImmutableSearchTree<string, object>.Empty
                    .Add("Analysis", "Binder");
                m_extractedData.Add(StyleSheetTarget.Binder, new ManuscriptPropertyAssociationPair(extractedData, ArrayEx.Empty<string>()));
            }

            // Runs on every load, whatever the version; it skips entries whose included list
            // already names the arrow template.
            CopyTemplateLinePropertiesToTemplateArrowProperties();
        }

        /// <summary>
        /// For the two chart targets, gives the arrow ornament template the same styling as the
        /// line ornament template and adds the arrow border color and width to the included list.
        /// </summary>
        private void CopyTemplateLinePropertiesToTemplateArrowProperties()
        {
            // Will not do anything if the template arrow properties are already in included properties

            // Because we are migrating the arrows template from TemplateLineOrnament, we need to migrate all the prior values to both the TemplateLineOrnament and the TemplateArrowOrnament properties.
            void Copy(StyleSheetTarget target, string analysisName)
            {
                // A target that has no entry is left alone.
                if (!m_extractedData.TryGetValue(target, out ManuscriptPropertyAssociationPair targetData))
                {
                    return;
                }

                // The check matches the exact string "TemplateArrowOrnamentProperties", which the
                // chart filters contain. Entries built from those filters are therefore skipped,
                // as are entries whose saved UsedProperties already list it.
                if (m_extractedData[target].Item2.Any(f => f == "TemplateArrowOrnamentProperties"))
                {
                    return;
                }

                var targetStore = targetData.Item1;

                // The whole line ornament subtree is reused as the arrow subtree; if the line
                // template is absent, the store keeps whatever arrow value it had.
                if (targetStore.TryGetValue("TemplateLineOrnamentProperties", out var style))
                {
                    targetStore = targetStore.AddOrReplace("TemplateArrowOrnamentProperties", style);
                }

                // The included list is extended lazily with LINQ Append, so the two paths are
                // produced each time the list is enumerated, for example on apply or on save.
                var newIncludedProperties = m_extractedData[target].Item2
                    .Append("TemplateArrowOrnamentProperties\\BorderColor")
                    .Append("TemplateArrowOrnamentProperties\\BorderWidth");

                // The analysis name is written again along with the new store, so the entry stays
                // tagged with its canonical name.
                m_extractedData[target] = new ManuscriptPropertyAssociationPair(targetStore.AddOrReplace("Analysis", analysisName), newIncludedProperties);
            }

            // Only the chart targets have ornament templates.
            Copy(StyleSheetTarget.SeriesChart, "TimeChart");
            Copy(StyleSheetTarget.ScatterChart, "ScatterChart");
        }

        /// <summary>
        /// Derives the scatter entry from the series entry, or creates a bare default when no
        /// series entry exists, and includes the full scatter filter in either case.
        /// </summary>
        private void CreateScatterDataFromCalendarData()
        {
            if (!m_extractedData.TryGetValue(StyleSheetTarget.SeriesChart, out ManuscriptPropertyAssociationPair calendarData))
            {
                // Add throws when a scatter entry already exists; the constructor calls this only
                // when the scatter entry is missing.
                m_extractedData.Add(StyleSheetTarget.ScatterChart,
                    new ManuscriptPropertyAssociationPair(
                        ImmutableSearchTree<string, object>.Empty.Add("Analysis", "ScatterChart"),
                        ScatterChartGraphPropertyFilter));
                return;
            }

            var scatterData = calendarData.Item1;
            // Removes "TemplateGraphProperties1" through "TemplateGraphProperties8", leaving every
            // other series setting in place. Those paths remain in the scatter filter, so applying
            // the derived entry passes null for them.
            for (var i = 1; i <= 8; i++)
            {
                scatterData = scatterData.RemoveIfExists("TemplateGraphProperties" + i);
            }

            // The horizontal axis subtree is moved unchanged from HorizontalScale to
            // HorizontalValueScale, where the scatter filter reads it.
            if (scatterData.TryGetValue("HorizontalScale", out var horizontalScale))
            {
                scatterData = scatterData.Remove("HorizontalScale");
                scatterData = scatterData.Add("HorizontalValueScale", horizontalScale);
            }

            // The indexer both adds a new entry and replaces an existing one, as on a version 0
            // load where a scatter entry was read from the document.
            m_extractedData[StyleSheetTarget.ScatterChart] = new ManuscriptPropertyAssociationPair(scatterData.AddOrReplace("Analysis", "ScatterChart"),
                ScatterChartGraphPropertyFilter);
        }

        /// <summary>
        /// Mirror of CreateScatterDataFromCalendarData: derives the series entry from the scatter
        /// entry, or creates a bare "TimeChart" default, and includes the full series filter.
        /// </summary>
        private void CreateCalendarDataFromScatterData()
        {
            if (!m_extractedData.TryGetValue(StyleSheetTarget.ScatterChart, out ManuscriptPropertyAssociationPair scatterData))
            {
                m_extractedData.Add(StyleSheetTarget.SeriesChart,
                    new ManuscriptPropertyAssociationPair(
                        ImmutableSearchTree<string, object>.Empty.Add("Analysis", "TimeChart"),
                        CalendarChartGraphPropertyFilter));
                return;
            }

            var calendarData = scatterData.Item1;
            for (var i = 1; i <= 8; i++)
            {
                calendarData = calendarData.RemoveIfExists("TemplateGraphProperties" + i);
            }

            // Moves the scatter horizontal axis subtree back to the series key HorizontalScale.
            if (calendarData.TryGetValue("HorizontalValueScale", out var horizontalScale))
            {
                calendarData = calendarData.Remove("HorizontalValueScale");
                calendarData = calendarData.Add("HorizontalScale", horizontalScale);
            }

            m_extractedData[StyleSheetTarget.SeriesChart] = new ManuscriptPropertyAssociationPair(calendarData.AddOrReplace("Analysis", "TimeChart"),
                CalendarChartGraphPropertyFilter);
        }

        /// <summary>
        /// Writes the current format, version 5, so a later load skips the version 0 upgrade steps.
        /// All four targets are indexed directly, so each one must have an entry.
        /// </summary>
        public void SaveToXml(XElement document)
        {
            document.Add(new XElement(DocumentXmlNamespace + "Version", 5));

            // Chart entries use the first element name, which the loader parses strictly.
            foreach (var target in new StyleSheetTarget[] { StyleSheetTarget.SeriesChart, StyleSheetTarget.ScatterChart })
            {
                var analysisSettings = new XElement(DocumentXmlNamespace + "AnalysisSettings");
                PopulateAnalysisSettings(analysisSettings, target, m_extractedData[target]);
                document.Add(analysisSettings);
            }

            // Bar chart and binder entries use AnalysisSettings2, whose loader skips targets it
            // cannot parse.
            foreach (var target in new StyleSheetTarget[] { StyleSheetTarget.BarChart, StyleSheetTarget.Binder })
            {
                var analysisSettings = new XElement(DocumentXmlNamespace + "AnalysisSettings2");
                PopulateAnalysisSettings(analysisSettings, target, m_extractedData[target]);
                document.Add(analysisSettings);
            }
        }

        /// <summary>
        /// Fills one settings element with namespace prefixes, the target, the serialized property
        /// tree and the included path names, in the layout that LoadAnalysisSettings reads back.
        /// </summary>
        private void PopulateAnalysisSettings(XElement settingsElement, StyleSheetTarget target, ManuscriptPropertyAssociationPair pair)
        {
            // Declares prefixes on the settings element so that the serialized properties below
            // can use short prefixes instead of repeating full namespace declarations.
            settingsElement.Add(new XAttribute(XNamespace.Xmlns + "i", XElementExtensions.SchemaInstanceXmlNamespace));
            settingsElement.Add(new XAttribute(XNamespace.Xmlns + "a", XElementExtensions.SchemaXmlNamespace));
            settingsElement.Add(new XAttribute(XNamespace.Xmlns + "w", XElementExtensions.WsdlTypeXmlNamespace));
            settingsElement.Add(new XAttribute(XNamespace.Xmlns + "m", AnalysisPropertiesTree.DocumentXmlNamespace));

            // The enum is written by name, which Enum.Parse and Enum.TryParse accept on load.
            settingsElement.Add(new XAttribute(DocumentXmlNamespace + "Target", target));

            settingsElement.Add(AnalysisProperties.SerializeAnalysisProperties(pair.Item1, m_converter));

            // Each included path becomes one Name element, in sequence order, which also
            // enumerates any lazily appended arrow paths.
            var usedProperties = new XElement(DocumentXmlNamespace + "UsedProperties");
            foreach (var key in pair.Item2)
            {
                var property = new XElement(DocumentXmlNamespace + "Name", key);
                usedProperties.Add(property);
            }

            settingsElement.Add(usedProperties);
        }

        /// <summary>
        /// Wraps the settings in a StylesheetDocument root element, the element that
        /// LoadFromXmlDocument requires.
        /// </summary>
        public XDocument SaveToXmlDocument()
        {
            var document = new XElement(DocumentXmlNamespace + "StylesheetDocument");

            document.Add(new XAttribute(XNamespace.Xmlns + "doc", DocumentXmlNamespace));

            SaveToXml(document);
            // Runs after SaveToXml so that namespace declarations repeated on children are removed
            // once the whole tree is built.
            document.RemoveRedundantNamespaces();

            return new XDocument(document);
        }

        /// <summary>
        /// Throws when the StylesheetDocument root element is missing, before any entry is read.
        /// </summary>
        private void LoadFromXmlDocument(XContainer document)
        {
            var documentElement = document.ElementOrThrow(DocumentXmlNamespace + "StylesheetDocument");
            LoadFromXml(documentElement);
        }

        /// <summary>
        /// Apply the style sheet to the given analysis.
        /// </summary>
        /// <remarks>Use to apply style sheet to individual analyses.</remarks>
        /// <param name="analysisProperties">The target analysis properties.</param>
        /// <param name="typeMapper">The current AnalysisTypeMapper.</param>
        /// <param name="unpinProperties">Whether to remove all pin marks from analysis properties.</param>
        public void ApplyToAnalysisProperties(ManuscriptPropertiesBase analysisProperties, IRecordTypeMapper typeMapper, bool unpinProperties)
        {
            if (analysisProperties == null)
            {
                throw new ArgumentNullException(nameof(analysisProperties));
            }

            // The analysis's own name picks the target; a missing or unsupported name makes
            // GetTarget throw ArgumentOutOfRangeException.
            var analysisName = analysisProperties.GetProperty<string>("Analysis", m_converter);

            // Applies every included path, without exclusions or renaming.
            ApplyToAnalysisProperties(analysisProperties, analysisName, ArrayEx.Empty<string>(), new Dictionary<string, string>(), typeMapper, unpinProperties);
        }

        /// <summary>
        /// Copies each included path of the entry for overrideTarget into analysisProperties,
        /// optionally skipping paths or renaming their first key. For chart targets it then applies
        /// the pane set to every channel; for bar charts and binders it can clear pinned
        /// properties.
        /// </summary>
        public void ApplyToAnalysisProperties(ManuscriptPropertiesBase analysisProperties, string overrideTarget, IReadOnlyCollection<string> excludeProperties, IReadOnlyDictionary<string, string> propertyConversionMap, IRecordTypeMapper typeMapper, bool unpinProperties)
        {
            if (analysisProperties == null)
            {
                throw new ArgumentNullException(nameof(analysisProperties));
            }

            if (excludeProperties == null)
            {
                throw new ArgumentNullException(nameof(excludeProperties));
            }

            if (propertyConversionMap == null)
            {
                throw new ArgumentNullException(nameof(propertyConversionMap));
            }

            // overrideTarget is an analysis name, such as "TimeChart", not an enum value, so
            // styling from one analysis kind can be applied to another.
            var target = GetTarget(overrideTarget);

            var propertyCollection = GetProperties(target);
            var store = propertyCollection.Item1;

            // Except also removes duplicate paths. An excluded path must match the full string,
            // for example "Legend\\FontSize".
            foreach (var propertyPath in propertyCollection.Item2.Except(excludeProperties))
            {
                var propertyParts = propertyPath.Split(StyleSheetPropertySeparator);

                // The value is read under the stylesheet's own key names, before the conversion
                // map renames anything.
                var value = GetNestedValue(store, propertyParts);

                // Only the first key is renamed. For example, a map entry "MainScale" to
                // "AlternateScale" writes the MainScale font size into AlternateScale\\FontSize.
                if (propertyConversionMap.TryGetValue(propertyParts[0], out var convertedProperty))
                {
                    propertyParts[0] = convertedProperty;
                }

                var stack = new Stack<object>();

                // The store is read fresh for each path, so every path builds on the result of the
                // previous StoreProperty call.
                var currentObject = (object)analysisProperties.ManuscriptPropertyStore;
                stack.Push(currentObject);

                foreach (var property in propertyParts.Take(propertyParts.Length - 1))
                {
                    if (((IImmutableSearchTree<string, object>)currentObject).TryGetValue(property, out currentObject))
                    {
                        stack.Push(currentObject);
                    }
                    else
                    {
                        stack.Push(ImmutableSearchTree<string, object>.Empty);
                    }
                }

                foreach (var property in propertyParts.Reverse())
                {
                    var propertySet = (IImmutableSearchTree<string, object>)stack.Pop();
                    // The bottom of the stack is the analysis store itself, whose top-level keys
                    // are written through StoreProperty instead of being rebuilt as a tree.
                    if (ReferenceEquals(propertySet, analysisProperties.ManuscriptPropertyStore))
                    {
                        // An empty subtree is passed to StoreProperty as null at the top level.
                        if (ReferenceEquals(value, ImmutableSearchTree<string, object>.Empty))
                        {
                            value = null;
                        }

                        analysisProperties.StoreProperty(property, value);
                    }
                    else
                    {
                        // A missing or empty value removes the key from its parent, so a setting
                        // that the stylesheet lacks clears the analysis's value. If the removal
                        // leaves the shared Empty instance, the next level removes the parent key
                        // as well.
                        if (value == null || ReferenceEquals(value, ImmutableSearchTree<string, object>.Empty))
                        {
                            value = propertySet.RemoveIfExists(property);
                        }
                        else
                        {
                            value = propertySet.AddOrReplace(property, value);
                        }
                    }
                }
            }

            switch (target)
            {
                case StyleSheetTarget.SeriesChart:
                case StyleSheetTarget.ScatterChart:
                    // Chart styling is also pushed into each pane channel, using the same
                    // exclusions and renaming. The channels are read from the store after the loop
                    // above has finished writing. The unpin flag has no effect for chart targets.
                    ApplyToPanes(store, false, target, analysisProperties, GetChannels(analysisProperties.ManuscriptPropertyStore, new[] { "Panes" }), excludeProperties, Enumerable.Empty<string>(), propertyConversionMap);
                    break;
                case StyleSheetTarget.BarChart:
                    if (unpinProperties)
                    {
                        // Visits the analysis's properties through the type mapper and clears each
                        // one that is marked as pinning.
                        analysisProperties.TraverseProperties<BarChartProperties>(typeMapper, UnpinProperty);
                    }

                    break;
                case StyleSheetTarget.Binder:
                    if (unpinProperties)
                    {
                        analysisProperties.TraverseProperties<BinderProperties<BinderDefaultProperties, PageDefaultProperties<TextDefaultProperties, ChartTextDefaultProperties>, TextDefaultProperties, ChartTextDefaultProperties, BinderTemplateProperties, PageTemplateProperties<TextTemplateProperties, ChartTextTemplateProperties>, TextTemplateProperties, ChartTextTemplateProperties>>(typeMapper, UnpinProperty);
                    }

                    break;
            }
        }

        /// <summary>
        /// Callback for TraverseProperties: stores null for a property whose attribute has
        /// IsPinning set and leaves every other property unchanged.
        /// </summary>
        private static void UnpinProperty(ManuscriptPropertiesBase analysisProperties, System.Reflection.PropertyInfo propertyInfo, ManuscriptPropertyAttribute attribute)
        {
            if (attribute.IsPinning)
            {
                analysisProperties.StoreProperty(propertyInfo.Name, null);
            }
        }

        /// <summary>
        /// Applies pane-level styling from source straight into the top level of target, with a
        /// single empty pane path and no exclusions or renaming. Set isSourcePane when source is
        /// itself a pane, so that pane-side names are read from it. Throws for bar chart and binder
        /// names, which have no pane filter.
        /// </summary>
        public static void ApplyToPanes(IImmutableSearchTree<string, object> source, bool isSourcePane, ManuscriptPropertiesBase target, string analysisName, IReadOnlyCollection<string> additionalIncludeProperties)
        {
            ApplyToPanes(source, isSourcePane, GetTarget(analysisName), target, new[] { ArrayEx.Empty<string>() }, ArrayEx.Empty<string>(), additionalIncludeProperties, new Dictionary<string, string>());
        }

        /// <summary>
        /// Writes each pane property from source into target under every path in panePaths. An
        /// empty path writes at the root; a path such as ["Panes","#ch2"] writes inside that
        /// channel.
        /// </summary>
        private static void ApplyToPanes(IImmutableSearchTree<string, object> source, bool isSourcePane, StyleSheetTarget stylesheetTarget, ManuscriptPropertiesBase target, IEnumerable<string[]> panePaths, IReadOnlyCollection<string> excludeProperties, IEnumerable<string> additionalIncludeProperties, IReadOnlyDictionary<string, string> propertyConversionMap)
        {
            var paneProperties = GetPaneProperties(stylesheetTarget);
            var paneFilter = paneProperties.Item1;
            var paneMap = paneProperties.Item2;
            // Extra paths are added after exclusions are removed, so a path that is both excluded
            // and added is still applied; Distinct keeps it from being applied twice.
            var properties = paneFilter.Except(excludeProperties).Concat(additionalIncludeProperties).Distinct().ToList();

            foreach (var panePath in panePaths)
            {
                foreach (var propertyPath in properties)
                {
                    string sourceProperty;
                    // A pane source already stores values under their mapped names. For example,
                    // "HorizontalScale\\GridLines" is read from the pane as
                    // "VerticalGridLines\\MajorGridLines".
                    if (isSourcePane)
                    {
                        if (!paneMap.TryGetValue(propertyPath, out sourceProperty))
                        {
                            sourceProperty = propertyPath;
                        }
                    }
                    else
                    {
                        sourceProperty = propertyPath;
                    }

                    var propertyParts = sourceProperty.Split(StyleSheetPropertySeparator);

                    var value = GetNestedValue(source, propertyParts);

                    // Renaming the first key changes where the value is written and which map
                    // entry applies, but not where it was read.
                    if (propertyConversionMap.TryGetValue(propertyParts[0], out var convertedProperty))
                    {
                        propertyParts[0] = convertedProperty;
                        sourceProperty = string.Join("\\", propertyParts);
                    }

                    string targetProperty;
                    // With a graph source, "HorizontalScale\\GridLines" maps to
                    // "VerticalGridLines\\MajorGridLines". With a pane source, the name is already
                    // a map value, not a key, so it is written under the same name.
                    if (!paneMap.TryGetValue(sourceProperty, out targetProperty))
                    {
                        targetProperty = sourceProperty;
                    }

                    // For series channel Id 3, this gives ["Panes", "#ch3", "VerticalGridLines",
                    // "MajorGridLines"].
                    var fullPath = panePath.Concat(targetProperty.Split(StyleSheetPropertySeparator)).ToArray();

                    var stack = new Stack<object>();

                    var currentObject = (object)target.ManuscriptPropertyStore;
                    stack.Push(currentObject);

                    foreach (var property in fullPath.Take(fullPath.Length - 1))
                    {
                        if (((IImmutableSearchTree<string, object>)currentObject).TryGetValue(property, out currentObject))
                        {
                            stack.Push(currentObject);
                        }
                        else
                        {
                            stack.Push(ImmutableSearchTree<string, object>.Empty);
                        }
                    }

                    // Same leaf-to-root fold as in ApplyToAnalysisProperties. With a non-empty
                    // pane path, the top-level key that reaches StoreProperty is the first pane
                    // path key, so the whole rebuilt subtree is stored once per property.
                    foreach (var property in fullPath.Reverse())
                    {
                        var propertySet = (IImmutableSearchTree<string, object>)stack.Pop();
                        if (ReferenceEquals(propertySet, target.ManuscriptPropertyStore))
                        {
                            if (ReferenceEquals(value, ImmutableSearchTree<string, object>.Empty))
                            {
                                value = null;
                            }

                            target.StoreProperty(property, value);
                        }
                        else
                        {
                            if (value == null || ReferenceEquals(value, ImmutableSearchTree<string, object>.Empty))
                            {
                                value = propertySet.RemoveIfExists(property);
                            }
                            else
                            {
                                value = propertySet.AddOrReplace(property, value);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Lazily yields one path per channel of the tree at parts; the path for channel Id 2 under
        /// ["Panes"] is ["Panes", "#ch2"]. It yields nothing when that tree is missing.
        /// </summary>
        private static IEnumerable<string[]> GetChannels(IImmutableSearchTree<string, object> analysisProperties, ICollection<string> parts)
        {
            var panes = (IImmutableSearchTree<string, object>)GetNestedValue(analysisProperties, parts);
            if (panes == null)
            {
                yield break;
            }

            // Wraps the tree in a temporary AnalysisProperties only to enumerate its Channels.
            var paneProperties = new AnalysisProperties(Guid.Empty, panes);
            foreach (var panePropertiesChannel in paneProperties.Channels)
            {
                yield return parts.Concat(new[] { "#ch" + panePropertiesChannel.Id }).ToArray();
            }
        }

        /// <summary>
        /// Follows parts key by key from the root and returns null as soon as a key is missing. An
        /// empty parts list returns the root itself, and every level except the last must hold a
        /// tree.
        /// </summary>
        private static object GetNestedValue(IImmutableSearchTree<string, object> analysisProperties, IEnumerable<string> parts)
        {
            object value = analysisProperties;
            foreach (var property in parts)
            {
                if (!((IImmutableSearchTree<string, object>)value).TryGetValue(property, out value))
                {
                    return null;
                }
            }

            return value;
        }

        /// <summary>
        /// Returns the stored pair for target; the dictionary indexer throws KeyNotFoundException
        /// when the stylesheet has no entry for it.
        /// </summary>
        public ManuscriptPropertyAssociationPair GetProperties(StyleSheetTarget target)
        {
            return m_extractedData[target];
        }

        /// <summary>
        /// Chooses the pane filter and pane rename map for a chart target; bar charts and binders
        /// have none and throw.
        /// </summary>
        private static (IEnumerable<string>, IDictionary<string, string>) GetPaneProperties(StyleSheetTarget target)
        {
            (string[] filter, IDictionary<string, string> paneMap) result;
            switch (target)
            {
                case StyleSheetTarget.SeriesChart:
                    result = (CalendarChartGraphPanePropertyFilter, CalendarChartGraphPanePropertyMap);
                    break;
                case StyleSheetTarget.ScatterChart:
                    result = (ScatterChartGraphPanePropertyFilter, ScatterChartGraphPanePropertyMap);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(target), target, "Unknown target.");
            }

            return (result.filter, result.paneMap);
        }

        /// <summary>
        /// Maps analysis names to targets; a null or unlisted name throws
        /// ArgumentOutOfRangeException. GetPropertyFilter must accept the same names.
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
                case "Binder":
                    return StyleSheetTarget.Binder;
                default:
                    throw new ArgumentOutOfRangeException(nameof(analysisName), analysisName, "Unsupported analysis.");
            }
        }

        /// <summary>
        /// Returns the shared static filter arrays themselves, which are also stored as included
        /// lists, so callers must not modify them.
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
                case "Binder":
                    return BinderPropertyFilter;
                default:
                    throw new ArgumentOutOfRangeException(nameof(analysisName), analysisName, "Unsupported analysis.");
            }
        }
    }
}
