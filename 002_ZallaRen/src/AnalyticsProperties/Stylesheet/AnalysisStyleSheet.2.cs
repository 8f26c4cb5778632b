/*
 * Holds a stylesheet of chart and binder settings, one entry per target kind, and copies selected
 * settings onto other analyses' property trees. Each entry pairs a property tree with a filter of
 * backslash-separated paths: the filter decides which paths apply copies, and it is written out as
 * the used-property list. Entries come either from existing analysis properties, whose filtered
 * values are extracted, or from an XML stylesheet document, which is loaded, upgraded from its
 * stored version and then passed through a string store. Apply picks the entry from the analysis's
 * name and writes each filtered path into the target tree. For series and scatter charts it then
 * repeats pane-level settings inside every channel of the Panes subtree. Saving writes the five
 * targets back in a fixed order, with a version number and a string store element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Binder;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.Analytics.Document;
using ZallaRen.Communication;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Stylesheet
{
    /// <summary>
    /// Provides a way to apply standard setting on analysis properties.
    /// </summary>
    public sealed class AnalysisStyleSheet : IXmlLoadSave
    {
        /// <summary>
        /// Converter used to read the Analysis name, to serialize trees on save and to apply
        /// variables.
        /// </summary>
        private readonly IConverter m_converter;
        /// <summary>
        /// Runs the per-version upgrade on each loaded entry, and the legacy adjustment on each
        /// entry just before it is saved.
        /// </summary>
        private readonly IDocumentUpgrade m_upgrade;
        /// <summary>
        /// Called once per LoadFromXml to get a fresh string store; saving builds its own
        /// WpfDocumentStringStore and does not use this factory.
        /// </summary>
        private readonly Func<IDocumentStringStore> m_stringStoreFactory;
        /// <summary>
        /// Consulted only while loading, to decide whether the document's suggested version is
        /// recorded in SuggestedVersion.
        /// </summary>
        private readonly IApplicationInformation m_applicationInformation;
        /// <summary>
        /// Central state shared by every load, save and apply path: per StyleSheetTarget, the
        /// stylesheet's property tree and the filter of paths that apply copies from it. Entries
        /// are added with Dictionary.Add, so a second entry for the same target throws
        /// ArgumentException. SaveToXml, GetProperties and apply index it directly and throw
        /// KeyNotFoundException when a target has no entry.
        /// </summary>
        private readonly Dictionary<StyleSheetTarget, (ImmutableSearchTree<string, object> Properties, IEnumerable<string> Filter)> m_extractedData;

        /// <summary>
        /// Creates <see cref="AnalysisStyleSheet"/> from xml.
        /// </summary>
        /// <param name="document"></param>
        /// <param name="converter"></param>
        /// <param name="upgrade"></param>
        /// <param name="applicationInformation"></param>
        /// <param name="stringStoreFactory"></param>
        public AnalysisStyleSheet(XContainer document, IConverter converter,
            IDocumentUpgrade upgrade, IApplicationInformation applicationInformation, Func<IDocumentStringStore> stringStoreFactory)
        {
            // Every dependency and the dictionary are assigned before LoadFromXmlDocument runs,
            // because loading fills m_extractedData and its upgrade and string-store steps use
            // m_upgrade, m_applicationInformation and m_stringStoreFactory.
            m_converter = converter;
            m_upgrade = upgrade;
            m_stringStoreFactory = stringStoreFactory;
            m_applicationInformation = applicationInformation;
            m_extractedData = new Dictionary<StyleSheetTarget, (ImmutableSearchTree<string, object> Properties, IEnumerable<string> Filter)>();
            LoadFromXmlDocument(document);
        }

        /// <summary>
        /// Creates <see cref="AnalysisStyleSheet"/> from analysis properties.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="converter"></param>
        /// <param name="upgrade"></param>
        /// <param name="applicationInformation"></param>
        /// <param name="stringStoreFactory"></param>
        public AnalysisStyleSheet(IEnumerable<AnalysisProperties> data,
            IConverter converter, IDocumentUpgrade upgrade, IApplicationInformation applicationInformation, Func<IDocumentStringStore> stringStoreFactory)
        {
            // Unlike the XML constructor, this one runs no upgrade step: values are taken as they
            // stand in the given analyses.
            m_converter = converter;

            m_extractedData = new Dictionary<StyleSheetTarget, (ImmutableSearchTree<string, object> Properties, IEnumerable<string> Filter)>();
            m_upgrade = upgrade;
            m_stringStoreFactory = stringStoreFactory;
            m_applicationInformation = applicationInformation;

            // Each analysis contributes one entry, chosen by its Analysis name. Two analyses that
            // map to the same target, such as a TimeChart and a CategoryChart, make the later Add
            // throw ArgumentException.
            foreach (var d in data)
            {
                // The name is read through the converter. Without it no target or filter can be
                // chosen, so construction stops with ArgumentOutOfRangeException.
                var analysisName = d.GetProperty<string>("Analysis", m_converter);
                if (analysisName == null)
                {
                    throw new ArgumentOutOfRangeException(nameof(data), data, "Required property AnalysisName missing for one or more analysis.");
                }

                // GetTarget throws ArgumentOutOfRangeException for a name it does not list, so one
                // unsupported analysis aborts the whole construction.
                var target = GetTarget(analysisName);
                // The extracted tree starts empty and grows only by the paths in the target's
                // filter, so other properties of the source analysis are not kept.
                var properties = ImmutableSearchTree<string, object>.Empty;
                // Analysis is appended so the source's own analysis name is copied into the tree
                // as well. The filter stored below is fetched again without it, so apply never
                // copies the Analysis key itself.
                foreach (var p in GetPropertyFilter(analysisName).Append("Analysis"))
                {
                    // A filter entry such as Legend\ShowLegend becomes the path Legend,
                    // ShowLegend; a plain name gives a one-element path.
                    var parts = p.Split(StyleSheetPropertySeparator);
                    // The source store is treated as a tree. A segment missing at any level gives
                    // null instead of a value.
                    var currentValue = GetNestedValue((ImmutableSearchTree<string, object>)d.ManuscriptPropertyStore, parts);
                    // A path that is absent from the source leaves the tree without it, but the
                    // filter still lists it. Applying this stylesheet later therefore removes that
                    // property from the target rather than leaving it unchanged.
                    if (currentValue != null)
                    {
                        // The stack collects the subtree at each level of the path, root first,
                        // and substitutes an empty tree where a level does not exist yet. It ends
                        // up holding exactly parts.Length trees, one for each pop in the rebuild
                        // loop below.
                        var currentTreeStack = new Stack<object>();
                        object currentTree = properties;
                        currentTreeStack.Push(currentTree);
                        foreach (var part in parts.Take(parts.Length - 1))
                        {
                            if (((ImmutableSearchTree<string, object>)currentTree).TryGetValue(part, out currentTree))
                            {
                                currentTreeStack.Push(currentTree);
                            }
                            else
                            {
                                currentTreeStack.Push(ImmutableSearchTree<string, object>.Empty);
                            }
                        }

                        // Rebuilds the path bottom-up: the innermost subtree gets the value, then
                        // each parent gets the new child. For Legend\ShowLegend = true, the Legend
                        // subtree (or an empty one) gains ShowLegend, then the root gains that new
                        // Legend subtree, and sibling keys of Legend at the root stay intact.
                        foreach (var part in parts.Reverse())
                        {
                            currentValue = ((ImmutableSearchTree<string, object>)currentTreeStack.Pop()).AddOrReplace(part, currentValue);
                        }

                        // After the last pop, currentValue is the new root tree. It replaces the
                        // accumulated properties before the next filter path is processed.
                        properties = (ImmutableSearchTree<string, object>)currentValue;
                    }
                }

                // The filter is the shared static array returned by GetPropertyFilter, stored
                // without a copy.
                m_extractedData.Add(target, (properties, GetPropertyFilter(analysisName)));
            }

            // Missing chart entries are derived from each other in this order: series from scatter
            // first, then scatter from series. If neither was supplied, the first call adds a
            // default series entry holding only Analysis = TimeChart, and the second then derives
            // the scatter entry from that default.
            if (!m_extractedData.ContainsKey(StyleSheetTarget.SeriesChart))
            {
                CreateCalendarDataFromScatterData();
            }

            if (!m_extractedData.ContainsKey(StyleSheetTarget.ScatterChart))
            {
                CreateScatterDataFromCalendarData();
            }

            // Missing bar, pie and binder entries get only their Analysis name and an empty
            // filter. Applying such an entry copies no properties; only unpinning and variable
            // removal can change the target.
            if (!m_extractedData.ContainsKey(StyleSheetTarget.BarChart))
            {
                var properties = ImmutableSearchTree<string, object>.Empty.Add("Analysis", "OrdinalBarChart");

                m_extractedData.Add(StyleSheetTarget.BarChart, (properties, Array.Empty<string>()));
            }

            if (!m_extractedData.ContainsKey(StyleSheetTarget.PieChart))
            {
                var properties = ImmutableSearchTree<string, object>.Empty.Add("Analysis", "OrdinalPieChart");

                m_extractedData.Add(StyleSheetTarget.PieChart, (properties, Array.Empty<string>()));
            }

            if (!m_extractedData.ContainsKey(StyleSheetTarget.Binder))
            {
                var properties = ImmutableSearchTree<string, object>.Empty.Add("Analysis", "Binder");

                m_extractedData.Add(StyleSheetTarget.Binder, (properties, Array.Empty<string>()));
            }
        }

        /// <summary>
        /// Perform the deserialization of analysis properties from an xml document.
        /// </summary>
        /// <param name="document">The document to deserialize from.</param>
        public void LoadFromXml(XElement document)
        {
            // A missing Version element reads as 0, which makes Upgrade run both of its
            // version-gated steps.
            var version = (int?)document.Element(DocumentXmlNamespace + "Version") ?? 0;
            // SuggestedVersion is recorded only when this is not a development build, the
            // SuggestedVersion element parses, and the running client version is lower. A missing
            // or malformed element leaves SuggestedVersion null.
            if (!m_applicationInformation.IsDevelopmentBuild && Version.TryParse((string)document.Element(DocumentXmlNamespace + "SuggestedVersion"), out var suggestedVersion) && m_applicationInformation.ClientApplicationVersion < suggestedVersion)
            {
                SuggestedVersion = suggestedVersion;
            }

            // Entries under AnalysisSettings must name a known target, because Enum.Parse throws
            // on an unknown name. A missing Target attribute means SeriesChart.
            foreach (var element in document.Elements(DocumentXmlNamespace + "AnalysisSettings"))
            {
                var targetString = element.Attribute(DocumentXmlNamespace + "Target");
                var target = StyleSheetTarget.SeriesChart;
                if (targetString != null)
                {
                    target = (StyleSheetTarget)Enum.Parse(typeof(StyleSheetTarget), targetString.Value);
                }

                LoadAnalysisSettings(element, target);
            }

            // AnalysisSettings2 entries are handled more leniently: an unknown Target name fails
            // TryParse and the element is skipped, while a missing attribute again means
            // SeriesChart. SaveToXml writes the bar, pie and binder entries under this element
            // name.
            foreach (var element in document.Elements(DocumentXmlNamespace + "AnalysisSettings2"))
            {
                var targetString = element.Attribute(DocumentXmlNamespace + "Target");
                var target = StyleSheetTarget.SeriesChart;
                if (targetString == null || Enum.TryParse(targetString.Value, out target))
                {
                    LoadAnalysisSettings(element, target);
                }
            }

            // Upgrade runs only after both element kinds are loaded, because it derives and adds
            // entries depending on which targets are present.
            Upgrade(version);

            // The store is filled from the document. Only when that reports success are the
            // already upgraded entries converted through ConvertPropertiesToString.
            var documentStringStore = m_stringStoreFactory();
            if (documentStringStore.PopulateStoreFromDocument(document))
            {
                // Keys are copied to an array, so entries can be reassigned inside the loop
                // without enumerating the dictionary's live key collection.
                foreach (var pair in m_extractedData.Keys.ToArray())
                {
                    var row = m_extractedData[pair];
                    (var properties, var filter) = row;
                    // Each tree is wrapped in a temporary AnalysisProperties with an empty Guid so
                    // the store can act on it. The resulting ManuscriptPropertyStore is written
                    // back, and the filter is kept.
                    ManuscriptPropertiesBase subProperties = new AnalysisProperties(Guid.Empty, properties);
                    documentStringStore.ConvertPropertiesToString(subProperties);

                    m_extractedData[pair] = ((ImmutableSearchTree<string, object> Properties, IEnumerable<string> Filter))(subProperties.ManuscriptPropertyStore, filter.AsList());
                }
            }
        }

        /// <summary>
        /// Apply the stylesheet to the analysis of given id in the manuscript.
        /// </summary>
        /// <param name="manuscriptDataModel"></param>
        /// <param name="analysisId"></param>
        /// <param name="unpinProperties"></param>
        /// <param name="excludeVariables"></param>
        public void Apply(ManuscriptDataModel manuscriptDataModel, Guid analysisId, bool unpinProperties, bool excludeVariables)
        {
            // The stylesheet target is chosen from the analysis's own Analysis name, and a
            // NullTypeMapper is used for unpinning. The changed properties are then written back
            // to the model.
            var analysisProperties = manuscriptDataModel.GetAnalysisProperties(analysisId);
            ApplyToAnalysisProperties(analysisProperties, new NullTypeMapper(), unpinProperties, excludeVariables);

            manuscriptDataModel.UpdateManuscriptProperties(analysisProperties);
        }

        private void LoadAnalysisSettings(XElement analysisSettingsElement, StyleSheetTarget target)
        {
            // The Properties element and the UsedProperties element are both required;
            // ElementOrThrow fails the load if either is missing. The Name children, in document
            // order, become the entry's filter.
            var properties = AnalysisProperties.DeserializeAnalysisProperties(analysisSettingsElement.ElementOrThrow(AnalysisPropertiesTree.DocumentXmlNamespace + "Properties"));
            var filter = analysisSettingsElement.ElementOrThrow(DocumentXmlNamespace + "UsedProperties")
                .Elements(DocumentXmlNamespace + "Name")
                .Select(x => x.Value)
                .ToList();

            // The Analysis key is overwritten with the target's name from this switch, so the
            // loaded entry carries TimeChart, ScatterChart, OrdinalBarChart, OrdinalPieChart or
            // Binder, whatever name the document stored.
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

            // Add throws ArgumentException when the document holds two settings elements for the
            // same target, including two that both lack a Target attribute.
            m_extractedData.Add(target, (properties.AddOrReplace("Analysis", analysisName), filter));
        }

        private void Upgrade(int fromVersion)
        {
            // Version 0 documents derive the scatter entry from the series entry before the
            // per-entry loop, so the derived entry is upgraded together with the rest.
            if (fromVersion == 0)
            {
                CreateScatterDataFromCalendarData();
            }

            foreach (var pair in m_extractedData.Keys.ToArray())
            {
                var row = m_extractedData[pair];
                (var properties, var filter) = row;
                ManuscriptPropertiesBase subProperties = new AnalysisProperties(Guid.Empty, properties);
                // The upgrader receives the version and a temporary AnalysisProperties that wraps
                // the entry. Its ManuscriptPropertyStore after the call is what gets stored back.
                m_upgrade.Upgrade(fromVersion, subProperties);

                // A version 0 series entry gains the three axis-title paths in
                // SeriesChartFilterProperties. Versions below 6 add Legend\SampleSize to both
                // chart filters, so a version 0 series entry gets both additions. Concat does not
                // remove duplicates, but apply iterates through Except, which yields each path
                // once.
                if (fromVersion == 0 && pair == StyleSheetTarget.SeriesChart)
                {
                    filter = filter.Concat(SeriesChartFilterProperties);
                }

                if (fromVersion < 6)
                {
                    if (pair == StyleSheetTarget.ScatterChart || pair == StyleSheetTarget.SeriesChart)
                    {
                        filter = filter.Concat(ScatterChartFilterProperties);
                    }
                }

                // The upgraded tree replaces the entry's tree, paired with the extended filter.
                m_extractedData[pair] = ((ImmutableSearchTree<string, object> Properties, IEnumerable<string> Filter))(subProperties.ManuscriptPropertyStore, filter.AsList());
            }

            // Every run of Upgrade ensures bar, pie and binder entries exist afterwards, with the
            // same defaults as the analysis constructor. This and the ornament step below run
            // whatever fromVersion is.
            if (!m_extractedData.ContainsKey(StyleSheetTarget.BarChart))
            {
                var barChart = ImmutableSearchTree<string, object>.Empty.Add("Analysis", "OrdinalBarChart");
                m_extractedData.Add(StyleSheetTarget.BarChart, (barChart, Array.Empty<string>()));
            }

            if (!m_extractedData.ContainsKey(StyleSheetTarget.PieChart))
            {
                var pieChart = ImmutableSearchTree<string, object>.Empty.Add("Analysis", "OrdinalPieChart");
                m_extractedData.Add(StyleSheetTarget.PieChart, (pieChart, Array.Empty<string>()));
            }

            if (!m_extractedData.ContainsKey(StyleSheetTarget.Binder))
            {
                var pieChart = ImmutableSearchTree<string, object>.Empty.Add("Analysis", "Binder");
                m_extractedData.Add(StyleSheetTarget.Binder, (pieChart, Array.Empty<string>()));
            }

            // Arrow and circle ornament templates are seeded from the line ornament template in
            // both chart entries, on every load.
            CopyTemplateLinePropertiesToTarget("TemplateArrowOrnamentProperties");
            CopyTemplateLinePropertiesToTarget("TemplateCircleOrnamentProperties");
        }

        /// <summary>
        /// For each chart entry, copies the TemplateLineOrnamentProperties subtree under the key
        /// ornamentTarget. Only that subtree's BorderColor and BorderWidth paths are added to the
        /// filter, so applying copies just those two values. With ornamentTarget
        /// TemplateArrowOrnamentProperties, the filter gains
        /// TemplateArrowOrnamentProperties\BorderColor and
        /// TemplateArrowOrnamentProperties\BorderWidth.
        /// </summary>
        private void CopyTemplateLinePropertiesToTarget(string ornamentTarget)
        {
            void CopyOrnament(StyleSheetTarget target, string analysisName)
            {
                // A missing chart entry is skipped, not created.
                if (!m_extractedData.TryGetValue(target, out var row))
                {
                    return;
                }

                // An entry whose filter already lists the ornament key as a whole, as the static
                // chart filters do, is left alone, so its whole-subtree copy is not narrowed to
                // two border paths. The check matches only the bare key, not the border paths this
                // method appends.
                if (m_extractedData[target].Filter.Any(f => f == ornamentTarget))
                {
                    return;
                }

                var properties = row.Properties;
                // Without a line template the ornament subtree stays as it was, but the two border
                // paths are still appended to the filter.
                if (properties.TryGetValue("TemplateLineOrnamentProperties", out var templateLineProperties))
                {
                    properties = properties.AddOrReplace(ornamentTarget, templateLineProperties);
                }

                var filter = m_extractedData[target].Filter.Append(ornamentTarget + @"\BorderColor").Append(ornamentTarget + @"\BorderWidth");
                // The Analysis name is reset to the chart's name together with the updated tree.
                m_extractedData[target] = (properties.AddOrReplace("Analysis", analysisName), filter);
            }

            CopyOrnament(StyleSheetTarget.SeriesChart, "TimeChart");
            CopyOrnament(StyleSheetTarget.ScatterChart, "ScatterChart");
        }

        /// <summary>
        /// Derives the scatter entry from the series entry, or adds a default holding only Analysis
        /// = ScatterChart when there is no series entry. The default branch uses Add and so throws
        /// if a scatter entry already exists; the derived branch overwrites any existing one.
        /// </summary>
        private void CreateScatterDataFromCalendarData()
        {
            if (!m_extractedData.TryGetValue(StyleSheetTarget.SeriesChart, out var row))
            {
                m_extractedData.Add(StyleSheetTarget.ScatterChart,
                    (ImmutableSearchTree<string, object>.Empty.Add("Analysis", "ScatterChart"), ScatterChartGraphPropertyFilter));
            }
            else
            {
                var properties = row.Properties;
                // Drops the eight per-graph templates, TemplateGraphProperties1 to
                // TemplateGraphProperties8, that the chart filters list, so graph styles are not
                // carried across chart kinds.
                for (var i = 1; i <= 8; ++i)
                {
                    properties = properties.RemoveIfExists($"TemplateGraphProperties{i}");
                }

                // The series filter keeps the horizontal axis under HorizontalScale, while the
                // scatter filter names HorizontalValueScale, so the subtree is moved to the new
                // key. A HorizontalScale subtree holding GridLines becomes HorizontalValueScale
                // with the same GridLines, which the scatter filter then matches.
                if (properties.TryGetValue("HorizontalScale", out var horizontalScale))
                {
                    properties = properties.Remove("HorizontalScale");
                    properties = properties.Add("HorizontalValueScale", horizontalScale);
                }

                // The derived entry gets the full static scatter filter, not the series entry's
                // own filter.
                m_extractedData[StyleSheetTarget.ScatterChart] = (properties.AddOrReplace("Analysis", "ScatterChart"), ScatterChartGraphPropertyFilter);
            }
        }

        /// <summary>
        /// Mirror of CreateScatterDataFromCalendarData: derives the series entry from the scatter
        /// entry, or adds a default holding only Analysis = TimeChart.
        /// </summary>
        private void CreateCalendarDataFromScatterData()
        {
            if (!m_extractedData.TryGetValue(StyleSheetTarget.ScatterChart, out var row))
            {
                m_extractedData.Add(StyleSheetTarget.SeriesChart,
                    (ImmutableSearchTree<string, object>.Empty.Add("Analysis", "TimeChart"), CalendarChartGraphPropertyFilter));
            }
            else
            {
                var properties = row.Properties;
                for (var i = 1; i <= 8; ++i)
                {
                    properties = properties.RemoveIfExists($"TemplateGraphProperties{i}");
                }

                // The reverse rename: HorizontalValueScale moves back to HorizontalScale so the
                // series filter's HorizontalScale paths find it.
                if (properties.TryGetValue("HorizontalValueScale", out var horizontalScale))
                {
                    properties = properties.Remove("HorizontalValueScale");
                    properties = properties.Add("HorizontalScale", horizontalScale);
                }

                m_extractedData[StyleSheetTarget.SeriesChart] = (properties.AddOrReplace("Analysis", "TimeChart"), CalendarChartGraphPropertyFilter);
            }
        }

        /// <summary>
        /// Serialize the object into an xml document.
        /// </summary>
        /// <param name="document">The document to serialize to.</param>
        public void SaveToXml(XElement document)
        {
            // A single store is shared by all five entries and written once as the last child.
            var documentStringStore = new WpfDocumentStringStore();

            // LoadFromXml reads this version back and passes it to Upgrade. The number written is
            // fixed, whatever version the stylesheet was loaded from.
            document.Add(new XElement(DocumentXmlNamespace + "Version", 18));
            // Series and scatter entries go under AnalysisSettings, which the loader parses
            // strictly. Bar, pie and binder entries go under AnalysisSettings2, which the loader
            // skips when the target name is unknown. Indexing throws KeyNotFoundException if any
            // of these five targets has no entry.
            foreach (var pair in new[] { StyleSheetTarget.SeriesChart, StyleSheetTarget.ScatterChart })
            {
                var settingsElement = new XElement(DocumentXmlNamespace + "AnalysisSettings");
                PopulateAnalysisSettings(settingsElement, pair, m_extractedData[pair], documentStringStore);

                document.Add(settingsElement);
            }

            foreach (var pair in new[] { StyleSheetTarget.BarChart, StyleSheetTarget.PieChart, StyleSheetTarget.Binder })
            {
                var settingsElement = new XElement(DocumentXmlNamespace + "AnalysisSettings2");
                PopulateAnalysisSettings(settingsElement, pair, m_extractedData[pair], documentStringStore);

                document.Add(settingsElement);
            }

            // SuggestedVersion is written only when the series entry contains Variables. On load,
            // it sets SuggestedVersion when the running client is older.
            if (m_extractedData[StyleSheetTarget.SeriesChart].Properties.ContainsKey("Variables"))
            {
                document.Add(new XElement(DocumentXmlNamespace + "SuggestedVersion",
                    DocumentUpgrade.VariableVersion));
            }

            // Added after every PopulateAnalysisSettings call, each of which passes its properties
            // through this same store.
            document.Add(documentStringStore.CreateStoreElement());
        }

        private void PopulateAnalysisSettings(XElement settingsElement, StyleSheetTarget target,
            (ImmutableSearchTree<string, object> Properties, IEnumerable<string> Filter) pair, WpfDocumentStringStore documentStringStore)
        {
            // Each settings element declares the prefixes i, a, w and m for the namespaces used in
            // the serialized tree.
            settingsElement.Add(new XAttribute(XNamespace.Xmlns + "i", XElementExtensions.SchemaInstanceXmlNamespace));
            settingsElement.Add(new XAttribute(XNamespace.Xmlns + "a", XElementExtensions.SchemaXmlNamespace));
            settingsElement.Add(new XAttribute(XNamespace.Xmlns + "w", XElementExtensions.WsdlTypeXmlNamespace));
            settingsElement.Add(new XAttribute(XNamespace.Xmlns + "m", AnalysisPropertiesTree.DocumentXmlNamespace));
            // The enum member name is written, which the loader parses back into a
            // StyleSheetTarget.
            settingsElement.Add(new XAttribute(DocumentXmlNamespace + "Target", target));

            // AdjustForLegacy takes a version by reference; this throwaway Version is ignored
            // after the call.
            var dummyVersion = new Version();
            // A temporary AnalysisProperties wraps the entry's tree, so the legacy adjustment and
            // the string-reference conversion can act on it before serialization.
            AnalysisProperties analysisProperties = new AnalysisProperties(Guid.Empty, pair.Properties);
            m_upgrade.AdjustForLegacy(analysisProperties, ref dummyVersion);
            // Save-side counterpart of the ConvertPropertiesToString step in LoadFromXml.
            documentStringStore.ConvertPropertiesToReferences(analysisProperties);

            settingsElement.Add(AnalysisProperties.SerializeAnalysisProperties((ImmutableSearchTree<string, object>)analysisProperties.ManuscriptPropertyStore, m_converter));
            // The filter is written as Name elements in order; LoadAnalysisSettings reads them
            // back as the entry's filter.
            XElement usedPropertiesElement = new XElement(DocumentXmlNamespace + "UsedProperties");
            foreach (var property in pair.Filter)
            {
                XElement propertyElement = new XElement(DocumentXmlNamespace + "Name", property);
                usedPropertiesElement.Add(propertyElement);
            }
            settingsElement.Add(usedPropertiesElement);
        }

        /// <summary>
        /// Saves analysis properties into a new xml document.
        /// </summary>
        public XDocument SaveToXmlDocument()
        {
            return new XDocument(SaveToXmlElement());
        }

        /// <summary>
        /// Saves analysis properties into a detached xml element.
        /// </summary>
        public XElement SaveToXmlElement()
        {
            // LoadFromXmlDocument looks for this root element name.
            XElement result = new XElement(DocumentXmlNamespace + "StylesheetDocument");
            result.Add(new XAttribute(XNamespace.Xmlns + "doc", DocumentXmlNamespace));

            SaveToXml(result);

            // Runs after SaveToXml, once every settings element with its own prefix declarations
            // exists.
            result.RemoveRedundantNamespaces();

            return result;
        }

        /// <summary>
        /// Perform the deserialization of analysis properties from an xml document.
        /// </summary>
        /// <param name="document"></param>
        private void LoadFromXmlDocument(XContainer document)
        {
            // Accepts either the StylesheetDocument element itself or any container that has it as
            // a direct child, such as an XDocument. Anything else makes ElementOrThrow fail.
            if (!(document is XElement result) || result.Name != DocumentXmlNamespace + "StylesheetDocument")
            {
                result = document.ElementOrThrow(DocumentXmlNamespace + "StylesheetDocument");
            }

            LoadFromXml(result);
        }

        /// <summary>
        /// Applies the analysis style to a set of analysis properties.
        /// </summary>
        /// <param name="analysisProperties">The analysis properties.</param>
        /// <param name="typeMapper">Type mapper.</param>
        /// <param name="unpinProperties">Clears the pinned properties.</param>
        /// <param name="excludeVariables">Removes variables.</param>
        public void ApplyToAnalysisProperties(ManuscriptPropertiesBase analysisProperties,
            IRecordTypeMapper typeMapper, bool unpinProperties, bool excludeVariables)
        {
            // Uses the analysis's own Analysis name as the target and no name conversions. When
            // excludeVariables is set, the Variables path is also excluded from the filter.
            ArgumentNullExceptionEx.ThrowIfNull(analysisProperties, nameof(analysisProperties));

            var overrideTarget = analysisProperties.GetProperty<string>("Analysis", m_converter);
            ApplyToAnalysisProperties(analysisProperties, overrideTarget, excludeVariables ? new[] { "Variables" } : Array.Empty<string>(), new Dictionary<string, string>(), typeMapper, unpinProperties, excludeVariables);
        }

        /// <summary>
        /// Applies the analysis style to a set of analysis properties.
        /// </summary>
        /// <param name="analysisProperties">The analysis properties.</param>
        /// <param name="overrideTarget">Overrides the target that is determined from the Analysis name</param>
        /// <param name="excludeProperties">The properties to exclude.</param>
        /// <param name="propertyConversionMap">A mapping of property names to names existing.</param>
        /// <param name="typeMapper">Type mapper.</param>
        /// <param name="unpinProperties">Clears the pinned properties.</param>
        /// <param name="excludeVariables">Removes variables.</param>
        public void ApplyToAnalysisProperties(ManuscriptPropertiesBase analysisProperties, string overrideTarget,
            IReadOnlyCollection<string> excludeProperties, IReadOnlyDictionary<string, string> propertyConversionMap,
            IRecordTypeMapper typeMapper, bool unpinProperties, bool excludeVariables)
        {
            // Writes every filtered path of the chosen entry into analysisProperties. Depending on
            // the target, it then applies pane settings or clears pinned properties, and finally
            // removes variables if asked.
            ArgumentNullExceptionEx.ThrowIfNull(analysisProperties, nameof(analysisProperties));
            ArgumentNullExceptionEx.ThrowIfNull(excludeProperties, nameof(excludeProperties));
            ArgumentNullExceptionEx.ThrowIfNull(propertyConversionMap, nameof(propertyConversionMap));

            // The fixed-size flag is read from the series entry, whatever the target. When it is
            // absent or a bool false, the presentation size and Unit are excluded, so applying
            // leaves the target's size alone. A non-bool value fits neither case and leaves them
            // included.
            if (!m_extractedData[StyleSheetTarget.SeriesChart].Properties.TryGetValue("IsFixedSize", out var isFixedSize) ||
                isFixedSize is bool fixedSize && fixedSize == false)
            {
                excludeProperties = excludeProperties.Concat(new[] { "PresentationSizeInUnit", "Unit" }).ToArray();
            }

            // GetTarget throws ArgumentOutOfRangeException for a null or unsupported name.
            // propertyType is used only by the variable step at the end.
            var target = GetTarget(overrideTarget);
            var propertyType = GetTargetType(target);
            var (properties, _) = GetProperties(target);

            // Except drops the excluded paths and also yields each remaining path once, even when
            // an upgrade appended a duplicate.
            foreach (var p in m_extractedData[target].Filter.Except(excludeProperties))
            {
                var parts = p.Split(StyleSheetPropertySeparator);
                // The value is read under the stylesheet's own name before the first segment may
                // be renamed. With a map from Legend to Key, Legend\ShowLegend is read from the
                // stylesheet and written to Key\ShowLegend in the target. Only the first segment
                // is ever renamed.
                var value = GetNestedValue(properties, parts);
                if (propertyConversionMap.TryGetValue(parts[0], out var newName))
                {
                    parts[0] = newName;
                }

                // Same rebuild pattern as the analysis constructor: stack the subtrees along the
                // path in the target's store, root first, with empty trees for missing levels.
                var currentTreeStack = new Stack<object>();
                object currentTree = analysisProperties.ManuscriptPropertyStore;
                currentTreeStack.Push(currentTree);
                foreach (var part in parts.Take(parts.Length - 1))
                {
                    if (((ImmutableSearchTree<string, object>)currentTree).TryGetValue(part, out currentTree))
                    {
                        currentTreeStack.Push(currentTree);
                    }
                    else
                    {
                        currentTreeStack.Push(ImmutableSearchTree<string, object>.Empty);
                    }
                }

                // Walking back up, the root is reached when the popped tree compares equal to the
                // target's store. There the value goes through StoreProperty instead of into a
                // detached tree.
                foreach (var part in parts.Reverse())
                {
                    var currentTreeRealized = (ImmutableSearchTree<string, object>)currentTreeStack.Pop();
                    if (currentTreeRealized == (ImmutableSearchTree<string, object>)analysisProperties.ManuscriptPropertyStore)
                    {
                        // An empty subtree reaching the root is stored as null, so a top-level key
                        // left with no children is cleared instead of holding an empty tree.
                        if (value == (object)ImmutableSearchTree<string, object>.Empty)
                        {
                            value = null;
                        }

                        analysisProperties.StoreProperty(part, value);
                    }
                    else if (value == null || value == (object)ImmutableSearchTree<string, object>.Empty)
                    {
                        value = currentTreeRealized.RemoveIfExists(part);
                    }
                    else
                    {
                        // Otherwise the value is inserted, replacing any existing one, and the
                        // updated subtree becomes the value for the next level up.
                        value = currentTreeRealized.AddOrReplace(part, value);
                    }
                }
            }

            // Series and scatter charts receive pane settings in every channel and ignore
            // unpinProperties. The other targets use only unpinProperties here.
            switch (target)
            {
                case StyleSheetTarget.SeriesChart:
                case StyleSheetTarget.ScatterChart:
                {
                    // The source is the stylesheet entry's own tree, which is not stored as panes,
                    // so names are translated from stylesheet form to pane form. The pane paths
                    // come from the Panes subtree of the target store passed at this call.
                    ApplyToPanes(properties, false, target, analysisProperties,
                        GetChannels((ImmutableSearchTree<string, object>)analysisProperties.ManuscriptPropertyStore, ChartParts), excludeProperties, Enumerable.Empty<string>(),
                        propertyConversionMap);
                }

                    break;
                case StyleSheetTarget.BarChart:
                    if (unpinProperties)
                    {
                        // UnpinProperty is the callback for each visited property of the bar-chart
                        // type, so every property marked as pinning is cleared.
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

            // ApplyVariables gets an empty dictionary and the target's property type; for a binder
            // that type is object.
            if (excludeVariables)
            {
                analysisProperties.ApplyVariables(propertyType, new Dictionary<string, DocumentVariable>(), m_converter);
            }
        }

        /// <summary>
        /// Callback for TraverseProperties: a property whose attribute has IsPinning set is stored
        /// as null under its property name, and other properties are untouched.
        /// </summary>
        private static void UnpinProperty(ManuscriptPropertiesBase analysisProperties, PropertyInfo propertyInfo, ManuscriptPropertyAttribute attribute)
        {
            if (attribute.IsPinning)
            {
                analysisProperties.StoreProperty(propertyInfo.Name, null);
            }
        }

        /// <summary>
        /// Applies analysis properties to panes.
        /// </summary>
        /// <param name="source">The source properties.</param>
        /// <param name="isSourcePane">Source properties are stored as panes.</param>
        /// <param name="target">The target properties.</param>
        /// <param name="analysisName">Determines the mapping of properties to use.</param>
        /// <param name="additionalIncludeProperties">Additional properties to include.</param>
        public static void ApplyToPanes(ImmutableSearchTree<string, object> source, bool isSourcePane,
            ManuscriptPropertiesBase target, string analysisName, IReadOnlyCollection<string> additionalIncludeProperties)
        {
            // A single empty pane path writes into the target's top level rather than into
            // channels, with nothing excluded and no conversion map. GetTarget throws for
            // unsupported names, and GetPaneProperties throws for anything but the series and
            // scatter targets.
            ApplyToPanes(source, isSourcePane, GetTarget(analysisName), target, new[] { Array.Empty<string>() }, Array.Empty<string>(),
                additionalIncludeProperties, new Dictionary<string, string>());
        }

        /// <summary>
        /// Copies the pane filter of the target kind from source into target once for each pane
        /// path, with that pane path as the prefix of every destination path.
        /// </summary>
        private static void ApplyToPanes(ImmutableSearchTree<string, object> source, bool isSourcePane,
            StyleSheetTarget stylesheetTarget, ManuscriptPropertiesBase target, IEnumerable<string[]> panePaths,
            IReadOnlyCollection<string> excludeProperties, IEnumerable<string> additionalIncludeProperties,
            IReadOnlyDictionary<string, string> propertyConversionMap)
        {
            var (paneFilter, renameMap) = GetPaneProperties(stylesheetTarget);
            // Excluded names are removed from the pane filter before the additional names are
            // added, so an additional name is included even if it is also excluded. Distinct keeps
            // each name once.
            var includeProperties = paneFilter.Except(excludeProperties).Concat(additionalIncludeProperties).Distinct().ToList();
            foreach (var panePath in panePaths)
            {
                foreach (var property in includeProperties)
                {
                    string propertyName;
                    // When the source is itself stored as panes, values are read under their
                    // pane-side names. With the series map, HorizontalScale\GridLines is read from
                    // VerticalGridLines\MajorGridLines; names with no map entry are read as they
                    // are.
                    if (isSourcePane)
                    {
                        if (!renameMap.TryGetValue(property, out propertyName))
                        {
                            propertyName = property;
                        }
                    }
                    else
                    {
                        propertyName = property;
                    }

                    var parts = propertyName.Split(StyleSheetPropertySeparator);
                    var value = GetNestedValue(source, parts);
                    // The conversion map renames only the first segment. propertyName is rebuilt
                    // so that the rename lookup below uses the converted name.
                    if (propertyConversionMap.TryGetValue(parts[0], out var newName))
                    {
                        parts[0] = newName;
                        propertyName = string.Join(@"\", parts);
                    }

                    // Destination names come from the same map, which is keyed by stylesheet
                    // names. From a stylesheet source, Legend\ShowLegendLabels lands at
                    // ShowLegendLabels inside each pane. From a pane source the name is already in
                    // pane form, finds no key and is written unchanged, so the map is not applied
                    // twice.
                    if (!renameMap.TryGetValue(propertyName, out var targetPropertyName))
                    {
                        targetPropertyName = propertyName;
                    }

                    // The destination path is the pane path followed by the split name.
                    // HorizontalScale\GridLines in a channel with Id 2 becomes Panes, #ch2,
                    // VerticalGridLines, MajorGridLines.
                    var parts2 = panePath.Concat(targetPropertyName.Split(StyleSheetPropertySeparator)).ToArray();
                    var currentTreeStack = new Stack<object>();
                    object currentTree = target.ManuscriptPropertyStore;
                    currentTreeStack.Push(currentTree);
                    foreach (var part in parts2.Take(parts2.Length - 1))
                    {
                        if (((ImmutableSearchTree<string, object>)currentTree).TryGetValue(part, out currentTree))
                        {
                            currentTreeStack.Push(currentTree);
                        }
                        else
                        {
                            currentTreeStack.Push(ImmutableSearchTree<string, object>.Empty);
                        }
                    }

                    // Same rebuild and clearing rules as in ApplyToAnalysisProperties: a missing
                    // or empty value removes the key, and an empty subtree at the root becomes
                    // null.
                    foreach (var part in parts2.Reverse())
                    {
                        var currentTreeRealized = (ImmutableSearchTree<string, object>)currentTreeStack.Pop();
                        if (currentTreeRealized == (ImmutableSearchTree<string, object>)target.ManuscriptPropertyStore)
                        {
                            if (value == (object)ImmutableSearchTree<string, object>.Empty)
                            {
                                value = null;
                            }

                            target.StoreProperty(part, value);
                        }
                        else if (value == null || value == (object)ImmutableSearchTree<string, object>.Empty)
                        {
                            value = currentTreeRealized.RemoveIfExists(part);
                        }
                        else
                        {
                            value = currentTreeRealized.AddOrReplace(part, value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Yields one pane path per channel: the Panes segment followed by #ch and the channel Id,
        /// using the Channels that a temporary AnalysisProperties reports for the Panes subtree.
        /// The sequence is lazy and yields nothing when there is no Panes subtree; a non-tree value
        /// there makes the cast throw.
        /// </summary>
        private static IEnumerable<string[]> GetChannels(ImmutableSearchTree<string, object> analysisProperties, ICollection<string> parts)
        {
            var panes = (ImmutableSearchTree<string, object>)GetNestedValue(analysisProperties, parts);
            if (panes == null)
            {
                yield break;
            }

            AnalysisProperties tempAnalysisProperties = new AnalysisProperties(Guid.Empty, panes);
            foreach (var channels in tempAnalysisProperties.Channels)
            {
                yield return parts.Append("#ch" + channels.Id).ToArray();
            }
        }

        /// <summary>
        /// Follows the path one segment at a time and returns null as soon as a segment is missing,
        /// so a missing key and a stored null at the end look the same to callers. Every value met
        /// before the last segment must be a tree, or the cast throws. An empty path returns the
        /// tree itself.
        /// </summary>
        private static object GetNestedValue(ImmutableSearchTree<string, object> analysisProperties, IEnumerable<string> parts)
        {
            object current = analysisProperties;
            foreach (var part in parts)
            {
                if (!((ImmutableSearchTree<string, object>)current).TryGetValue(part, out current))
                {
                    return null;
                }
            }

            return current;
        }

        /// <summary>
        /// Returns the properties of a specified target.
        /// </summary>
        /// <param name="target">The target.</param>
        public (ImmutableSearchTree<string, object> Properties, IEnumerable<string> Filter) GetProperties(StyleSheetTarget target)
        {
            // Throws KeyNotFoundException for a target that has no entry.
            return m_extractedData[target];
        }

        /// <summary>
        /// Only the two chart targets have pane settings; any other target throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private static (IEnumerable<string> Filter, IDictionary<string, string> Renamed) GetPaneProperties(StyleSheetTarget target)
        {
            (string[] filter, Dictionary<string, string> renamed) = target switch
            {
                StyleSheetTarget.SeriesChart =>
                    (CalendarChartGraphPanePropertyFilter, CalendarChartGraphPanePropertyMap),
                StyleSheetTarget.ScatterChart =>
                    (ScatterChartGraphPanePropertyFilter, ScatterChartGraphPanePropertyMap),
                _ => throw new ArgumentOutOfRangeException(nameof(target), target, "Unknown target.")
            };

            return (filter, renamed);
        }

        /// <summary>
        /// Two names each lead to the series and the scatter target. GetPropertyFilter accepts the
        /// same seven names and must stay in step with this switch, or construction from analyses
        /// throws for a name one of them lacks.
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
        /// Property type passed to ApplyVariables; both chart targets share TimeChartProperties.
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
        /// Returns the shared static arrays themselves. Code that extends an entry's filter builds
        /// a new sequence with Append or Concat rather than changing the array.
        /// </summary>
        private static string[] GetPropertyFilter(string analysisName)
        {
            string[] properties;
            switch (analysisName)
            {
                case "TimeChart":
                case "CategoryChart":
                    properties = CalendarChartGraphPropertyFilter;
                    break;

                case "ScatterChart":
                case "OrdinalScatterChart":
                    properties = ScatterChartGraphPropertyFilter;
                    break;

                case "OrdinalBarChart":
                    properties = BarChartGraphPropertyFilter;
                    break;

                case "OrdinalPieChart":
                    properties = PieChartGraphPropertyFilter;
                    break;

                case "Binder":
                    properties = BinderPropertyFilter;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(analysisName), analysisName, "Unsupported analysis.");
            }

            return properties;
        }

        /// <summary>
        /// Set only by LoadFromXml, and left null when the document gives no newer parseable
        /// version or the build is a development build.
        /// </summary>
        public Version SuggestedVersion { get; private set; }

        /// <summary>
        /// Namespace of every stylesheet element and attribute except the serialized property tree,
        /// which uses AnalysisPropertiesTree.DocumentXmlNamespace.
        /// </summary>
        private static readonly XNamespace DocumentXmlNamespace = (XNamespace)"http://schemas.vendor.example/2009/stylesheetdocument";
        /// <summary>
        /// Filter paths are split on a backslash into nested tree keys.
        /// </summary>
        private static readonly char[] StyleSheetPropertySeparator = new[] { '\\' };
        /// <summary>
        /// Filter for series-chart entries built from analyses or derived from a scatter entry.
        /// Each entry is a path into the property tree, and each entry ending in Source is a
        /// separate key copied alongside its value. Template entries such as
        /// TemplateGraphProperties1 copy a whole subtree as one value.
        /// </summary>
        private static readonly string[] CalendarChartGraphPropertyFilter = new[]
        {
            "AnimationDelay",
            "AnimationDuration",
            "AnimationEndDelay",
            "ShowValuesOnHover",
            "AnimateState",
            "AnimationDelaySource",
            "AnimationDurationSource",
            "AnimationEndDelaySource",
            "ShowValuesOnHoverSource",
            "AnimateStateSource",
            "Background",
            "BackgroundSource",
            "BackgroundColor",
            "DefaultFontFamily",
            "DefaultFontFamilySource",
            "DefaultGraphMargin",
            "DefaultGraphMarginSource",
            "DefaultGroupMargin",
            "DefaultGroupMarginSource",
            "BorderColor",
            "BorderColorSource",
            "BorderWidth",
            "BorderWidthSource",
            "BorderRounding",
            "BorderRoundingSource",
            "BorderPadding",
            "BorderPaddingSource",
            "GraphArea",
            "GraphAreaSource",
            "DefaultAxisValueLabelsIsEnabled",
            "DefaultAxisValueLabelsIsEnabledSource",
            "DefaultHorizontalAxisValueLabelsIsEnabled",
            "DefaultHorizontalAxisValueLabelsIsEnabledSource",
            "DefaultAxisAnnotationLabelsIsEnabled",
            "DefaultAxisAnnotationLabelsIsEnabledSource",
            "PaneMargin",
            "PaneMarginSource",
            "MinimumIndentationLeft",
            "MinimumIndentationLeftSource",
            "MinimumIndentationRight",
            "MinimumIndentationRightSource",
            "MinimumIndentationTop",
            "MinimumIndentationTopSource",
            "MinimumIndentationBottom",
            "MinimumIndentationBottomSource",
            "IsFixedSize",
            "Unit",
            "PresentationSizeInUnit",
            @"Legend\Location",
            @"Legend\LocationSource",
            @"Legend\ShowAnalysisInLegend",
            @"Legend\ShowAnalysisInLegendSource",
            @"Legend\ShowLegend",
            @"Legend\ShowLegendSource",
            @"Legend\ShowLegendLabels",
            @"Legend\ShowLegendLabelsSource",
            @"Legend\ShowListDescriptionInLegend",
            @"Legend\ShowListDescriptionInLegendSource",
            @"Legend\Background",
            @"Legend\BackgroundSource",
            @"Legend\BackgroundColor",
            @"Legend\TextColor",
            @"Legend\TextColorSource",
            @"Legend\FontFamily",
            @"Legend\FontSize",
            @"Legend\FontStyle",
            @"Legend\FontWeight",
            @"Legend\FontStretch",
            @"Legend\FontSource",
            @"Legend\SelectedFontUnit",
            @"Legend\SelectedFontUnitSource",
            @"Legend\BorderColor",
            @"Legend\BorderColorSource",
            @"Legend\BorderWidth",
            @"Legend\BorderWidthSource",
            @"Legend\BorderRounding",
            @"Legend\BorderRoundingSource",
            @"Legend\LayoutMode",
            @"Legend\LayoutModeSource",
            @"Legend\Alignment",
            @"Legend\AlignmentSource",
            @"Legend\VerticalFit",
            @"Legend\VerticalFitSource",
            @"Legend\HorizontalFit",
            @"Legend\HorizontalFitSource",
            @"Legend\Top",
            @"Legend\TopSource",
            @"Legend\Left",
            @"Legend\LeftSource",
            @"Legend\Right",
            @"Legend\RightSource",
            @"Legend\Bottom",
            @"Legend\BottomSource",
            @"Legend\Margin",
            @"Legend\MarginSource",
            @"Legend\IsReversed",
            @"Legend\IsReversedSource",
            @"Legend\Distance",
            @"Legend\DistanceSource",
            @"Legend\Spacing",
            @"Legend\SpacingSource",
            @"Legend\SampleSize",
            @"Legend\SampleSizeSource",
            @"Legend\SampleWidth",
            @"Legend\SampleWidthSource",
            @"Legend\HideForecast",
            @"Legend\HideForecastSource",
            "Copyright",
            "ToolTipStyle",
            "LocaleName",
            "LocaleNameSource",
            "RightAxisDesignator",
            "RightAxisDesignatorSource",
            "LeftAxisDesignator",
            "LeftAxisDesignatorSource",
            "ShowLabels",
            "ThousandSeparator",
            "ThousandSeparatorSource",
            "Variables",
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
            "TemplateCircleOrnamentProperties",
            "TemplateObservationLabelProperties",
            "TemplateLineAxisAnnotationProperties",
            "TemplateAxisAnnotationValueLabelProperties",
            "TemplateRangePaintProperties",
            "MagnitudeNameProperties",
            "FrequencyNameProperties",
            @"MainTitle\FontFamily",
            @"MainTitle\FontSize",
            @"MainTitle\FontStyle",
            @"MainTitle\FontWeight",
            @"MainTitle\FontStretch",
            @"MainTitle\FontSource",
            @"MainTitle\SelectedFontUnit",
            @"MainTitle\SelectedFontUnitSource",
            @"MainTitle\TextColor",
            @"MainTitle\TextColorSource",
            @"MainTitle\Alignment",
            @"MainTitle\AlignmentSource",
            @"MainTitle\Margin",
            @"MainTitle\MarginSource",
            @"Subtitle\FontFamily",
            @"Subtitle\FontSize",
            @"Subtitle\FontStyle",
            @"Subtitle\FontWeight",
            @"Subtitle\FontStretch",
            @"Subtitle\FontSource",
            @"Subtitle\SelectedFontUnit",
            @"Subtitle\SelectedFontUnitSource",
            @"Subtitle\TextColor",
            @"Subtitle\TextColorSource",
            @"Subtitle\Alignment",
            @"Subtitle\AlignmentSource",
            @"Subtitle\Margin",
            @"Subtitle\MarginSource",
            @"Copyright\Alignment",
            @"Copyright\Distance",
            @"MainScale\FontFamily",
            @"MainScale\FontSize",
            @"MainScale\FontStyle",
            @"MainScale\FontWeight",
            @"MainScale\FontStretch",
            @"MainScale\FontSource",
            @"MainScale\SelectedFontUnit",
            @"MainScale\SelectedFontUnitSource",
            @"MainScale\TextColor",
            @"MainScale\TextColorSource",
            @"MainScale\ScaleMode",
            @"MainScale\ScaleModeSource",
            @"MainScale\ShowScaleInTitle",
            @"MainScale\ShowScaleInTitleSource",
            @"MainScale\TickMarkColor",
            @"MainScale\TickMarkColorSource",
            @"MainScale\GridLines",
            @"MainScale\GridLinesSource",
            @"MainScale\MinorGridLines",
            @"MainScale\MinorGridLinesSource",
            @"MainScale\AxisTitle",
            @"MainScale\AxisTitleSource",
            @"MainScale\ShowMinorTickMarks",
            @"MainScale\ShowMinorTickMarksSource",
            @"MainScale\MinorTickMarkDivisions",
            @"MainScale\MinorTickMarkDivisionsSource",
            @"MainScale\TickMode",
            @"MainScale\TickModeSource",
            @"MainScale\Distance",
            @"MainScale\DistanceSource",
            @"MainScale\LabelPrefix",
            @"MainScale\LabelPrefixSource",
            @"MainScale\LabelSuffix",
            @"MainScale\LabelSuffixSource",
            @"AlternateScale\FontFamily",
            @"AlternateScale\FontSize",
            @"AlternateScale\FontStyle",
            @"AlternateScale\FontWeight",
            @"AlternateScale\FontStretch",
            @"AlternateScale\FontSource",
            @"AlternateScale\SelectedFontUnit",
            @"AlternateScale\SelectedFontUnitSource",
            @"AlternateScale\TextColor",
            @"AlternateScale\TextColorSource",
            @"AlternateScale\ScaleMode",
            @"AlternateScale\ScaleModeSource",
            @"AlternateScale\ShowScaleInTitle",
            @"AlternateScale\ShowScaleInTitleSource",
            @"AlternateScale\TickMarkColor",
            @"AlternateScale\TickMarkColorSource",
            @"AlternateScale\AxisTitle",
            @"AlternateScale\AxisTitleSource",
            @"AlternateScale\ShowMinorTickMarks",
            @"AlternateScale\ShowMinorTickMarksSource",
            @"AlternateScale\MinorTickMarkDivisions",
            @"AlternateScale\MinorTickMarkDivisionsSource",
            @"AlternateScale\TickMode",
            @"AlternateScale\TickModeSource",
            @"AlternateScale\Distance",
            @"AlternateScale\DistanceSource",
            @"AlternateScale\LabelPrefix",
            @"AlternateScale\LabelPrefixSource",
            @"AlternateScale\LabelSuffix",
            @"AlternateScale\LabelSuffixSource",
            @"HorizontalScale\FontFamily",
            @"HorizontalScale\FontSize",
            @"HorizontalScale\FontStyle",
            @"HorizontalScale\FontWeight",
            @"HorizontalScale\FontStretch",
            @"HorizontalScale\FontSource",
            @"HorizontalScale\SelectedFontUnit",
            @"HorizontalScale\SelectedFontUnitSource",
            @"HorizontalScale\TextColor",
            @"HorizontalScale\TextColorSource",
            @"HorizontalScale\TickMarkColor",
            @"HorizontalScale\TickMarkColorSource",
            @"HorizontalScale\GridLines",
            @"HorizontalScale\GridLinesSource",
            @"HorizontalScale\MinorGridLines",
            @"HorizontalScale\MinorGridLinesSource",
            @"HorizontalScale\MinimumDetail",
            @"HorizontalScale\MinimumDetailSource",
            @"HorizontalScale\IncludeCentury",
            @"HorizontalScale\IncludeCenturySource",
            @"HorizontalScale\AlignToLastYear",
            @"HorizontalScale\AlignToLastYearSource",
            @"HorizontalScale\AbbreviationLevel",
            @"HorizontalScale\AbbreviationLevelSource",
            @"HorizontalScale\AxisTitle",
            @"HorizontalScale\AxisTitleSource",
            @"HorizontalScale\DisplayRangeEndMargin",
            @"HorizontalScale\DisplayRangeEndMarginSource",
            @"HorizontalScale\TickMode",
            @"HorizontalScale\TickModeSource",
            @"HorizontalScale\Spacing",
            @"HorizontalScale\SpacingSource",
            @"HorizontalScale\Distance",
            @"HorizontalScale\DistanceSource"
        };
        /// <summary>
        /// Settings written into each pane of a series chart. The names are in stylesheet form and
        /// are translated through CalendarChartGraphPanePropertyMap.
        /// </summary>
        private static readonly string[] CalendarChartGraphPanePropertyFilter = new[]
        {
            "GraphArea",
            "ShowLegendLabels",
            "ShowLegendLabelsSource",
            "DefaultAxisValueLabelsIsEnabled",
            "DefaultAxisValueLabelsIsEnabledSource",
            "DefaultAxisAnnotationLabelsIsEnabled",
            "DefaultAxisAnnotationLabelsIsEnabledSource",
            @"MainScale\FontFamily",
            @"MainScale\FontSize",
            @"MainScale\FontUnit",
            @"MainScale\FontStyle",
            @"MainScale\FontWeight",
            @"MainScale\FontStretch",
            @"MainScale\FontSource",
            @"MainScale\TextColor",
            @"MainScale\TextColorSource",
            @"MainScale\ScaleMode",
            @"MainScale\ScaleModeSource",
            @"MainScale\ShowScaleInTitle",
            @"MainScale\ShowScaleInTitleSource",
            @"MainScale\TickMarkColor",
            @"MainScale\TickMarkColorSource",
            @"MainScale\GridLines",
            @"MainScale\GridLinesSource",
            @"MainScale\MinorGridLines",
            @"MainScale\MinorGridLinesSource",
            @"MainScale\AxisTitle",
            @"MainScale\AxisTitleSource",
            @"MainScale\ShowMinorTickMarks",
            @"MainScale\ShowMinorTickMarksSource",
            @"MainScale\MinorTickMarkDivisions",
            @"MainScale\MinorTickMarkDivisionsSource",
            @"MainScale\TickMode",
            @"MainScale\TickModeSource",
            @"MainScale\Distance",
            @"MainScale\DistanceSource",
            @"MainScale\LabelPrefix",
            @"MainScale\LabelPrefixSource",
            @"MainScale\LabelSuffix",
            @"MainScale\LabelSuffixSource",
            @"AlternateScale\FontFamily",
            @"AlternateScale\FontSize",
            @"AlternateScale\FontUnit",
            @"AlternateScale\FontStyle",
            @"AlternateScale\FontWeight",
            @"AlternateScale\FontStretch",
            @"AlternateScale\FontSource",
            @"AlternateScale\TextColor",
            @"AlternateScale\TextColorSource",
            @"AlternateScale\ScaleMode",
            @"AlternateScale\ScaleModeSource",
            @"AlternateScale\ShowScaleInTitle",
            @"AlternateScale\ShowScaleInTitleSource",
            @"AlternateScale\TickMarkColor",
            @"AlternateScale\TickMarkColorSource",
            @"AlternateScale\AxisTitle",
            @"AlternateScale\AxisTitleSource",
            @"AlternateScale\ShowMinorTickMarks",
            @"AlternateScale\ShowMinorTickMarksSource",
            @"AlternateScale\MinorTickMarkDivisions",
            @"AlternateScale\MinorTickMarkDivisionsSource",
            @"AlternateScale\TickMode",
            @"AlternateScale\TickModeSource",
            @"AlternateScale\Distance",
            @"AlternateScale\DistanceSource",
            @"AlternateScale\LabelPrefix",
            @"AlternateScale\LabelPrefixSource",
            @"AlternateScale\LabelSuffix",
            @"AlternateScale\LabelSuffixSource",
            @"HorizontalScale\GridLines",
            @"HorizontalScale\GridLinesSource",
            @"HorizontalScale\MinorGridLines",
            @"HorizontalScale\MinorGridLinesSource",
            @"Legend\ShowLegendLabels",
            @"Legend\ShowLegendLabelsSource",
            @"Legend\Background",
            @"Legend\BackgroundSource",
            @"Legend\BackgroundColor",
            @"Legend\TextColor",
            @"Legend\TextColorSource",
            @"Legend\FontFamily",
            @"Legend\FontSize",
            @"Legend\FontStyle",
            @"Legend\FontWeight",
            @"Legend\FontStretch",
            @"Legend\FontSource",
            @"Legend\SelectedFontUnit",
            @"Legend\SelectedFontUnitSource",
            @"Legend\BorderColor",
            @"Legend\BorderColorSource",
            @"Legend\BorderWidth",
            @"Legend\BorderWidthSource",
            @"Legend\BorderRounding",
            @"Legend\BorderRoundingSource",
            @"Legend\LayoutMode",
            @"Legend\LayoutModeSource",
            @"Legend\Alignment",
            @"Legend\AlignmentSource",
            @"Legend\VerticalFit",
            @"Legend\VerticalFitSource",
            @"Legend\HorizontalFit",
            @"Legend\HorizontalFitSource",
            @"Legend\Top",
            @"Legend\TopSource",
            @"Legend\Left",
            @"Legend\LeftSource",
            @"Legend\Right",
            @"Legend\RightSource",
            @"Legend\Bottom",
            @"Legend\BottomSource",
            @"Legend\Margin",
            @"Legend\MarginSource",
            @"Legend\IsReversed",
            @"Legend\IsReversedSource",
            @"Legend\Distance",
            @"Legend\DistanceSource",
            @"Legend\Spacing",
            @"Legend\SpacingSource",
            @"Legend\SampleSize",
            @"Legend\SampleSizeSource",
            @"Legend\SampleWidth",
            @"Legend\SampleWidthSource",
            @"Legend\HideForecast",
            @"Legend\HideForecastSource",
            @"Subtitle\FontFamily",
            @"Subtitle\FontSize",
            @"Subtitle\FontUnit",
            @"Subtitle\FontStyle",
            @"Subtitle\FontWeight",
            @"Subtitle\FontStretch",
            @"Subtitle\FontSource",
            @"Subtitle\TextColor",
            @"Subtitle\TextColorSource",
            @"Subtitle\Alignment",
            @"Subtitle\AlignmentSource",
            @"Subtitle\Margin",
            @"Subtitle\MarginSource"
        };
        /// <summary>
        /// Maps stylesheet names to pane names. HorizontalScale grid-line settings become the
        /// pane's VerticalGridLines values, and the legend label flags move to the pane's top
        /// level.
        /// </summary>
        private static readonly Dictionary<string, string> CalendarChartGraphPanePropertyMap = new()
        {
            {@"HorizontalScale\GridLines", @"VerticalGridLines\MajorGridLines"},
            {@"HorizontalScale\GridLinesSource", @"VerticalGridLines\MajorGridLinesSource"},
            {@"HorizontalScale\MinorGridLines", @"VerticalGridLines\MinorGridLines"},
            {@"HorizontalScale\MinorGridLinesSource", @"VerticalGridLines\MinorGridLinesSource"},
            {@"Legend\ShowLegendLabels", @"ShowLegendLabels"},
            {@"Legend\ShowLegendLabelsSource", @"ShowLegendLabelsSource"},
            {@"Subtitle", @"Subtitle"},
        };
        private static readonly string[] ScatterChartGraphPropertyFilter = new[]
        {
            "AnimationDelay",
            "AnimationDuration",
            "AnimationEndDelay",
            "ShowValuesOnHover",
            "AnimateState",
            "AnimationDelaySource",
            "AnimationDurationSource",
            "AnimationEndDelaySource",
            "ShowValuesOnHoverSource",
            "AnimateStateSource",
            "Background",
            "BackgroundSource",
            "BackgroundColor",
            "DefaultFontFamily",
            "DefaultFontFamilySource",
            "BorderColor",
            "BorderColorSource",
            "BorderWidth",
            "BorderWidthSource",
            "BorderRounding",
            "BorderRoundingSource",
            "BorderPadding",
            "BorderPaddingSource",
            "GraphArea",
            "DefaultAxisValueLabelsIsEnabled",
            "DefaultAxisValueLabelsIsEnabledSource",
            "DefaultHorizontalAxisValueLabelsIsEnabled",
            "DefaultHorizontalAxisValueLabelsIsEnabledSource",
            "DefaultAxisAnnotationLabelsIsEnabled",
            "DefaultAxisAnnotationLabelsIsEnabledSource",
            "PaneMargin",
            "PaneMarginSource",
            "MinimumIndentationLeft",
            "MinimumIndentationLeftSource",
            "MinimumIndentationTop",
            "MinimumIndentationTopSource",
            "MinimumIndentationRight",
            "MinimumIndentationRightSource",
            "MinimumIndentationBottom",
            "MinimumIndentationBottomSource",
            "IsFixedSize",
            "Unit",
            "PresentationSizeInUnit",
            @"Legend\Location",
            @"Legend\LocationSource",
            @"Legend\ShowAnalysisInLegend",
            @"Legend\ShowAnalysisInLegendSource",
            @"Legend\ShowLegend",
            @"Legend\ShowLegendSource",
            @"Legend\ShowLegendLabels",
            @"Legend\ShowLegendLabelsSource",
            @"Legend\ShowListDescriptionInLegend",
            @"Legend\ShowListDescriptionInLegendSource",
            @"Legend\Background",
            @"Legend\BackgroundSource",
            @"Legend\BackgroundColor",
            @"Legend\TextColor",
            @"Legend\TextColorSource",
            @"Legend\FontFamily",
            @"Legend\FontSize",
            @"Legend\FontUnit",
            @"Legend\FontStyle",
            @"Legend\FontWeight",
            @"Legend\FontStretch",
            @"Legend\FontSource",
            @"Legend\BorderColor",
            @"Legend\BorderColorSource",
            @"Legend\BorderWidth",
            @"Legend\BorderWidthSource",
            @"Legend\BorderRounding",
            @"Legend\BorderRoundingSource",
            @"Legend\LayoutMode",
            @"Legend\LayoutModeSource",
            @"Legend\Alignment",
            @"Legend\AlignmentSource",
            @"Legend\VerticalFit",
            @"Legend\VerticalFitSource",
            @"Legend\HorizontalFit",
            @"Legend\HorizontalFitSource",
            @"Legend\Top",
            @"Legend\TopSource",
            @"Legend\Left",
            @"Legend\LeftSource",
            @"Legend\Right",
            @"Legend\RightSource",
            @"Legend\Bottom",
            @"Legend\BottomSource",
            @"Legend\Margin",
            @"Legend\MarginSource",
            @"Legend\IsReversed",
            @"Legend\IsReversedSource",
            @"Legend\Distance",
            @"Legend\DistanceSource",
            @"Legend\Spacing",
            @"Legend\SpacingSource",
            @"Legend\SampleSize",
            @"Legend\SampleSizeSource",
            @"Legend\SampleWidth",
            @"Legend\SampleWidthSource",
            @"Legend\HideForecast",
            @"Legend\HideForecastSource",
            "Copyright",
            "ToolTipStyle",
            "LocaleName",
            "LocaleNameSource",
            "RightAxisDesignator",
            "RightAxisDesignatorSource",
            "LeftAxisDesignator",
            "LeftAxisDesignatorSource",
            "ShowLabels",
            "ThousandSeparator",
            "ThousandSeparatorSource",
            "Variables",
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
            "TemplateCircleOrnamentProperties",
            "TemplateLineAxisAnnotationProperties",
            "TemplateAxisAnnotationValueLabelProperties",
            "TemplateRangePaintProperties",
            "MagnitudeNameProperties",
            @"MainTitle\FontFamily",
            @"MainTitle\FontSize",
            @"MainTitle\FontUnit",
            @"MainTitle\FontStyle",
            @"MainTitle\FontWeight",
            @"MainTitle\FontStretch",
            @"MainTitle\FontSource",
            @"MainTitle\TextColor",
            @"MainTitle\TextColorSource",
            @"MainTitle\Alignment",
            @"MainTitle\AlignmentSource",
            @"MainTitle\Margin",
            @"MainTitle\MarginSource",
            @"Subtitle\FontFamily",
            @"Subtitle\FontSize",
            @"Subtitle\FontUnit",
            @"Subtitle\FontStyle",
            @"Subtitle\FontWeight",
            @"Subtitle\FontStretch",
            @"Subtitle\FontSource",
            @"Subtitle\TextColor",
            @"Subtitle\TextColorSource",
            @"Subtitle\Alignment",
            @"Subtitle\AlignmentSource",
            @"Subtitle\Margin",
            @"Subtitle\MarginSource",
            "Copyright\\Alignment",
            "Copyright\\Distance",
            "Copyright\\IsInsideChartArea",
            "Copyright\\LogotypeAnchorPoint",
            "Copyright\\HorizontalLogoMargin",
            "Copyright\\VerticalLogoMargin",
            @"MainScale\FontFamily",
            @"MainScale\FontSize",
            @"MainScale\FontUnit",
            @"MainScale\FontStyle",
            @"MainScale\FontWeight",
            @"MainScale\FontStretch",
            @"MainScale\FontSource",
            @"MainScale\TextColor",
            @"MainScale\TextColorSource",
            @"MainScale\ScaleMode",
            @"MainScale\ScaleModeSource",
            @"MainScale\ShowScaleInTitle",
            @"MainScale\ShowScaleInTitleSource",
            @"MainScale\TickMarkColor",
            @"MainScale\TickMarkColorSource",
            @"MainScale\GridLines",
            @"MainScale\GridLinesSource",
            @"MainScale\MinorGridLines",
            @"MainScale\MinorGridLinesSource",
            "MainScale\\AxisTitle",
            "MainScale\\AxisTitleSource",
            @"MainScale\ShowMinorTickMarks",
            @"MainScale\ShowMinorTickMarksSource",
            @"MainScale\MinorTickMarkDivisions",
            @"MainScale\MinorTickMarkDivisionsSource",
            @"MainScale\TickMode",
            @"MainScale\TickModeSource",
            @"MainScale\Distance",
            @"MainScale\DistanceSource",
            @"MainScale\LabelPrefix",
            @"MainScale\LabelPrefixSource",
            @"MainScale\LabelSuffix",
            @"MainScale\LabelSuffixSource",
            @"AlternateScale\FontFamily",
            @"AlternateScale\FontSize",
            @"AlternateScale\FontUnit",
            @"AlternateScale\FontStyle",
            @"AlternateScale\FontWeight",
            @"AlternateScale\FontStretch",
            @"AlternateScale\FontSource",
            @"AlternateScale\TextColor",
            @"AlternateScale\TextColorSource",
            @"AlternateScale\ScaleMode",
            @"AlternateScale\ScaleModeSource",
            @"AlternateScale\ShowScaleInTitle",
            @"AlternateScale\ShowScaleInTitleSource",
            @"AlternateScale\TickMarkColor",
            @"AlternateScale\TickMarkColorSource",
            @"AlternateScale\AxisTitle",
            @"AlternateScale\AxisTitleSource",
            @"AlternateScale\ShowMinorTickMarks",
            @"AlternateScale\ShowMinorTickMarksSource",
            @"AlternateScale\MinorTickMarkDivisions",
            @"AlternateScale\MinorTickMarkDivisionsSource",
            @"AlternateScale\TickMode",
            @"AlternateScale\TickModeSource",
            @"AlternateScale\Distance",
            @"AlternateScale\DistanceSource",
            @"AlternateScale\LabelPrefix",
            @"AlternateScale\LabelPrefixSource",
            @"AlternateScale\LabelSuffix",
            @"AlternateScale\LabelSuffixSource",
            @"HorizontalValueScale\FontFamily",
            @"HorizontalValueScale\FontSize",
            @"HorizontalValueScale\FontUnit",
            @"HorizontalValueScale\FontStyle",
            @"HorizontalValueScale\FontWeight",
            @"HorizontalValueScale\FontStretch",
            @"HorizontalValueScale\FontSource",
            @"HorizontalValueScale\TextColor",
            @"HorizontalValueScale\TextColorSource",
            @"HorizontalValueScale\TickMarkColor",
            @"HorizontalValueScale\TickMarkColorSource",
            @"HorizontalValueScale\GridLines",
            @"HorizontalValueScale\GridLinesSource",
            @"HorizontalValueScale\MinorGridLines",
            @"HorizontalValueScale\MinorGridLinesSource",
            @"HorizontalValueScale\AxisTitle",
            @"HorizontalValueScale\AxisTitleSource",
            @"HorizontalValueScale\ScaleMode",
            @"HorizontalValueScale\ScaleModeSource",
            @"HorizontalValueScale\TickMode",
            @"HorizontalValueScale\TickModeSource",
            @"HorizontalValueScale\Distance",
            @"HorizontalValueScale\DistanceSource"
        };
        /// <summary>
        /// Pane settings for scatter charts, translated through ScatterChartGraphPanePropertyMap.
        /// </summary>
        private static readonly string[] ScatterChartGraphPanePropertyFilter = new[]
        {
            "GraphArea",
            "DefaultAxisValueLabelsIsEnabled",
            "DefaultAxisValueLabelsIsEnabledSource",
            "DefaultAxisAnnotationLabelsIsEnabled",
            "DefaultAxisAnnotationLabelsIsEnabledSource",
            @"MainScale\FontFamily",
            @"MainScale\FontSize",
            @"MainScale\FontUnit",
            @"MainScale\FontStyle",
            @"MainScale\FontWeight",
            @"MainScale\FontStretch",
            @"MainScale\FontSource",
            @"MainScale\TextColor",
            @"MainScale\TextColorSource",
            @"MainScale\ScaleMode",
            @"MainScale\ScaleModeSource",
            @"MainScale\ShowScaleInTitle",
            @"MainScale\ShowScaleInTitleSource",
            @"MainScale\TickMarkColor",
            @"MainScale\TickMarkColorSource",
            @"MainScale\GridLines",
            @"MainScale\GridLinesSource",
            @"MainScale\MinorGridLines",
            @"MainScale\MinorGridLinesSource",
            @"MainScale\AxisTitle",
            @"MainScale\AxisTitleSource",
            @"MainScale\ShowMinorTickMarks",
            @"MainScale\ShowMinorTickMarksSource",
            @"MainScale\MinorTickMarkDivisions",
            @"MainScale\MinorTickMarkDivisionsSource",
            @"MainScale\TickMode",
            @"MainScale\TickModeSource",
            @"MainScale\Distance",
            @"MainScale\DistanceSource",
            @"MainScale\LabelPrefix",
            @"MainScale\LabelPrefixSource",
            @"MainScale\LabelSuffix",
            @"MainScale\LabelSuffixSource",
            @"AlternateScale\FontFamily",
            @"AlternateScale\FontSize",
            @"AlternateScale\FontUnit",
            @"AlternateScale\FontStyle",
            @"AlternateScale\FontWeight",
            @"AlternateScale\FontStretch",
            @"AlternateScale\FontSource",
            @"AlternateScale\TextColor",
            @"AlternateScale\TextColorSource",
            @"AlternateScale\ScaleMode",
            @"AlternateScale\ScaleModeSource",
            @"AlternateScale\ShowScaleInTitle",
            @"AlternateScale\ShowScaleInTitleSource",
            @"AlternateScale\TickMarkColor",
            @"AlternateScale\TickMarkColorSource",
            @"AlternateScale\AxisTitle",
            @"AlternateScale\AxisTitleSource",
            @"AlternateScale\ShowMinorTickMarks",
            @"AlternateScale\ShowMinorTickMarksSource",
            @"AlternateScale\MinorTickMarkDivisions",
            @"AlternateScale\MinorTickMarkDivisionsSource",
            @"AlternateScale\TickMode",
            @"AlternateScale\TickModeSource",
            @"AlternateScale\Distance",
            @"AlternateScale\DistanceSource",
            @"AlternateScale\LabelPrefix",
            @"AlternateScale\LabelPrefixSource",
            @"AlternateScale\LabelSuffix",
            @"AlternateScale\LabelSuffixSource",
            @"HorizontalValueScale\GridLines",
            @"HorizontalValueScale\GridLinesSource",
            @"HorizontalValueScale\MinorGridLines",
            @"HorizontalValueScale\MinorGridLinesSource",
            @"Legend\ShowLegendLabels",
            @"Legend\ShowLegendLabelsSource",
            @"Legend\Background",
            @"Legend\BackgroundSource",
            @"Legend\BackgroundColor",
            @"Legend\TextColor",
            @"Legend\TextColorSource",
            @"Legend\FontFamily",
            @"Legend\FontSize",
            @"Legend\FontStyle",
            @"Legend\FontWeight",
            @"Legend\FontStretch",
            @"Legend\FontSource",
            @"Legend\SelectedFontUnit",
            @"Legend\SelectedFontUnitSource",
            @"Legend\BorderColor",
            @"Legend\BorderColorSource",
            @"Legend\BorderWidth",
            @"Legend\BorderWidthSource",
            @"Legend\BorderRounding",
            @"Legend\BorderRoundingSource",
            @"Legend\LayoutMode",
            @"Legend\LayoutModeSource",
            @"Legend\Alignment",
            @"Legend\AlignmentSource",
            @"Legend\VerticalFit",
            @"Legend\VerticalFitSource",
            @"Legend\HorizontalFit",
            @"Legend\HorizontalFitSource",
            @"Legend\Top",
            @"Legend\TopSource",
            @"Legend\Left",
            @"Legend\LeftSource",
            @"Legend\Right",
            @"Legend\RightSource",
            @"Legend\Bottom",
            @"Legend\BottomSource",
            @"Legend\Margin",
            @"Legend\MarginSource",
            @"Legend\IsReversed",
            @"Legend\IsReversedSource",
            @"Legend\Distance",
            @"Legend\DistanceSource",
            @"Legend\Spacing",
            @"Legend\SpacingSource",
            @"Legend\SampleSize",
            @"Legend\SampleSizeSource",
            @"Legend\SampleWidth",
            @"Legend\SampleWidthSource",
            @"Legend\HideForecast",
            @"Legend\HideForecastSource",
            @"Subtitle\FontFamily",
            @"Subtitle\FontSize",
            @"Subtitle\FontUnit",
            @"Subtitle\FontStyle",
            @"Subtitle\FontWeight",
            @"Subtitle\FontStretch",
            @"Subtitle\FontSource",
            @"Subtitle\TextColor",
            @"Subtitle\TextColorSource",
            @"Subtitle\Alignment",
            @"Subtitle\AlignmentSource",
            @"Subtitle\Margin",
            @"Subtitle\MarginSource",
        };

        /// <summary>
        /// Same shape as the series map, except that HorizontalValueScale grid lines go to
        /// VerticalValueGridLines.
        /// </summary>
        private static readonly Dictionary<string, string> ScatterChartGraphPanePropertyMap = new()
        {
            {@"HorizontalValueScale\GridLines", @"VerticalValueGridLines\MajorGridLines"},
            {@"HorizontalValueScale\GridLinesSource", @"VerticalValueGridLines\MajorGridLinesSource"},
            {@"HorizontalValueScale\MinorGridLines", @"VerticalValueGridLines\MinorGridLines"},
            {@"HorizontalValueScale\MinorGridLinesSource", @"VerticalValueGridLines\MinorGridLinesSource"},
            {@"Legend\ShowLegendLabels", @"ShowLegendLabels"},
            {@"Legend\ShowLegendLabelsSource", @"ShowLegendLabelsSource"},
            {@"Subtitle", @"Subtitle"},
        };

        /// <summary>
        /// Filter for bar-chart entries built from analyses; entries loaded from XML use the
        /// document's own list instead.
        /// </summary>
        private static readonly string[] BarChartGraphPropertyFilter = new[]
        {
            "ColumnSeparatorTemplate",
            "GraphColumnTemplate",
            "TextColumnTemplate",
            "SymbolColumnTemplate",
            "GraphTemplate1",
            "GraphTemplate2",
            "GraphTemplate3",
            "GraphTemplate4",
            "GraphTemplate5",
            "GraphTemplate6",
            "GraphTemplate7",
            "GraphTemplate8",
            "Template",
            "Variables"
        };

        /// <summary>
        /// Filter for pie-chart entries built from analyses: the eight graph templates, Template
        /// and Variables.
        /// </summary>
        private static readonly string[] PieChartGraphPropertyFilter = new[]
        {
            "GraphTemplate1",
            "GraphTemplate2",
            "GraphTemplate3",
            "GraphTemplate4",
            "GraphTemplate5",
            "GraphTemplate6",
            "GraphTemplate7",
            "GraphTemplate8",
            "Template",
            "Variables"
        };

        /// <summary>
        /// Binder entries built from analyses copy only their Template subtree.
        /// </summary>
        private static readonly string[] BinderPropertyFilter = new[]
        {
            "Template"
        };

        /// <summary>
        /// Appended to the series filter when Upgrade loads a version 0 document.
        /// </summary>
        private static readonly string[] SeriesChartFilterProperties = new[]
        {
            "MainScale\\AxisTitle",
            "AlternateScale\\AxisTitle",
            "HorizontalScale\\AxisTitle"
        };

        /// <summary>
        /// Appended to both chart filters when Upgrade loads a document below version 6.
        /// </summary>
        private static readonly string[] ScatterChartFilterProperties = new[] { "Legend\\SampleSize" };

        /// <summary>
        /// Path to the subtree that holds a chart's channel panes, as read by GetChannels.
        /// </summary>
        private static readonly string[] ChartParts = new[] { "Panes" };
    }
}
