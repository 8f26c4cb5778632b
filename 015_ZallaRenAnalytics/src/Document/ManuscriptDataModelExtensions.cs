using System;
using System.Collections.Generic;
using System.Linq;
using ZallaRen.Analytics.Lists;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Analytics.Analyses;

namespace ZallaRen.Analytics.Document
{
    /// <summary>
    /// Extension methods of the <see cref="ManuscriptDataModel"/> class.
    /// </summary>
    public static class ManuscriptDataModelExtensions
    {
        /// <summary>
        /// Returns boolean value indicating if the series list in the presentation analysis will have series automatically added to it.
        /// </summary>
        /// <param name="document">Document containing the series list analysis.</param>
        /// <returns>Boolean value indicating if series are automatically added to the list.</returns>
        public static bool WillIncludeNewSeriesAutomatically(this ManuscriptDataModel document)
        {
            // Every node in the tree is visited, the root included, so one qualifying chart
            // anywhere in the document makes the whole document report true.
            var nodes = document.GetAnalysisTreeRootOrThrow().Yield().SelectRecursive(c => c.Children);
            foreach (var node in nodes)
            {
                var properties = document.GetAnalysisProperties(node.AnalysisId);
                var analysis = properties.GetProperty<string>("Analysis");

                // Only these four chart kinds read the analysis-level IncludeSeriesAutomatically
                // property; any other analysis name, including null, never qualifies through this
                // branch.
                var addNewSeriesAutomatically = analysis is "TimeChart" or "CategoryChart" or "ScatterChart" or "OrdinalScatterChart"
                    ? true
                    : false;

                // The property defaults to true when it is absent, so a time, category, scatter or
                // ordinal scatter chart with no stored setting counts as including new series
                // automatically. The first node that qualifies ends the walk with true.
                if (addNewSeriesAutomatically && properties.GetProperty<bool>("IncludeSeriesAutomatically", true, null))
                {
                    return true;
                }

                // Ordinal bar charts keep the setting per channel rather than on the analysis. A
                // chart with no channels counts as automatic, and a chart whose channels all lack
                // the flag or have it false is skipped so the walk goes on to the next node.
                if (analysis == "OrdinalBarChart")
                {
                    if (!properties.Channels.None() && !properties.Channels.Any(channel => channel.GetProperty<bool>("AddNewSeriesAutomatically", false, null)))
                        continue;

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns boolean value indicating if the series list in the specified analysis will have series automatically added to it. Valid analyses are
        /// "TimeChart", "CategoryChart", "ScatterChart", "OrdinalScatteChart", and "OrdinalBarChart", as other analyses do not have the defined properties
        /// or values.
        /// </summary>
        /// <param name="document">Document containing the series list analysis.</param>
        /// <param name="analysisId">AnalysisId of the analysis whose series lists are to be checked for the property.</param>
        /// <returns>Boolean value indicating if series are automatically added to the list when data series are added to document.</returns>
        public static bool WillIncludeNewSeriesAutomatically(this ManuscriptDataModel document, Guid analysisId)
        {
            var properties = document.GetAnalysisProperties(analysisId);

            var analysis = properties.GetProperty<string>("Analysis");
            var addNewSeriesAutomatically = analysis is "TimeChart" or "CategoryChart" or "ScatterChart" or "OrdinalScatterChart"
                ? true
                : false;

            // An absent IncludeSeriesAutomatically property is read as true for these chart kinds.
            if (addNewSeriesAutomatically)
                return properties.GetProperty<bool>("IncludeSeriesAutomatically", true, null);

            if (analysis == "OrdinalBarChart")
            {
                // Same rule as the document-wide overload: with no channels the ordinal bar chart
                // counts as automatic; otherwise at least one channel must carry
                // AddNewSeriesAutomatically set to true, which defaults to false when missing.
                if (!properties.Channels.None())
                    return properties.Channels.Any(channel => channel.GetProperty<bool>("AddNewSeriesAutomatically", false, null));

                return true;
            }

            // Any other analysis kind never adds series automatically.
            return false;
        }

        /// <summary>
        /// Analysis tree of a document is pruned to contain only the series list analysis and target presentation child analysis.
        /// </summary>
        /// <param name="document">Document to be pruned.</param>
        /// <param name="targetPresentationId">AnalysisId of the presentation analysis of the target chart.</param>
        public static void PruneForChartResource(this ManuscriptDataModel document, Guid targetPresentationId)
        {
            // Both the primary and the presentation analysis point at the target before pruning,
            // so neither can be left referring to an analysis that is about to be removed.
            document.PrimaryAnalysisId = targetPresentationId;
            document.PresentationAnalysisId = targetPresentationId;

            // Find parent analysis and exclude rest
            var analysesToKeep = new List<Guid>(1) { targetPresentationId };
            var analysisId = targetPresentationId;
            // The walk climbs from the target to the root, so the kept set is exactly the ancestor
            // chain plus the target; siblings and all descendants of the target are deleted.
            while (true)
            {
                var parentId = document.FindParentAnalysisId(analysisId);
                if (parentId.IsEmpty())
                    break;

                analysesToKeep.Add(parentId);
                analysisId = parentId;
            }

            // The list is materialised before any removal so the tree is not changed while it is
            // being enumerated.
            var analysesToDelete = document.GetAnalysisTreeRootOrThrow().Yield()
                .SelectRecursive(c => c.Children)
                .Select(n => n.AnalysisId)
                .Except(analysesToKeep)
                .ToList();

            foreach(var analysisIdToDelete in analysesToDelete)
            {
                // Removing an analysis may already have removed others under it, so ids that no
                // longer have properties are skipped instead of being removed twice.
                if (document.TryGetAnalysisProperties(analysisIdToDelete, out _))
                    document.RemoveAnalysis(analysisIdToDelete);
            }
        }

        /// <summary>
        /// Clears series related information from series list analysis.
        /// </summary>
        /// <param name="document">Document to be updated.</param>
        public static void ClearEmbeddedData(this ManuscriptDataModel document)
        {
            // The series list properties are assumed to sit on the root analysis of the tree, and
            // the same assumption holds in the methods below.
            var properties = document.GetAnalysisProperties(document.GetAnalysisTreeRootOrThrow().AnalysisId);

            var recordProperties = properties.LoadRecord<SeriesListProperties>(document.Converter);
            // Both the embedded lists and the embedded series channels are emptied; the record has
            // to be stored back and the document updated, or the cleared copy is lost.
            recordProperties.EmbeddedLists.Items.Clear();

            recordProperties.EmbeddedSeriesProperties.Channels.Clear();

            properties.StoreNestedRecord(recordProperties, document.Converter);

            document.UpdateManuscriptProperties(properties);
        }

        /// <summary>
        /// Removes all non-series list variables from a document.
        /// </summary>
        public static void ClearVariablesFromAllButSeriesList(this ManuscriptDataModel document)
        {
            // The root is excluded by id, so its variables are kept even though the filter below
            // only tests the analysis name.
            var nodes = document.GetAnalysisTreeRootOrThrow().Yield()
                .SelectRecursive(c => c.Children)
                .Select(n => n.AnalysisId)
                .Except(new []{ document.AnalysisTreeRoot.AnalysisId });

            foreach (var nodeId in nodes)
            {
                var info = document.GetAnalysisInformation(nodeId);
                if (info.AnalysisName == "SeriesList")
                    continue;

                var properties = document.GetAnalysisProperties(nodeId);
                // Storing null removes the whole variables collection of the analysis rather than
                // emptying it item by item.
                properties.StoreProperty("Variables", null);
                document.UpdateManuscriptProperties(properties);
            }
        }

        /// <summary>
        /// Returns whether the document has a series list analysis with at least one list.
        /// </summary>
        /// <param name="document">Document to be checked.</param>
        /// <returns>Boolean value indicating if the document can be used as a template.</returns>
        public static bool IsValidTemplate(this ManuscriptDataModel document)
        {
            var analysisTree = document.AnalysisTreeRoot;
            // A document without an analysis tree is not a template, so this returns false instead
            // of throwing.
            if (analysisTree == null)
                return false;

            var seriesListProperties = document.GetAnalysisProperties(analysisTree.AnalysisId).LoadRecord<SeriesListProperties>(document.Converter);
            return seriesListProperties.Lists.Lists.Count > 0;
        }

        /// <summary>
        /// Returns the expressions of the channels in the first list of the series list analysis.
        /// </summary>
        /// <param name="document">Document containing the series list analysis.</param>
        /// <returns>Expression strings that are not null.</returns>
        public static IEnumerable<string> GetTemplateIdentifiers(this ManuscriptDataModel document)
        {
            ArgumentNullExceptionEx.ThrowIfNull(document, nameof(document));

            if (document.HasTemplate)
                throw new InvalidOperationException("Data series should not be added directly to templated documents.");

            var analysisTree = document.AnalysisTreeRoot ?? throw new InvalidOperationException("Data series cannot be added to document that does not have any analyses.");
            var seriesListProperties = document.GetAnalysisProperties(analysisTree.AnalysisId).LoadRecord<SeriesListProperties>(document.Converter);

            // First throws when the series list holds no lists; IsValidTemplate can be used to
            // check for at least one list beforehand.
            return seriesListProperties.Lists.Lists.First().Channels
                .Select(c => c.Expression)
                .WhereNotNull()
                .ToList();
        }

        /// <summary>
        /// Adds given expression to the a default analysis node in the document.
        /// </summary>
        /// <param name="document">Document to which the data series are added.</param>
        /// <param name="expressions">Expression strings of the data series to add.</param>
        /// <param name="option">Option by which to add to the series list.</param>
        public static void AddExpressionsToTemplate(this ManuscriptDataModel document, IEnumerable<string> expressions, AddOption option)
        {
            ArgumentNullExceptionEx.ThrowIfNull(document, nameof(document));
            ArgumentNullExceptionEx.ThrowIfNull(expressions, nameof(expressions));

            if (document.HasTemplate)
                throw new InvalidOperationException("Data series should not be added directly to templated documents.");

            var analysisTree = document.AnalysisTreeRoot ?? throw new InvalidOperationException("Data series cannot be added to document that does not have any analyses.");
            var analysisProperties = document.GetAnalysisProperties(analysisTree.AnalysisId);
            var seriesListProperties = analysisProperties.LoadRecord<SeriesListProperties>(document.Converter);

            // The expressions always go to the first list, so this throws when no list exists.
            var currentChannelProperties = seriesListProperties.Lists.Lists.First().Channels;
            if (option == AddOption.ReplaceAll)
                currentChannelProperties.Clear();
            else if (option == AddOption.ReplaceLast)
            {
                // ReplaceLast on an empty list removes nothing and simply appends.
                if (currentChannelProperties.Count > 0)
                    currentChannelProperties.RemoveAt(currentChannelProperties.Count - 1);
            }

            foreach (var expression in expressions)
            {
                // Index is read before Add, so the new channels are numbered straight on from the
                // current count. For example, with two remaining channels and three expressions
                // the indexes are 2, 3 and 4.
                currentChannelProperties.Add(new ListChannelProperties
                {
                    AnalysisChannelId = Manuscript.CreateChannelId(),
                    Expression = expression,
                    Index = currentChannelProperties.Count,
                    Key = Guid.NewGuid().ToString()
                });
            }

            analysisProperties.StoreNestedRecord(seriesListProperties, document.Converter);
            document.UpdateManuscriptProperties(analysisProperties);
        }

        /// <summary>
        /// Establish <see cref="ChannelProperties"/> for an <see cref="AnalysisVariable"/> to the <see cref="ManuscriptDataModel"/>.
        /// </summary>
        /// <param name="document">Document containing the analysis and variable.</param>
        /// <param name="variable">Variable dependency.</param>
        public static void CreateNewAnalysisVariable(this ManuscriptDataModel document, ZallaRen.AnalyticsProperties.Analyses.DocumentVariable variable)
        {
            ArgumentNullExceptionEx.ThrowIfNull(document, nameof(document));
            ArgumentNullExceptionEx.ThrowIfNull(variable, nameof(variable));

            var analysisTree = document.AnalysisTreeRoot ?? throw new InvalidOperationException("Variables cannot be change on documents that does not have any analyses.");
            // A variable without a channel id has nowhere to be stored, so it is ignored without
            // error.
            if (variable.ChannelId == null)
                return; // There are no variables

            var analysisProperties = document.GetAnalysisProperties(analysisTree.AnalysisId);
            var variablesProperties = analysisProperties.GetOrCreateNestedProperty("Variables");

            // An empty name falls back to the type name, and is then made unique against the names
            // already stored, so two variables of the same type do not end up with the same name.
            // The variable passed in is renamed to match.
            var name = variable.Name.IsNullOrEmpty() ? variable.TypeName : variable.Name;
            var names = variablesProperties.Channels.Select(v => v.GetProperty("Name", string.Empty, document.Converter)).ToList();
            name = ListUtilities.FindUniqueName(names, name);
            variable.Name = name;

            var channelProperties = variablesProperties.GetOrCreateChannelProperties(variable.ChannelId);
            channelProperties.StoreNestedRecord(variable, document.Converter);
            variablesProperties.StoreChannelProperties(channelProperties);

            // The nested store has to be written back onto the analysis, and the analysis onto the
            // document, or the change stays in the local copy.
            analysisProperties.StoreProperty("Variables", variablesProperties.ManuscriptPropertyStore);

            document.UpdateManuscriptProperties(analysisProperties);
        }

        /// <summary>
        /// Updates all the analysis in the document to have the given chart state. The chart state is applied to every analysis below the root.
        /// </summary>
        /// <param name="document">Document to be updated.</param>
        /// <param name="state">Chart state to be applied on the analyses in the document.</param>
        public static void UpdateAnalysisState(this ManuscriptDataModel document, ChartState state)
        {
            // Recursion starts at the children of the node, so the root analysis itself is never
            // given the chart state, only its descendants.
            void UpdateState(ManuscriptDataModel document, AnalysisTreeNode node, ChartState state)
            {
                foreach (var child in node.Children)
                {
                    var properties = document.GetAnalysisProperties(child.AnalysisId);

                    // Only scales that already exist on an analysis are updated; a missing scale
                    // is not created.
                    if (properties.TryGetNestedProperty("HorizontalScale", out var scaleProperties))
                    {
                        scaleProperties.StoreProperty("DisplayRangeStart", state.HorizontalScaleStart);
                        scaleProperties.StoreProperty("DisplayRangeEnd", state.HorizontalScaleEnd);
                        properties.StoreProperty("HorizontalScale", scaleProperties.ManuscriptPropertyStore);
                    }

                    if (properties.TryGetNestedProperty("HorizontalValueScale", out scaleProperties))
                    {
                        scaleProperties.StoreProperty("DisplayRangeStart", state.HorizontalValueScaleStart);
                        scaleProperties.StoreProperty("DisplayRangeEnd", state.HorizontalValueScaleEnd);
                        properties.StoreProperty("HorizontalValueScale", scaleProperties.ManuscriptPropertyStore);
                    }

                    if (properties.TryGetNestedProperty("MainScale", out scaleProperties))
                    {
                        scaleProperties.StoreProperty("DisplayRangeStart", state.MainScaleStart);
                        scaleProperties.StoreProperty("DisplayRangeEnd", state.MainScaleEnd);
                        properties.StoreProperty("MainScale", scaleProperties.ManuscriptPropertyStore);
                    }

                    if (properties.TryGetNestedProperty("AlternateScale", out scaleProperties))
                    {
                        scaleProperties.StoreProperty("DisplayRangeStart", state.AlternateScaleStart);
                        scaleProperties.StoreProperty("DisplayRangeEnd", state.AlternateScaleEnd);
                        properties.StoreProperty("AlternateScale", scaleProperties.ManuscriptPropertyStore);
                    }

                    // Each child is stored before its own children are visited, and every child is
                    // written back even when it had none of the four scales.
                    document.UpdateManuscriptProperties(properties);
                    UpdateState(document, child, state);
                }
            }

            ArgumentNullExceptionEx.ThrowIfNull(document, nameof(document));
            ArgumentNullExceptionEx.ThrowIfNull(state, nameof(state));

            var analysisTree = document.AnalysisTreeRoot ?? throw new InvalidOperationException("State cannot be updated on documents that does not have any analyses.");
            UpdateState(document, analysisTree, state);
        }

        /// <summary>
        /// Updates only the value of an existing <see cref="AnalysisVariable"/> to the <see cref="ManuscriptDataModel"/>.
        /// </summary>
        /// <param name="document">Document containing the analysis and variable.</param>
        /// <param name="variable">Variable dependency.</param>
        /// <param name="onlyValue">Only the 'Value' property of the variable is updated.</param>
        public static void UpdateAnalysisVariable(this ManuscriptDataModel document, ZallaRen.AnalyticsProperties.Analyses.DocumentVariable variable, bool onlyValue = true)
        {
            ArgumentNullExceptionEx.ThrowIfNull(document, nameof(document));
            ArgumentNullExceptionEx.ThrowIfNull(variable, nameof(variable));

            var analysisTree = document.AnalysisTreeRoot ?? throw new InvalidOperationException("Variables cannot be change on documents that does not have any analyses.");
            if (variable.ChannelId == null)
                return; // There are no variables

            // The variable is rebuilt through the record factory so that, in value-only mode, the
            // stored record can be loaded into a fresh object and only its value replaced from the
            // incoming variable.
            var documentVariable = (ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)ManuscriptPropertiesBase.DefaultRecordFactory.Create(typeof(ZallaRen.AnalyticsProperties.Analyses.DocumentVariable), variable.ChannelId, variable);
            if (documentVariable == null)
                return;

            var analysisProperties = document.GetAnalysisProperties(analysisTree.AnalysisId);

            // A variable that is not already stored is left as it is; this method never creates
            // one, unlike CreateNewAnalysisVariable.
            if (analysisProperties.TryGetNestedProperty("Variables", out var variablesProperties))
            {
                var channelProperties = variablesProperties.GetChannelProperties(variable.ChannelId);
                if (channelProperties != null)
                {
                    if (onlyValue)
                    {
                        channelProperties.LoadRecord(documentVariable, document.Converter);
                        documentVariable.UpdateValue(variable);
                        channelProperties.StoreRecord(documentVariable, document.Converter);
                    }
                    else
                    {
                        // In full mode the whole incoming variable overwrites the stored record,
                        // name included.
                        channelProperties.StoreNestedRecord(variable, document.Converter);
                    }
                    variablesProperties.StoreChannelProperties(channelProperties);
                    analysisProperties.StoreProperty("Variables", variablesProperties.ManuscriptPropertyStore);
                    document.UpdateManuscriptProperties(analysisProperties);
                }
            }
        }

        /// <summary>
        /// Creates parent dropped list in the series list analysis.
        /// </summary>
        /// <param name="document">Document containing the system to be altered.</param>
        public static void CreateDocumentList(this ManuscriptDataModel document, string listName)
        {
            var analysisTree = document.AnalysisTreeRoot ?? throw new InvalidOperationException("Cannot create a list in document without a series list analysis");

            var properties = document.GetAnalysisProperties(analysisTree.AnalysisId);
            var recordProperties = properties.LoadRecord<SeriesListProperties>(document.Converter);

            recordProperties.Lists.Lists.Add(new ListProperties { Id = Manuscript.CreateChannelId(), Name = listName });

            properties.StoreNestedRecord(recordProperties, document.Converter);
            document.UpdateManuscriptProperties(properties);
        }

        /// <summary>
        /// Adds <see cref="SeriesListChannelProperties"/> to the series list analysis.
        /// </summary>
        /// <param name="document">Document containing the analysis.</param>
        /// <param name="channelProperties">Channel to be added to the document.</param>
        /// <param name="force">Add series list channel properties regardless of embedded series.</param>
        public static AnalysisChannelProperties AddDataSeriesToDocument(this ManuscriptDataModel document, SeriesListChannelProperties channelProperties, bool force)
        {
            ArgumentNullExceptionEx.ThrowIfNull(document, nameof(document));
            ArgumentNullExceptionEx.ThrowIfNull(channelProperties, nameof(channelProperties));

            if (document.HasTemplate)
                throw new InvalidOperationException("Data series should not be added directly to templated documents.");

            var analysisTree = document.AnalysisTreeRoot ?? throw new InvalidOperationException("Data series cannot be added to document that does not have any analyses.");

            if (!force)
            {
                // Unless forced, no channel is added while the document relies on missing
                // functions or embedded data, and null is returned so the caller can tell nothing
                // changed.
                if (document.IsUsingMissingFunctions || document.UsesEmbeddedSeries || document.UsesEmbeddedLists)
                    return null;
            }

            var analysisProperties = document.GetAnalysisProperties(analysisTree.AnalysisId);

            var newChannelProp = ManuscriptPropertiesBase.CreateChannelProperties();
            newChannelProp.StoreRecord(channelProperties, document.Converter);
            analysisProperties.StoreChannelProperties(newChannelProp);
            document.UpdateManuscriptProperties(analysisProperties);

            return newChannelProp;
        }

        /// <summary>
        /// Adds the specified list as a child of the parent document list.
        /// </summary>
        /// <param name="document">Document containing the parent analysis.</param>
        /// <param name="listProperties">List properties to add.</param>
        public static void CreateChildList(this ManuscriptDataModel document, ListProperties listProperties)
        {
            ArgumentNullExceptionEx.ThrowIfNull(document, nameof(document));
            ArgumentNullExceptionEx.ThrowIfNull(listProperties, nameof(listProperties));

            if (document.HasTemplate)
                return;

            var analysisTree = document.GetAnalysisTreeRootOrThrow();
            if (document.IsUsingMissingFunctions || document.UsesEmbeddedSeries || document.UsesEmbeddedLists)
                return;

            var analysisProperties = document.GetAnalysisProperties(analysisTree.AnalysisId);
            var properties = analysisProperties.GetOrCreateNestedProperty(nameof(SeriesListProperties.Lists));
            var listsProperties = properties.LoadRecord<ListsProperties>(document.Converter);

            var names = ListUtilities.AllNames(listsProperties.Lists);
            // The child list always gets a new unique name, even when it is attached to an
            // existing parent list.
            var childListName = ListUtilities.FindUniqueName(names);

            // If this is an existing list (eg from a channel's source property) then
            // just add the child list, channel references will be satisfied automatically
            // by the update model.
            var existingParentList = listsProperties.Lists.FirstOrDefault(l => l.Source == listProperties.Source && l.SourceId == listProperties.SourceId);
            if (existingParentList != null)
            {
                existingParentList.ChildLists.Items.Add(new ChildListProperties { Id = Manuscript.CreateChannelId(), Name = childListName });
            }
            else
            {
                listsProperties.Lists.Add(listProperties);
                listProperties.ChildLists.Items.Add(new ChildListProperties { Id = Manuscript.CreateChannelId(), Name = childListName });
            }

            properties.StoreNestedRecord(listsProperties, document.Converter);
            // The lists record is written to the nested store first, then the store is set as the
            // Lists property of the analysis.
            analysisProperties.StoreProperty("Lists", properties.ManuscriptPropertyStore);
            document.UpdateManuscriptProperties(analysisProperties);
        }

        /// <summary>
        /// Attempts to set report frequency based on the first result found in the document's calcualtion result for the serieslist analysis.
        /// </summary>
        /// <param name="document">Document to set the report frequency for.</param>
        /// <returns>Whether the frequency was successfully set.</returns>
        /// <remarks>If the FrequencyMode is already set to forced the method returns true.  If there is no calculation result,
        /// the method returns false.  If there is no meta data on the results, the method returns false.  If there is no frequency 
        /// value in the meta data, the method returns false.  Otherwise the frequency is updated, mode set to forced and the method
        /// returns true.
        /// </remarks>
        public static bool SetFrequencyFromCalculationResult(this ManuscriptDataModel document)
        {
            ArgumentNullExceptionEx.ThrowIfNull(document, nameof(document));

            var id = document.GetAnalysisTreeRootOrThrow().AnalysisId;
            var properties = document.GetAnalysisProperties(id);
            SeriesListProperties serieslistProperties = new SeriesListProperties();
            properties.LoadRecord(serieslistProperties, document.Converter);

            // always true if mode is already forced
            if (serieslistProperties.FrequencyMode == FrequencyMode.Custom)
                return true;

            var result = document.GetCalculationResult(id);
            if (result == null)
                return false;

            // grab first result attribute that is not null
            var firstAttribute = result.TimeSeries.ChannelCalculationResults.FirstOrDefault(x => x?.MetaAttributes != null);
            // This also covers the case where no channel has metadata, because FirstOrDefault then
            // returns null.
            if (firstAttribute?.MetaAttributes == null)
                return false;
            
            // if can't find the frequency tag, bail out
            if (!firstAttribute.MetaAttributes.TryGetFirstValue("Frequency", out string frequency))
                return false;

            // The tag value is parsed as text and is stored only after FrequencyMode is set to
            // Forced, so a later call takes the early return and does not read the calculation
            // result again.
            var seriesCalendarFrequency = WellKnownAttributeNames.ParseFrequency(frequency);
            serieslistProperties.FrequencyMode = FrequencyMode.Custom;
            serieslistProperties.Frequency = seriesCalendarFrequency;
            properties.StoreRecord(serieslistProperties, document.Converter);
            document.UpdateManuscriptProperties(properties);
            return true;
        }
    }
}
