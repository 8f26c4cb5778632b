/*
 * Builds the fully resolved properties of a bar chart from the time-series channels of a
 * calculation input. DoAnnounce runs when the inputs change: it resets the result, stores a fresh
 * BarChartPresentationSettings in result.InternalSettings and records one internal setting per
 * input channel. DoCalculate later casts that settings object back, loads the saved chart record,
 * and matches its columns, graph groups and graphs to the current channels. It then derives
 * display ranges, value axes, cells, glyph indices, template styles, formatting-rule results,
 * series aliases, dynamic texts and tooltips. Setting IsCalculated makes any further DoCalculate
 * on the same result return at once, so DoAnnounce must run on a result before DoCalculate does.
 * Derived classes can change which channel results and lists feed the chart by overriding
 * GetCalculationResults and ListFilter.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using ZallaRen.Analytics.Analyses.BarChart.FormatRules;
using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.DynamicText;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules;
using ZallaRen.AnalyticsProperties.Analyses.Common;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.Common;
using ZallaRen.Common.Enums;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Utilities;
using ZallaRen.Common.Translations;
using ZallaRen.Communication.Entity;
using ZallaRen.UsageStatistics;
using ZallaRen.Utilities.Async;

namespace ZallaRen.Analytics.Analyses.BarChart
{
  using GraphStyleSource = ZallaRen.AnalyticsProperties.Analyses.GraphStyleSource;
  using LineDashStyle = ZallaRen.AnalyticsProperties.Analyses.LineDashStyle;
  using MarkerStyle = ZallaRen.Common.Enums.MarkerStyle;

  /// <summary>
  /// All injected services are held in read-only fields. Per-calculation state lives only in the
  /// CalculationResult passed to DoAnnounce and DoCalculate, apart from the shared static
  /// EmptyProperties. The two virtual members near the end are the points where a derived class can
  /// change which inputs are used.
  /// </summary>
  public abstract class BarChartPresentationBase : IAnalysis
  {
    /// <summary>
    /// Stores the services and registers factories on the record factory, so that loading a saved
    /// record can create typed sub-records. Some factories return null instead of a record when
    /// stored enum values are not defined.
    /// </summary>
    protected BarChartPresentationBase(BarChartPresentationInformationBase analysisInformation,
                                    IConverter converter,
                                    RecordFactory recordFactory,
                                    IDynamicTextProcessor dynamicTextProcessor,
                                    ITitleGenerator titleGenerator,
                                    IDictionaryAttributeCollectionSource attributeCollectionSource,
                                    IUsageCounter usageCounter,
                                    IClock clock)
    {
      m_converter = converter;
      m_recordFactory = recordFactory;
      m_dynamicTextProcessor = dynamicTextProcessor;
      m_titleGenerator = titleGenerator;
      m_attributeCollectionSource = attributeCollectionSource;
      m_usageCounter = usageCounter;
      m_clock = clock;

      AnalysisInformation = analysisInformation;

      // Template records get a zero-based index taken from the last character of the property
      // name, so "GraphTemplate3" yields 2. Only that one character is parsed, so a name ending in
      // a non-digit makes int.Parse throw. A null name throws before parsing.
      m_recordFactory.RegisterType<GraphTemplateProperties>(propertyName =>
      {
        ArgumentNullExceptionEx.ThrowIfNull(propertyName, "propertyName");
        return new GraphTemplateProperties(
          int.Parse(propertyName.Substring(propertyName.Length - 1), NumberStyles.Integer, CultureInfo.InvariantCulture) - 1);
      });

      // The header flag is true only when the property name is exactly "Header"; every other name
      // gives a header record with the flag false.
      m_recordFactory.RegisterType<ColumnHeaderProperties>(propertyName => new ColumnHeaderProperties(propertyName == "Header"));

      // When stored properties exist and their ColumnType is not a defined ColumnType value, the
      // factory returns null instead of a record. A null property set always yields a new record.
      m_recordFactory.RegisterType<ColumnProperties>((name, properties) =>
      {
        if (properties != null)
        {
          var columnType = properties.GetProperty<ColumnType>("ColumnType", m_converter);
          if (!typeof(ColumnType).IsEnumDefined(columnType))
          {
            return null;
          }
        }

        return new ColumnProperties();
      });

      // Same rule as for columns: a GraphType value that is not a defined BarChartGraphGroupType
      // makes the factory return null.
      m_recordFactory.RegisterType<GraphGroupProperties>((name, properties) =>
      {
        if (properties != null)
        {
          var graphType = properties.GetProperty<BarChartGraphGroupType>("GraphType", m_converter);
          if (!typeof(BarChartGraphGroupType).IsEnumDefined(graphType))
          {
            return null;
          }
        }

        return new GraphGroupProperties();
      });
    }

    public IAnalysisInformation AnalysisInformation { get; }

    public bool NeedDataForAnnouncement { get { return false; } }

    /// <summary>
    /// Rebuilds the announced result only when AnalysisHelper reports a change. When nothing
    /// changed, the previous settings object stays in place, including its IsCalculated flag, so
    /// the next DoCalculate returns immediately. The returned task is always completed with true.
    /// </summary>
    public Task<bool> DoAnnounce(ICalculationCoordinator coordinator,
                                 object taskId,
                                 AnalysisProperties analysisProperties,
                                 CalculationResult inputData,
                                 CalculationResult result)
    {
      if (AnalysisHelper.HasSomethingChanged(analysisProperties,
                                             inputData,
                                             GetCalculationResults,
                                             ListFilter,
                                             result,
                                             false))
      {
        // The result is cleared before being re-initialised, so channels and lists from an earlier
        // run cannot survive into the new one.
        result.ClearAll();
        result.InitiateForNewData(analysisProperties, inputData.VariableLookup);

        // A new settings object drops any earlier Properties and IsCalculated flag, which forces
        // DoCalculate to recompute the chart.
        result.InternalSettings = new BarChartPresentationSettings();

        AnalysisHelper.StoreListsAsInternalSettings(inputData, analysisProperties, result, ListFilter);

        foreach (var inputChannel in GetCalculationResults(inputData))
        {
          // One internal channel setting is stored per channel that GetCalculationResults yields,
          // keeping its list id. DoCalculate later builds its channel lookup from these settings.
          result.StoreInternalChannelSettings(new InternalChannelSettings(inputChannel) { ListId = inputChannel.ListId });
        }

        // This predicate accepts every list, so all lists are copied here even though ListFilter
        // limits the lists stored as internal settings.
        inputData.CopyLists(result, list => { return true; });
      }

      return TaskUtilities.CompletedTrue;
    }

    public async Task<bool> DoCalculate(ICalculationCoordinator coordinator,
                                        object taskId,
                                        AnalysisProperties analysisProperties,
                                        CalculationResult inputData,
                                        CalculationResult result)
    {
      // Declared outside the column loop because TryGetValue writes it. It is reset to null at the
      // end of each column so that no column sees a definition left over from the previous one.
      DictionaryAttributeDefinition gradingDefinition = default;

      // The cast expects the settings object created by DoAnnounce. A settings object of another
      // type throws InvalidCastException, and a missing one throws at the IsCalculated check.
      var settings = (BarChartPresentationSettings)result.InternalSettings;

      // Cached result: once a calculation has completed for this settings object, later calls do
      // nothing.
      if (settings.IsCalculated)
      {
        return true;
      }

      // Builds the lookup of non-list channels keyed by channel id; ToDictionary throws on a
      // duplicate id. The indexer lookups further down rely on RemoveItemsForDeletedInputChannels
      // having already removed every graph whose input id is not a key here.
      var inputChannels = result.InternalChannelSettings
                                .Where(s => { return !s.IsList; })
                                .ToDictionary(i => { return i.Id; }, i => { return new SeriesData(i.Id, i.ParentCalculationResult.Series, i.ParentCalculationResult.MetaAttributes, i.Description, i.ListId, i.IsError); });

      var properties = settings.Properties;

      if (properties == null)
      {
        properties = new BarChartProperties
        {
          SubtitleTop = new SubtitleProperties(Orientation.Horizontal, null),
          SubtitleLeft = new SubtitleProperties(Orientation.Vertical, null),
          SubtitleRight = new SubtitleProperties(Orientation.Vertical, null),
          SubtitleBottom = new SubtitleProperties(Orientation.Horizontal, null),
          GraphArea = new GraphAreaProperties
          {
            AlternatingRow1 = new AlternatingRowProperties(0),
            AlternatingRow2 = new AlternatingRowProperties(1)
          },
          Template = new BarChartTemplateProperties
          {
            SubtitleLeft = new SubtitleProperties(Orientation.Vertical, null),
            SubtitleRight = new SubtitleProperties(Orientation.Vertical, null),
            SubtitleTop = new SubtitleProperties(Orientation.Horizontal, null),
            SubtitleBottom = new SubtitleProperties(Orientation.Horizontal, null),
            Copyright = new CopyrightProperties
            {
              DefaultTextMode = TextMode.Logo
            },
            GraphArea = new GraphAreaProperties
            {
              AlternatingRow1 = new AlternatingRowProperties(0),
              AlternatingRow2 = new AlternatingRowProperties(1)
            }
          }
        };
      }

      // Loading happens before the template list is captured below, so that list holds the loaded
      // template records rather than the defaults.
      analysisProperties.LoadRecord(properties, m_converter, m_recordFactory);

      ActivatedVariableHelper.Configure(properties, result.VariableLookup);

      // Backup current graph templates.

      var graphTemplates = new List<GraphTemplateProperties>(8)
      {
        properties.GraphTemplate1,
        properties.GraphTemplate2,
        properties.GraphTemplate3,
        properties.GraphTemplate4,
        properties.GraphTemplate5,
        properties.GraphTemplate6,
        properties.GraphTemplate7,
        properties.GraphTemplate8,
      };

      // A new chart is seeded with two columns under fixed channel ids. The first is a text column
      // with an empty custom header and custom cell text; the second is a graph column. Both take
      // IncludeNewSeriesByDefault as their automatic-add flag.
      if (properties.IsNew)
      {
        var column = m_recordFactory.CreateOrThrow<ColumnProperties>();
        // Each new record is first filled from the shared EmptyProperties set, so every field
        // starts from its loaded default before the explicit assignments below.
        EmptyProperties.LoadRecord(column, m_converter, m_recordFactory);

        column.AnalysisChannelId = "54db11bc00037f74c8b48dea4ad6a7b2d4e1f52121b2";
        column.ColumnType = ColumnType.Text;
        column.Header.TextMode = TextMode.Custom;
        column.Header.Text = string.Empty;
        column.UseCustomCellText = true;
        column.AddNewSeriesAutomatically = properties.IncludeNewSeriesByDefault;

        properties.Channels.Add(column);

        column = m_recordFactory.CreateOrThrow<ColumnProperties>();
        EmptyProperties.LoadRecord(column, m_converter, m_recordFactory);

        column.AnalysisChannelId = "54db11ea000456b2eece1a1c4fe4bd41702f595456d0";
        column.ColumnType = ColumnType.Graph;
        column.AddNewSeriesAutomatically = properties.IncludeNewSeriesByDefault;

        properties.Channels.Add(column);

        properties.IsNew = false;
        properties.SaveAllProperties = true;
      }

      // The range accumulators start at the opposite extremes, so the first Min or Max always
      // takes a real index. Only series that pass the checks below widen the range and are added
      // to allUsedSeries.
      var allUsedSeries = new HashSet<Series>();
      var calendarDisplayRangeStart = int.MaxValue;
      var calendarDisplayRangeEnd = int.MinValue;

      foreach (var column in properties.Channels)
      {
        // Prunes graphs, groups and unused entries whose input channel disappeared. It returns the
        // ids of input channels that are neither graphed nor marked unused in this column, sorted.
        var newSeries = RemoveItemsForDeletedInputChannels(properties, column, inputChannels);

        // Ensure that all columns and graphs have an index assigned.
        int index;

        // int.MaxValue marks an unassigned group index. A counter continues after the last
        // assigned one: indices [unset, 5, unset] become [0, 5, 6]. Any assignment flags
        // SaveAllProperties.
        index = 0;
        foreach (var graphGroup in column.Channels)
        {
          if (graphGroup.Index == int.MaxValue)
          {
            graphGroup.Index = index++;
            properties.SaveAllProperties = true;
          }
          else
          {
            index = graphGroup.Index + 1;
          }

          // Graphs use their own counter, which restarts at 0 for each group and also flags
          // SaveAllProperties when it assigns a value.
          var graphIndex = 0;
          foreach (var graph in graphGroup.Channels)
          {
            if (graph.Index == int.MaxValue)
            {
              graph.Index = graphIndex++;
              properties.SaveAllProperties = true;
            }
            else
            {
              graphIndex = graph.Index;
            }
          }
        }

        // Add all new series that haven't explicitly been deleted.
        if (column.AddNewSeriesAutomatically)
        {
          // Ids listed in UnusedSeries count as used in RemoveItemsForDeletedInputChannels, so a
          // series the user moved out of the chart is not added back here. New series are added in
          // sorted id order.
          foreach (var newID in newSeries)
          {
            AddAutomaticGraph(newID, column);
          }
        }

        GraphGroupInformation groupInformation;

        foreach (var graphGroup in column.Channels)
        {
          groupInformation = graphGroup.GroupInformation;

          // In legend-per-graph groups, each graph is validated on its own and only valid graphs
          // widen the display range. The count checks use the group's size, so with
          // MinimumRequiredSeries 2 a lone graph gets "Too few time series in graph." The continue
          // skips the group-level handling below.
          if (groupInformation.IsLegendPerGraph)
          {
            foreach (var graph in graphGroup.Channels)
            {
              // The indexer throws KeyNotFoundException for an unknown id, which the earlier
              // pruning prevents.
              var inputChannelSeries = inputChannels[graph.InputChannelId];

              if (inputChannelSeries.IsError)
              {
                graph.HasInputError = true;
                graph.ErrorText = inputChannelSeries.Description;
                // A graph in error loses its series, which is why later code filters series with
                // WhereNotNull.
                graph.Series = null;
              }
              else
              {
                var series = inputChannelSeries.Series;

                graph.HasInputError = false;
                graph.Series = series;
                // The forecast flag is set when any observation of the series is marked as a
                // forecast.
                graph.HasForecast = series.Observations.Any(o => { return o.IsForecast; });

                if (graphGroup.Channels.Count < groupInformation.MinimumRequiredSeries)
                {
                  graph.HasInputError = true;
                  graph.ErrorText = "Too few time series in graph. ";
                }
                else if (graphGroup.Channels.Count > groupInformation.MaximumAllowedSeries)
                {
                  graph.HasInputError = true;
                  graph.ErrorText = "Too many time series in graph. ";
                }
                else
                {
                  calendarDisplayRangeStart = Math.Min(calendarDisplayRangeStart, series.Observations.StartIndex);
                  // The end index is inclusive: a series starting at 10 with 5 observations covers
                  // 10 to 14.
                  calendarDisplayRangeEnd = Math.Max(calendarDisplayRangeEnd, (series.Observations.StartIndex + series.Observations.Count) - 1);

                  allUsedSeries.Add(series);
                }
              }
            }

            continue;
          }

          // For the other group types, every graph first gets its series or its error. Validation
          // then happens once for the whole group.
          foreach (var input in graphGroup.Channels)
          {
            var inputChannelSeries = inputChannels[input.InputChannelId];

            if (inputChannelSeries.IsError)
            {
              input.HasInputError = true;
              input.ErrorText = inputChannelSeries.Description;
              input.Series = null;
            }
            else
            {
              var series = inputChannelSeries.Series;

              input.HasInputError = false;
              input.Series = series;
            }
          }

          // An error on any graph takes precedence over the count checks, and the group reports
          // the first such error text.
          var graphWithInputError = graphGroup.Channels.FirstOrDefault(graph => { return graph.HasInputError; });

          if (graphWithInputError != null)
          {
            graphGroup.HasInputError = true;
            graphGroup.ErrorText = graphWithInputError.ErrorText;
          }
          else if (graphGroup.Channels.Count < groupInformation.MinimumRequiredSeries)
          {
            graphGroup.HasInputError = true;
            graphGroup.ErrorText = "Too few time series in group. ";
          }
          else if (graphGroup.Channels.Count > groupInformation.MaximumAllowedSeries)
          {
            graphGroup.HasInputError = true;
            graphGroup.ErrorText = "Too many time series in group. ";
          }
          else
          {
            graphGroup.HasInputError = false;
            // The group is flagged as having a forecast when any observation of any of its series
            // is a forecast.
            graphGroup.HasForecast = graphGroup.Channels.SelectMany(graph => { return graph.Series.Observations; }).Any(o => { return o.IsForecast; });

            // Groups that need every series present contribute only the overlap of their series:
            // series A covering 0–9 and B covering 3–12 add 3–9 to the global range.
            if (groupInformation.RequiresObservationForAllSeries)
            {
              var maxStartIndex = int.MinValue;
              var minEndIndex = int.MaxValue;

              foreach (var series in graphGroup.Channels.Select(graph => { return graph.Series; }))
              {
                maxStartIndex = Math.Max(maxStartIndex, series.Observations.StartIndex);
                minEndIndex = Math.Min(minEndIndex, (series.Observations.StartIndex + series.Observations.Count) - 1);

                allUsedSeries.Add(series);
              }

              calendarDisplayRangeStart = Math.Min(calendarDisplayRangeStart, maxStartIndex);
              calendarDisplayRangeEnd = Math.Max(calendarDisplayRangeEnd, minEndIndex);
            }
            else
            {
              // Otherwise the group contributes the union of its series' ranges.
              foreach (var series in graphGroup.Channels.Select(graph => { return graph.Series; }))
              {
                calendarDisplayRangeStart = Math.Min(calendarDisplayRangeStart, series.Observations.StartIndex);
                calendarDisplayRangeEnd = Math.Max(calendarDisplayRangeEnd, (series.Observations.StartIndex + series.Observations.Count) - 1);

                allUsedSeries.Add(series);
              }
            }
          }
        }

        // Unused series get their series or error refreshed the same way. They never widen the
        // display range or join allUsedSeries.
        foreach (var input in column.UnusedSeries.Channels)
        {
          var inputChannelSeries = inputChannels[input.InputChannelId];

          if (inputChannelSeries.IsError)
          {
            input.HasInputError = true;
            input.ErrorText = inputChannelSeries.Description;
            input.Series = null;
          }
          else
          {
            var series = inputChannelSeries.Series;

            input.HasInputError = false;
            input.Series = series;
          }
        }

        var axis = column.Axis;

        var gradingAttribute = axis.Grading;

        // When the axis names no grading, the GradingHint metadata of the column's series is used,
        // combined through AllSameOrDefault.
        if (gradingAttribute.IsNullOrEmpty())
        {
          gradingAttribute = column.Channels.SelectMany(g => { return g.Channels; }).Select(g => { return g.Series; }).WhereNotNull().Select(s => { return s.MetaAttributes.TryGetFirstValue<string>("GradingHint", out var value) ? value : null; }).AllSameOrDefault();
        }

        // The attribute definitions are awaited once per column, inside the loop.
        var definitions = await m_attributeCollectionSource.AttributeCollectionAsync.ConfigureAwait(false);

        // Gradings are applied only for a named attribute other than "None" that has a known
        // definition with a value list of type Int32 or Double. The values are converted to double
        // and sorted ascending, and each use is counted under the definition id.
        if (!gradingAttribute.IsNullOrEmpty() && (gradingAttribute != "None") && definitions.TryGetValue(gradingAttribute, out gradingDefinition) && gradingDefinition.UsesValueList && ((gradingDefinition.TypeCode == TypeCode.Int32) || (gradingDefinition.TypeCode == TypeCode.Double)))
        {
          var gradingValueList = gradingDefinition.GetValueList();

          axis.ActualGradings = gradingValueList.Select(v => { return new Grading((double)m_converter.ChangeType(TypeCode.Double, v.Value), v.Description, v.Comment); }).OrderBy(g => { return g.Value; }).ToArray();

          m_usageCounter.Increment("Framework.Analysis.BarChart.Grading." + gradingDefinition.Id);
        }

        // Automatic reversal follows the IsReverseByDefault metadata of the column's series,
        // combined through AllSameOrDefault. A null outcome means not reversed, and only a true
        // outcome is counted in usage statistics.
        if (axis.IsReversed2 == IsReversed.Auto)
        {
          var defaultReversedValue = column.Channels.SelectMany(g => { return g.Channels; }).Select(g => { return g.Series; }).WhereNotNull().Select(s => { return s.MetaAttributes.TryGetFirstValue("IsReverseByDefault", out bool value) ? value : (bool?)null; }).AllSameOrDefault();

          axis.ActualIsReversed = defaultReversedValue ?? false;

          if (defaultReversedValue ?? false)
          {
            m_usageCounter.Increment("Framework.Analysis.BarChart.IsReverseByDefault");
          }
        }
        else
        {
          axis.ActualIsReversed = axis.IsReversed2 == IsReversed.Yes;
        }

        gradingDefinition = null;
      }

      // HashSet enumeration order is unspecified, so any used series may supply the calendar used
      // for all columns. When no series passed validation, the range, axis, cell and glyph updates
      // below are skipped.
      var firstSeries = allUsedSeries.FirstOrDefault();

      if (firstSeries != null)
      {
        var calendar = firstSeries.Calendar;

        // Use global display range.
        properties.ActualDisplayRangeStart = calendarDisplayRangeStart;
        properties.ActualDisplayRangeEnd = calendarDisplayRangeEnd;

        // Update all columns with indices.
        foreach (var column in properties.Channels)
        {
          // Per-column accumulators for the value axis, starting at the opposite extremes like the
          // index range.
          var minimumValueRange = double.MaxValue;
          var maximumValueRange = double.MinValue;

          // The automatic range is computed when either bound is unset (NaN). A user-set bound
          // then replaces only its own side: minimum 0 with maximum NaN keeps the computed maximum
          // and uses 0.
          if (double.IsNaN(column.Axis.ValueRangeMinimum) || double.IsNaN(column.Axis.ValueRangeMaximum))
          {
            // No user defined range.
            foreach (var graphGroup in column.Channels)
            {
              var info = graphGroup.GroupInformation;

              // Groups in error are skipped, except legend-per-graph groups; for those only the
              // graphs in error are filtered out on the next line.
              if (!info.IsLegendPerGraph && graphGroup.HasInputError)
              {
                continue;
              }

              var seriesGroup = graphGroup.Channels.Where(g => { return !info.IsLegendPerGraph || (info.IsLegendPerGraph && !g.HasInputError); }).Select(g => { return g.Series; }).ToArray();

              if (info.RequiresObservationForAllSeries)
              {
                // Stacked bars that need all series are summed per index, with positives and
                // negatives kept separately. One missing value makes that index count for nothing.
                // For values 3, −2 and 4 the index spans −2 to 7; since both totals start at zero,
                // any counted index also reaches zero.
                if (info.ObservationsAreStacked)
                {
                  for (var i = calendarDisplayRangeStart; i <= calendarDisplayRangeEnd; i++)
                  {
                    var positiveTotal = new ObservationValue(0);
                    var negativeTotal = new ObservationValue(0);

                    for (var s = 0; s < seriesGroup.Length; s++)
                    {
                      var observation = seriesGroup[s].Observations[i];

                      if (observation.IsMissing)
                      {
                        // Assigning the missing observation marks both totals missing, so the
                        // check after the loop skips this index.
                        positiveTotal = observation;
                        negativeTotal = observation;
                        break;
                      }

                      if (observation >= new ObservationValue(0))
                      {
                        positiveTotal += observation;
                      }
                      else
                      {
                        negativeTotal += observation;
                      }
                    }

                    if (!positiveTotal.IsMissing && !negativeTotal.IsMissing)
                    {
                      minimumValueRange = Math.Min(minimumValueRange, positiveTotal.Value);
                      maximumValueRange = Math.Max(maximumValueRange, positiveTotal.Value);

                      minimumValueRange = Math.Min(minimumValueRange, negativeTotal.Value);
                      maximumValueRange = Math.Max(maximumValueRange, negativeTotal.Value);
                    }
                  }
                }
                else
                {
                  // Non-stacked groups that need all series take the per-index minimum and
                  // maximum. With UseFirstSeriesForValueScale only the first series sets the
                  // scale, but a missing value in any series still drops the index.
                  var firstOnly = info.UseFirstSeriesForValueScale;

                  for (var i = calendarDisplayRangeStart; i <= calendarDisplayRangeEnd; i++)
                  {
                    var minimumValue = double.MaxValue;
                    var maximumValue = double.MinValue;

                    for (var s = 0; s < seriesGroup.Length; s++)
                    {
                      var observation = seriesGroup[s].Observations[i];

                      if (observation.IsMissing)
                      {
                        minimumValue = double.NaN;
                        maximumValue = double.NaN;
                        break;
                      }

                      if (!firstOnly || (s == 0))
                      {
                        minimumValue = Math.Min(minimumValue, observation.Value);
                        maximumValue = Math.Max(maximumValue, observation.Value);
                      }
                    }

                    if (!double.IsNaN(minimumValue) && !double.IsNaN(maximumValue))
                    {
                      minimumValueRange = Math.Min(minimumValueRange, minimumValue);
                      maximumValueRange = Math.Max(maximumValueRange, minimumValue);

                      minimumValueRange = Math.Min(minimumValueRange, maximumValue);
                      maximumValueRange = Math.Max(maximumValueRange, maximumValue);
                    }
                  }
                }
              }
              else
              {
                // Without the all-series requirement, missing values are skipped instead of
                // dropping the index. An index where every value is missing still contributes 0
                // from the zero-initialised totals.
                if (info.ObservationsAreStacked)
                {
                  for (var i = calendarDisplayRangeStart; i <= calendarDisplayRangeEnd; i++)
                  {
                    var positiveTotal = new ObservationValue(0);
                    var negativeTotal = new ObservationValue(0);

                    for (var s = 0; s < seriesGroup.Length; s++)
                    {
                      var observation = seriesGroup[s].Observations[i];

                      if (!observation.IsMissing)
                      {
                        if (observation >= new ObservationValue(0))
                        {
                          positiveTotal += observation;
                        }
                        else
                        {
                          negativeTotal += observation;
                        }
                      }
                    }

                    minimumValueRange = Math.Min(minimumValueRange, positiveTotal.Value);
                    maximumValueRange = Math.Max(maximumValueRange, positiveTotal.Value);

                    minimumValueRange = Math.Min(minimumValueRange, negativeTotal.Value);
                    maximumValueRange = Math.Max(maximumValueRange, negativeTotal.Value);
                  }
                }
                else
                {
                  // With UseFirstSeriesForValueScale only the first series sets the range; every
                  // present observation of the remaining series counts.
                  if (info.UseFirstSeriesForValueScale)
                  {
                    seriesGroup = seriesGroup.Take(1).ToArray();
                  }

                  for (var i = calendarDisplayRangeStart; i <= calendarDisplayRangeEnd; i++)
                  {
                    for (var s = 0; s < seriesGroup.Length; s++)
                    {
                      var observation = seriesGroup[s].Observations[i];

                      if (!observation.IsMissing)
                      {
                        minimumValueRange = Math.Min(minimumValueRange, observation.Value);
                        maximumValueRange = Math.Max(maximumValueRange, observation.Value);
                      }
                    }
                  }
                }
              }

              // Anchoring stretches the running column range to include zero: data from 5 to 20
              // gives 0 to 20, and −8 to −3 gives −8 to 0. This check runs after each group.
              if (info.AnchoredToOrigin)
              {
                if (maximumValueRange < 0)
                {
                  maximumValueRange = 0;
                }

                if (minimumValueRange > 0)
                {
                  minimumValueRange = 0;
                }
              }
            }
          }

          // A user-set bound always wins over the computed one and marks the axis as user-defined.
          if (!double.IsNaN(column.Axis.ValueRangeMinimum))
          {
            minimumValueRange = column.Axis.ValueRangeMinimum;
            column.Axis.HasUserDefinedValueRange = true;
          }

          if (!double.IsNaN(column.Axis.ValueRangeMaximum))
          {
            maximumValueRange = column.Axis.ValueRangeMaximum;
            column.Axis.HasUserDefinedValueRange = true;
          }

          // A range narrower than a billionth of its largest magnitude is widened by 1% of that
          // magnitude on each side. All values at 50 give 49.5 to 50.5. An all-zero range gives a
          // zero threshold and stays at 0 to 0.
          var rangeMaximumValue = Math.Max(Math.Abs(minimumValueRange), Math.Abs(maximumValueRange));
          var minimumDelta = rangeMaximumValue / 1e+9;

          if (Math.Abs(maximumValueRange - minimumValueRange) < minimumDelta)
          {
            minimumValueRange -= rangeMaximumValue * 0.01;
            maximumValueRange += rangeMaximumValue * 0.01;
          }

          column.Axis.ActualValueRangeMinimum = minimumValueRange;
          column.Axis.ActualValueRangeMaximum = maximumValueRange;

          var barColumn = column.Cells.Channels;

          // Returns a map from calendar index to value id, which the cell loop below uses to label
          // newly created cells.
          var valueDictionary = ValueIdHelper.UpdateCalendarIndex(properties.ActualDisplayRangeStart, properties.ActualDisplayRangeEnd, properties, calendar, column.Channels.SelectMany(g => { return g.Channels; }).Select(g => { return g.Series; }).WhereNotNull().ToArray(), barColumn);

          // Walks the display range with a cursor into the cells, which are taken to be ordered by
          // Index, and inserts a cell wherever one is missing. For range 0–3 with cells at 1 and
          // 3, cells for 0 and 2 are inserted. The cursor advances on every step, whether a cell
          // was inserted or matched.
          if (column.ColumnInformation.HasCellText)
          {
            // Add cells for missing indices.
            var indexOfColumnItem = 0;

            for (var index = properties.ActualDisplayRangeStart; index <= properties.ActualDisplayRangeEnd; index++)
            {
              if ((indexOfColumnItem == barColumn.Count) || (index < barColumn[indexOfColumnItem].Index))
              {
                var cell = m_recordFactory.CreateOrThrow<CellProperties>();
                EmptyProperties.LoadRecord(cell, m_converter, m_recordFactory);

                cell.AnalysisChannelId = Manuscript.CreateChannelId();

                cell.Index = index;
                cell.PointInTime = new PointInTime(calendar, index);
                if (valueDictionary.TryGetValue(index, out var valueId))
                {
                  cell.ValueId = valueId;
                }

                barColumn.Insert(indexOfColumnItem, cell);
              }

              indexOfColumnItem++;
            }

            // Remove cells out of range.
            var lastIndex = (properties.ActualDisplayRangeEnd - properties.ActualDisplayRangeStart) + 1;

            // After the insertions, the first (end − start + 1) cells cover the display range. Any
            // cells beyond that count are removed from the tail, each removal flagging a full
            // save.
            while (lastIndex < barColumn.Count)
            {
              barColumn.RemoveAt(lastIndex);
              properties.SaveAllProperties = true;
            }
          }

          // Glyph index maps follow the legend layout: one map per graph for legend-per-graph
          // groups, otherwise one map per group built from all of its series.
          foreach (var graphGroup in column.Channels)
          {
            if (graphGroup.GroupInformation.IsLegendPerGraph)
            {
              foreach (var graph in graphGroup.Channels)
              {
                graph.Glyphs.IndexToValueId = ValueIdHelper.UpdateCalendarIndex(properties.ActualDisplayRangeStart, properties.ActualDisplayRangeEnd, properties, calendar, new[] { graph.Series }, graph.Glyphs.Channels);
              }

              continue;
            }

            // Add glyph channels as well.
            graphGroup.Glyphs.IndexToValueId = ValueIdHelper.UpdateCalendarIndex(properties.ActualDisplayRangeStart, properties.ActualDisplayRangeEnd, properties, calendar, graphGroup.Channels.Select(g => { return g.Series; }).ToArray(), graphGroup.Glyphs.Channels);
          }
        }
      }

      // Templates are applied from the list captured right after loading. Formatting rules run
      // after the display range is set, because they evaluate every index from
      // ActualDisplayRangeStart to ActualDisplayRangeEnd.
      ApplyTemplates(graphTemplates, properties);
      ApplyFormattingRules(properties, inputChannels);

      if (firstSeries != null)
      {
        var calendar = firstSeries.Calendar;

        // To keep variables valid across updates, the order [1 - N] for series has to stay consistent.
        var aliasIndex = 1;
        // Aliases s1, s2, … are handed out in sorted channel-id order, so they stay stable as long
        // as the id set is unchanged. Both maps use upper-cased keys, and aliasToIdMap keeps each
        // id's original case as its value.
        var aliasToIdMap = new Dictionary<string, string>();
        var idToAliasMap = new Dictionary<string, string>();

        foreach (var inputChannel in inputChannels.OrderBy(i => { return i.Value.Id; }).Select(i => { return i.Value; }))
        {
          var alias = "s" + aliasIndex;

          idToAliasMap.Add(inputChannel.Id.ToUpperInvariant(), alias);
          aliasToIdMap.Add(alias.ToUpperInvariant(), inputChannel.Id);

          aliasIndex++;
        }

        properties.IdToAliasMap = new ReadOnlyDictionary<string, string>(idToAliasMap);
        properties.AliasToIdMap = new ReadOnlyDictionary<string, string>(aliasToIdMap);

        // Found before the dynamic texts are processed; it decides below whether the legend is
        // hidden.
        var singleLegendItem = FindSingleLegendItem(properties);

        // Every context setting uses the chart's own custom value when its Use flag is on, and the
        // template's value otherwise.
        var rootContext = new ExpressionContext(properties.MagnitudeName.UseCustomMagnitudeNames ? properties.MagnitudeName : properties.Template.MagnitudeName,
                                                properties.FrequencyName.UseCustomFrequencyNames ? properties.FrequencyName : properties.Template.FrequencyName,
                                                GetCulture(properties),
                                                new ReadOnlyDictionary<string, SeriesData>(inputChannels),
                                                new ReadOnlyDictionary<string, string>(aliasToIdMap),
                                                calendar,
                                                properties.UseCustomUseThousandSeparator ? properties.UseThousandSeparator : properties.Template.UseThousandSeparator,
                                                properties.Legend.UseCustomShowListDescriptionInLegend ? properties.Legend.ShowListDescriptionInLegend : properties.Template.Legend.ShowListDescriptionInLegend,
                                                properties.DataLanguage);
        // AutomaticTitle is registered with a null value. The later legend decision checks only
        // whether a text referenced it, through ReferencedDocumentData.
        rootContext.SetDocumentData(WellKnownDocumentProperties.NowMetadata, m_clock.Now);
        rootContext.SetDocumentData(WellKnownDocumentProperties.DocumentSourcesMetadata, result.GlobalState.DocumentSourceEntityNames);
        rootContext.SetDocumentData(WellKnownDocumentProperties.DocumentSourceAbbreviationsMetadata, result.GlobalState.DocumentSourceEntityNames);
        rootContext.SetDocumentData(WellKnownDocumentProperties.DocumentDatabasesMetadata, result.GlobalState.DocumentDatabaseEntityNames);
        rootContext.SetDocumentData(WellKnownChartDocumentProperties.AutomaticTitleMetadata, null);
        rootContext.SetDocumentData(WellKnownDocumentProperties.DocumentNameMetadata, result.GlobalState.SeriesListDocumentName ?? result.GlobalState.DocumentName);
        rootContext.SetDocumentData(WellKnownDocumentProperties.DocumentLastDataRevisionMetadata, result.GlobalState.DocumentLastDataRevision);

        // Labels are combined across all used series with ValueLabelLanguageComprarer, and the
        // result is also stored on the properties below.
        var valueLabels = allUsedSeries.Select(s => { return s.Labels; }).AllSameOrDefault(ValueLabelLanguageComprarer.Default);
        var dynamicProcessingGroup = new BarChartDynamicTextGroup(properties, calendar, valueLabels);
        // The returned attribute sets are looked up by input channel id in the tooltip code, so
        // their keys are expected to match those ids.
        var titleAttributeSets = await m_dynamicTextProcessor.Process(rootContext, dynamicProcessingGroup, coordinator.CalculationContext, coordinator.CancellationToken).ConfigureAwait(false);

        properties.ValueLabels = valueLabels;
        properties.Calendar = calendar;

        await ApplyToolTipDescriptions(titleAttributeSets, properties, coordinator.CancellationToken).ConfigureAwait(false);

        // The legend is shown when enabled, unless it would hold exactly one item while a dynamic
        // text referenced AutomaticTitle.
        properties.Legend.ActualShowLegendOverride = (properties.Legend.UseCustomShowLegend ? properties.Legend.ShowLegend : properties.Template.Legend.ShowLegend) && ((singleLegendItem == null) || !rootContext.ReferencedDocumentData.ContainsKey("AutomaticTitle"));
      }

      // Storing the properties and setting the flag make any later DoCalculate on this result
      // return early. The method always returns true.
      settings.Properties = properties;
      settings.IsCalculated = true;

      return true;
    }

    /// <summary>
    /// For each rule, resolves the included targets to a column, group or graph plus a source
    /// series, picks where the rule's value range comes from, and builds an evaluator. Each target
    /// is then prepared and evaluated at every index in the display range. Targets that do not
    /// resolve are dropped, and rules with an unknown range source or rule type are skipped.
    /// </summary>
    private static void ApplyFormattingRules(BarChartProperties properties, Dictionary<string, SeriesData> inputChannels)
    {
      foreach (var rule in properties.FormattingRules.Rules)
      {
        var ruleTargetItems = rule.Targets.Where(r => { return r.Include; }).Select(r =>
        {
          // A graph target needs both its column and its graph to be found. Its series is the
          // explicit SourceSeriesId looked up among the input channels, or else the graph's own
          // series.
          if (r.GraphId != null)
          {
            var column = properties.Channels.FirstOrDefault(c => { return c.AnalysisChannelId == r.ColumnId; });
            var group = column?.Channels.FirstOrDefault(g => { return g.AnalysisChannelId == r.GroupId; });
            var graph = group?.Channels.FirstOrDefault(g => { return g.AnalysisChannelId == r.GraphId; });

            if ((column == null) || (graph == null))
            {
              return null;
            }

            var series = r.SourceSeriesId != null ? (inputChannels.TryGetValue(r.SourceSeriesId, out var seriesData) ? seriesData.Series : null) : graph.Series;

            if (series == null)
            {
              return null;
            }

            return new GraphTargetItem(column, graph, series) as RuleTargetItem;
          }

          // A group target falls back to the series of the group's first graph when no source
          // series is given.
          if (r.GroupId != null)
          {
            var column = properties.Channels.FirstOrDefault(c => { return c.AnalysisChannelId == r.ColumnId; });
            var group = column?.Channels.FirstOrDefault(g => { return g.AnalysisChannelId == r.GroupId; });

            if ((column == null) || (group == null))
            {
              return null;
            }

            var series = r.SourceSeriesId != null ? (inputChannels.TryGetValue(r.SourceSeriesId, out var seriesData) ? seriesData.Series : null) : group.Channels.FirstOrDefault()?.Series;

            if (series == null)
            {
              return null;
            }

            return new GraphTargetItem(column, group, series) as RuleTargetItem;
          }

          // A column target falls back to the first graph of the column's first group.
          if (r.ColumnId != null)
          {
            var column = properties.Channels.FirstOrDefault(c => { return c.AnalysisChannelId == r.ColumnId; });

            if (column == null)
            {
              return null;
            }

            var series = r.SourceSeriesId != null ? (inputChannels.TryGetValue(r.SourceSeriesId, out var seriesData) ? seriesData.Series : null) : column.Channels.FirstOrDefault()?.Channels.FirstOrDefault()?.Series;

            if (series == null)
            {
              return null;
            }

            return new ColumnTargetItem(column, series) as RuleTargetItem;
          }

          return null;
        }).WhereNotNull().ToList();

        Func<Series, IEnumerable<ObservationValue>> values;

        switch (rule.RangeSource)
        {
          // With SeriesSource, each target's range comes from its own observations only.
          case RangeSource.SeriesSource:
            values = s => { return s.Observations; };
            break;

          // AllSeriesSources ranges pool the observations of all targets, ignoring the series argument.
          case RangeSource.AllSeriesSources:
            values = s => { return ruleTargetItems.SelectMany(t => { return t.Series.Observations; }); };
            break;

          default:
            values = null;
            break;
        }

        if (values != null)
        {
          RuleEvaluator evaluator;

          // The helper methods return null for undefined enum settings, which skips the rule the
          // same way as an unknown rule type.
          switch (rule.RuleType)
          {
            case RuleType.Range:
              evaluator = GetGradientRuleEvaluator(rule, values);
              break;

            case RuleType.Condition:
              if (rule.Condition == ValueCondition.HasDuplicate)
              {
                evaluator = new DuplicateRuleEvaluator(rule, values);
              }
              else
              {
                evaluator = new ConditionRuleEvaluator(rule);
              }
              break;

            case RuleType.Rank:
              evaluator = new RankRuleEvaluator(rule, values);
              break;

            case RuleType.Average:
              evaluator = GetAverageRuleEvaluator(rule, values);
              break;

            default:
              evaluator = null;
              break;
          }

          if (evaluator != null)
          {
            foreach (var target in ruleTargetItems)
            {
              evaluator.Prepare(target);

              var observations = target.Series.Observations;

              // Observations are read by calendar index, so the display range must lie within the
              // indices that each target's series supports.
              for (var index = properties.ActualDisplayRangeStart; index <= properties.ActualDisplayRangeEnd; index++)
              {
                evaluator.Evaluate(target, index, observations[index]);
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Returns null when either range bound type is not a defined RangeValueType, for example an
    /// out-of-range number in stored data.
    /// </summary>
    internal static GradientRuleEvaluator GetGradientRuleEvaluator(FormatRuleProperties rule, Func<Series, IEnumerable<ObservationValue>> values)
    {
      if (!Enum.IsDefined(typeof(RangeValueType), rule.MinimumType) || !Enum.IsDefined(typeof(RangeValueType), rule.MaximumType))
      {
        return null;
      }

      return new GradientRuleEvaluator(rule, values);
    }

    /// <summary>
    /// Returns null when the average type is not a defined AverageType value.
    /// </summary>
    internal static AverageRuleEvaluator GetAverageRuleEvaluator(FormatRuleProperties rule, Func<Series, IEnumerable<ObservationValue>> values)
    {
      if (!Enum.IsDefined(typeof(AverageType), rule.AverageType))
      {
        return null;
      }

      return new AverageRuleEvaluator(rule, values);
    }

    /// <summary>
    /// Only graph-type columns get tooltips. One task runs per group, and WhenAll completes when
    /// all of them have finished or fault if any of them fails.
    /// </summary>
    private Task ApplyToolTipDescriptions(IDictionary<string, List<TitleValue>> titleAttributeSets, BarChartProperties properties, CancellationToken cancellationToken)
    {
      // Add tool tip descriptions.
      return Task.WhenAll(properties.Channels.Where(c => { return c.ColumnType == ColumnType.Graph; }).SelectMany(c => { return c.Channels; }).Select(groupProperties => { return ApplyToolTipDescription(titleAttributeSets, groupProperties, cancellationToken); }));
    }

    /// <summary>
    /// Picks one of three paths. Grouped graphs whose attribute sets are all present share a
    /// tooltip built from their common attributes. Other grouped graphs fall back to entity titles.
    /// Legend-per-graph graphs get their own legend texts.
    /// </summary>
    private async Task ApplyToolTipDescription(IDictionary<string, List<TitleValue>> titleAttributeSets, GraphGroupProperties groupProperties, CancellationToken cancellationToken)
    {
      if (!groupProperties.GroupInformation.IsLegendPerGraph)
      {
        // This path needs a group without errors and an attribute set for every graph. If graph A
        // has {x, y}, B has {x, z} and the common set comes out as {x}, the tooltip is built from
        // {x} and the unique lists are {y} and {z}.
        if (!groupProperties.HasInputError && !groupProperties.Channels.Any(sg => sg.HasInputError || !titleAttributeSets.ContainsKey(sg.InputChannelId)))
        {
          // Use common full description attributes.
          var textAttributes = groupProperties.Channels.Select(g => { return g.InputChannelId; }).Select(id => { return titleAttributeSets[id]; }).ToList();
          var commonTextAttributes = textAttributes.IntersectManyToList();
          var uniqueTextAttributes = textAttributes.Select(attr => { return attr.Except(commonTextAttributes).ToList(); }).ToList();

          groupProperties.ToolTipText = await m_titleGenerator.AssembleTitle(commonTextAttributes, null, CultureInfo.CurrentCulture, null, cancellationToken).ConfigureAwait(false);

          // ndx pairs each graph with its unique attributes, since both follow the same Channels
          // order. FullDescription metadata takes precedence over assembling a title.
          int ndx = 0;
          foreach (var graph in groupProperties.Channels)
          {
            if (graph.Series.MetaAttributes.TryGetFirstValue<string>("FullDescription", out var description))
            {
              graph.LegendText = description;
            }
            else
            {
              graph.LegendText = await m_titleGenerator.AssembleTitle(uniqueTextAttributes[ndx], null, CultureInfo.CurrentCulture, null, cancellationToken).ConfigureAwait(false);
            }

            ndx++;
          }
        }
        else
        {
          // The fallback builds titles from the non-null series only. For a group in error the
          // tooltip shows the group's error text instead of the common title.
          var entityAttributes = groupProperties.Channels.Select(sg => { return sg.Series; }).WhereNotNull().Select(s => { return s.MetaAttributes; });

          var titleResult = await m_titleGenerator.GetCommonAndUniqueTitlesForEntities("TimeSeries", entityAttributes, cancellationToken: cancellationToken).ConfigureAwait(false);

          groupProperties.ToolTipText = groupProperties.HasInputError ? groupProperties.ErrorText : titleResult.CommonTitle;

          var ndx = 0;
          // UniqueTitles is read in the order of the non-null series, matching the entity list
          // passed to the generator.
          foreach (var graph in groupProperties.Channels.Where(sg => sg.Series != null))
          {
            graph.LegendText = titleResult.UniqueTitles[ndx];
            ndx++;
          }
        }
      }
      else
      {
        // Use full description attribute if available.
        foreach (var graph in groupProperties.Channels.Where(sg => { return sg.LegendMode == TextMode.None; }))
        {
          // Only graphs whose LegendMode is None are filled in. Graphs with attributes use
          // FullDescription or an assembled title, and graphs without attributes get an entity
          // title from their metadata. Graphs in error are left unchanged.
          if (!graph.HasInputError && titleAttributeSets.TryGetValue(graph.InputChannelId, out var textAttributes))
          {
            if (graph.Series.MetaAttributes.TryGetFirstValue<string>("FullDescription", out var description))
            {
              graph.LegendText = description;
            }
            else
            {
              graph.LegendText = await m_titleGenerator.AssembleTitle(textAttributes, null, CultureInfo.CurrentCulture, null, cancellationToken).ConfigureAwait(false);
            }
          }
          else if (!graph.HasInputError)
          {
            graph.LegendText = await m_titleGenerator.GetTitleForEntity("TimeSeries", graph.Series.MetaAttributes, cancellationToken: cancellationToken).ConfigureAwait(false);
          }
        }
      }
    }

    // If automatic styles are used, color graphs according to templates.
    private static void ApplyTemplates(List<GraphTemplateProperties> graphTemplates, BarChartProperties properties)
    {
      // One counter runs across all template-using columns. Legend-per-graph groups take one
      // template slot per graph and other groups take one per group, so a three-graph per-graph
      // group followed by a plain group uses slots 0, 1, 2 and 3.
      var graphTemplateIndex = 0;

      foreach (var column in properties.Channels)
      {
        if (column.ColumnInformation.UsesGraphTemplates)
        {
          foreach (var graphGroup in column.Channels)
          {
            if (graphGroup.GroupInformation.IsLegendPerGraph)
            {
              foreach (var graph in graphGroup.Channels)
              {
                ApplyGraphTemplate(graphTemplateIndex, graphTemplates, graph);
                graphTemplateIndex++;
              }

              continue;
            }

            ApplyGraphTemplate(graphTemplateIndex, graphTemplates, graphGroup);
            graphTemplateIndex++;
          }
        }
      }
    }

    /// <summary>
    /// The list built in DoCalculate always holds eight templates, matching the fixed indices 0–7.
    /// With Custom, the graph is its own template, so its own settings are copied into its Actual
    /// fields. An unrecognised style source falls back to the first template.
    /// </summary>
    private static void ApplyGraphTemplate(int index, List<GraphTemplateProperties> graphTemplates, GraphProperties graph)
    {
      IGraphTemplate graphTemplate = null;
      var templateIndex = index;

      switch (graph.GraphStyleSource)
      {
        case GraphStyleSource.Automatic:
          // Automatic styles cycle through the templates, so with 8 templates graph 9 reuses
          // template 0.
          templateIndex = index % graphTemplates.Count;
          break;

        case GraphStyleSource.Custom:
          graphTemplate = graph;
          break;

        case GraphStyleSource.TemplateStyle1:
          templateIndex = 0;
          break;

        case GraphStyleSource.TemplateStyle2:
          templateIndex = 1;
          break;

        case GraphStyleSource.TemplateStyle3:
          templateIndex = 2;
          break;

        case GraphStyleSource.TemplateStyle4:
          templateIndex = 3;
          break;

        case GraphStyleSource.TemplateStyle5:
          templateIndex = 4;
          break;

        case GraphStyleSource.TemplateStyle6:
          templateIndex = 5;
          break;

        case GraphStyleSource.TemplateStyle7:
          templateIndex = 6;
          break;

        case GraphStyleSource.TemplateStyle8:
          templateIndex = 7;
          break;

        default:
          templateIndex = 0;
          break;
      }

      if (graphTemplate == null)
      {
        graphTemplate = graphTemplates[templateIndex];
      }

      // Copies both the normal and the forecast style, so forecast observations get their own
      // colors, widths and markers.
      graph.ActualColor = graphTemplate.Color;
      graph.ActualGradientColor = graphTemplate.GradientColor;
      graph.ActualGradientColorTwo = graphTemplate.GradientColorTwo;
      graph.ActualBorderColor = graphTemplate.BorderColor;
      graph.ActualLineWidth = graphTemplate.LineWidth;
      graph.ActualBorderWidth = graphTemplate.BorderWidth;
      graph.ActualLineDashStyle = graphTemplate.LineDashStyle;
      graph.ActualMarkerColor = graphTemplate.MarkerColor;
      graph.ActualMarkerSize = graphTemplate.MarkerSize;
      graph.ActualMarkerStyle = graphTemplate.MarkerStyle;

      graph.ActualForecastColor = graphTemplate.ForecastColor;
      graph.ActualForecastGradientColor = graphTemplate.ForecastGradientColor;
      graph.ActualForecastGradientColorTwo = graphTemplate.ForecastGradientColorTwo;
      graph.ActualForecastBorderColor = graphTemplate.ForecastBorderColor;
      graph.ActualForecastLineWidth = graphTemplate.ForecastLineWidth;
      graph.ActualForecastBorderWidth = graphTemplate.ForecastBorderWidth;
      graph.ActualForecastLineDashStyle = graphTemplate.ForecastLineDashStyle;
      graph.ActualForecastMarkerColor = graphTemplate.ForecastMarkerColor;
      graph.ActualForecastMarkerSize = graphTemplate.ForecastMarkerSize;
      graph.ActualForecastMarkerStyle = graphTemplate.ForecastMarkerStyle;
    }

    /// <summary>
    /// Shared default property set loaded into every new column, cell, graph and group record
    /// before its fields are assigned.
    /// </summary>
    private static readonly AnalysisChannelProperties EmptyProperties = ManuscriptPropertiesBase.CreateChannelProperties();

    /// <summary>
    /// The new graph uses the input channel id as its own channel id. It is appended to the last
    /// group, or to a new group of the column's default type when there is none or the last one
    /// already holds MaximumAllowedSeries graphs. Only the column's first group reuses the input id
    /// as its channel id; later groups get a new id.
    /// </summary>
    private void AddAutomaticGraph(string inputChannelId, ColumnProperties column)
    {
      var graph = m_recordFactory.CreateOrThrow<GraphProperties>();
      EmptyProperties.LoadRecord(graph, m_converter, m_recordFactory);
      graph.AnalysisChannelId = inputChannelId;
      graph.InputChannelId = inputChannelId;

      var graphGroup = column.Channels.LastOrDefault();

      if ((graphGroup == null) || (graphGroup.Channels.Count >= graphGroup.GroupInformation.MaximumAllowedSeries))
      {
        graphGroup = m_recordFactory.CreateOrThrow<GraphGroupProperties>();
        EmptyProperties.LoadRecord(graphGroup, m_converter, m_recordFactory);

        graphGroup.AnalysisChannelId = (column.Channels.Count == 0) ? inputChannelId : Manuscript.CreateChannelId();
        graphGroup.GraphType = column.ColumnInformation.DefaultGroupType;

        column.Channels.Add(graphGroup);
      }

      graphGroup.Channels.Add(graph);
    }

    /// <summary>
    /// For inputs {a, b, c}, a graph on a, b marked unused and a graph on a removed channel d, the
    /// d graph and its then-empty group are removed and ["c"] is returned. ToDictionary throws if
    /// two unused entries share an input id.
    /// </summary>
    private static IEnumerable<string> RemoveItemsForDeletedInputChannels(BarChartProperties properties, ColumnProperties columnProperties, Dictionary<string, SeriesData> inputChannels)
    {
      var unusedSeriesDictionary = columnProperties.UnusedSeries.Channels.ToDictionary(s => { return s.InputChannelId; });

      var unusedIdsToRemove = new HashSet<string>();

      foreach (var id in unusedSeriesDictionary.Keys)
      {
        if (!inputChannels.ContainsKey(id))
        {
          unusedIdsToRemove.Add(id);
        }
      }

      foreach (var unusedSeries in unusedIdsToRemove)
      {
        var series = unusedSeriesDictionary[unusedSeries];
        columnProperties.UnusedSeries.Channels.Remove(series);
        unusedSeriesDictionary.Remove(unusedSeries);
      }

      // The save flag is only ever set here, never cleared, so earlier reasons to save are kept.
      properties.SaveAllProperties = properties.SaveAllProperties || (unusedIdsToRemove.Count > 0);

      var usedChannelIds = new HashSet<string>();
      var needsSave = false;

      // Iterating backwards lets RemoveAt delete the current item without shifting the items still
      // to be visited.
      for (var columnIndex = columnProperties.Channels.Count - 1; columnIndex >= 0; columnIndex--)
      {
        var graphGroup = columnProperties.Channels[columnIndex];

        for (var ndx = graphGroup.Channels.Count - 1; ndx >= 0; ndx--)
        {
          var graph = graphGroup.Channels[ndx];

          if (!inputChannels.ContainsKey(graph.InputChannelId))
          {
            graphGroup.Channels.RemoveAt(ndx);
            needsSave = true;
          }
          else
          {
            usedChannelIds.Add(graph.InputChannelId);
          }
        }

        // Remove graphGroup if we ended up with zero graphs.
        if (graphGroup.Channels.Count == 0)
        {
          columnProperties.Channels.RemoveAt(columnIndex);
          needsSave = true;
        }
      }

      properties.SaveAllProperties = properties.SaveAllProperties || needsSave;

      // Unused series count as used, so they are excluded from the ids returned for automatic
      // adding.
      unusedSeriesDictionary.Keys.ForEach(unused => { usedChannelIds.Add(unused); });

      var newIds = inputChannels.Keys.Except(usedChannelIds).OrderBy(id => { return id; });

      return newIds;
    }

    /// <summary>
    /// Returns the only visible legend entry among groups included in the legend, or null when
    /// there are none or more than one. Legend-per-graph groups contribute their graphs and other
    /// groups contribute themselves; an entry is visible when its LegendMode is not None.
    /// </summary>
    private static GraphProperties FindSingleLegendItem(BarChartProperties properties)
    {
      GraphProperties legendItem = null;

      var graphGroups = properties.Channels.SelectMany(c => { return c.Channels; }).Where(g => { return g.GroupInformation.IncludeInLegend; });

      foreach (var graphGroup in graphGroups)
      {
        if (graphGroup.GroupInformation.IsLegendPerGraph)
        {
          foreach (var graph in graphGroup.Channels)
          {
            if (graph.LegendMode != TextMode.None)
            {
              if (legendItem != null)
              {
                return null;
              }

              legendItem = graph;
            }
          }

          continue;
        }
        else
        {
          if (graphGroup.LegendMode != TextMode.None)
          {
            if (legendItem != null)
            {
              return null;
            }

            legendItem = graphGroup;
          }
        }
      }

      return legendItem;
    }

    /// <summary>
    /// An empty LocaleName means the current culture. An unknown name raises
    /// CultureNotFoundException, a subclass of ArgumentException, and also falls back to the
    /// current culture.
    /// </summary>
    private static CultureInfo GetCulture(BarChartProperties properties)
    {
      var localeName = properties.LocaleName;

      if (String.IsNullOrEmpty(localeName))
      {
        return CultureInfo.CurrentCulture;
      }

      try
      {
        return CultureInfo.CreateSpecificCulture(localeName);
      }
      catch (ArgumentException)
      {
        return CultureInfo.CurrentCulture;
      }
    }

    /// <summary>
    /// The document version that bar chart properties need: the announcement raises no required
    /// version, so every version reads them.
    /// </summary>
    public static Version GetRequiredVersion(AnalysisProperties analysisProperties, IConverter converter, bool includeChannels)
    {
      return null;
    }

    /// <summary>
    /// By default the chart reads the time-series channel results of its input.
    /// </summary>
    protected virtual IEnumerable<ChannelCalculationResult> GetCalculationResults(CalculationResult inputCalculationResult)
    {
      return inputCalculationResult.TimeSeries.ChannelCalculationResults;
    }

    /// <summary>
    /// By default ordinal lists are excluded; this filter is used both for change detection and for
    /// storing lists in DoAnnounce.
    /// </summary>
    protected virtual bool ListFilter(ListChannelCalculationResult list)
    {
      return !list.IsOrdinal;
    }

    /// <summary>
    /// Assigned once in the constructor. m_converter and m_recordFactory are also used by the
    /// factory lambdas registered there.
    /// </summary>
    private readonly IConverter m_converter;
    private readonly RecordFactory m_recordFactory;
    private readonly IDynamicTextProcessor m_dynamicTextProcessor;
    private readonly ITitleGenerator m_titleGenerator;
    private readonly IDictionaryAttributeCollectionSource m_attributeCollectionSource;
    private readonly IUsageCounter m_usageCounter;
    private readonly IClock m_clock;
  }
}
