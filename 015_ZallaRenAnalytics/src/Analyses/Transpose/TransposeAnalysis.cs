/*
 * Turns a set of ordinal channels into one output series per calendar point, with one observation
 * per included channel. All work happens during announcement: it reloads settings, keeps the
 * output label and output series lists in line with the current channels, and builds the new
 * series. Calculation then has nothing left to do. Excluded channels pass through, rebased onto
 * the shared output calendar.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.Transpose;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Communication.Entity;
using ZallaRen.Utilities;

namespace ZallaRen.Analytics.Analyses.Transpose
{
  public sealed class TransposeAnalysis : IAnalysis
  {
    /// <summary>
    /// One static information object is shared by every instance and returned from
    /// AnalysisInformation.
    /// </summary>
    public static TransposeAnalysisInformation TransposeAnalysisInformation { get; } =
      new TransposeAnalysisInformation();
    private readonly IConverter m_converter;

    public bool NeedDataForAnnouncement { get; } = true;

    public TransposeAnalysis(IConverter converter, UsageStatistics.IUsageCounter counter)
    {
      m_converter = converter;
      // Usage is counted once per constructed analysis, not per announcement.
      counter.Increment("Framework.Analysis.Transpose");
    }

    public IAnalysisInformation AnalysisInformation => TransposeAnalysisInformation;

    public Task<bool> DoAnnounce(ICalculationCoordinator coordinator, object taskId,
      AnalysisProperties analysisProperties, CalculationResult inputData,
      CalculationResult result)
    {
      // If the helper reports no change, the previous result stays as it is and nothing is
      // rebuilt.
      if (!AnalysisHelper.HasSomeOrdinalSeriesChanged(analysisProperties, inputData, result))
      {
        return Task.FromResult(true);
      }
      result.ClearAll();
      // The result is cleared before reinitialising, so nothing from an earlier announcement
      // survives into the new output.
      result.InitiateForNewData(analysisProperties, inputData.VariableLookup);
      var properties = analysisProperties.LoadRecord<TransposeProperties>(m_converter);
      result.InternalSettings = properties;
      AnalysisHelper.StoreListsAsInternalSettings<TransposeChannelProperties>(m_converter, inputData,
        analysisProperties, result, list => list.IsOrdinal);
      // Ordering by Id fixes the column order, so channel n becomes observation n of every output
      // series.
      var channels = inputData.OrdinalSeries.ChannelCalculationResults
        .OrderBy(c => c.Id)
        .Select(channel => (AnalysisHelper.LoadChannelPropertiesAndStoreSettings<TransposeChannelProperties>(
          m_converter, result, analysisProperties, channel), channel))
        .ToList();
      var included = channels.Where(v => v.Item1.IsIncluded).ToList();
      // With nothing included, the method returns true and leaves the result cleared, with no
      // series stored.
      if (included.Count == 0)
      {
        return Task.FromResult(true);
      }
      // Each title option counts as off when its entry is missing.
      var titleOptions = properties.TitleComponents.Items
        .FirstOrDefault(t => t.Option == TitleOptions.IncludeSeriesDescription)
        ?.IsIncluded ?? false;
      var listOptions = properties.TitleComponents.Items
        .FirstOrDefault(t => t.Option == TitleOptions.IncludeListDescription)
        ?.IsIncluded ?? false;
      var analysesOptions = properties.TitleComponents.Items
        .FirstOrDefault(t => t.Option == TitleOptions.IncludeAnalysesDescription)
        ?.IsIncluded ?? false;
      var channelIds = included.ToHashSet(c => c.Item2.Id);
      // Iterating over a snapshot allows removal inside the loop. Labels with a null Id or an Id
      // not among the included channels are dropped, and later labels move down one place. For
      // example, indexes 0,1,2 minus the label at 1 leave 0,1.
      foreach (var label in properties.OutputLabels.Items.ToList())
      {
        if (label.Id != null && channelIds.Contains(label.Id))
        {
          continue;
        }
        properties.OutputLabels.Items.Where(k => label.Index < k.Index).ForEach(k => --k.Index);
        properties.OutputLabels.Items.Remove(label);
      }
      for (var n = 0; n < included.Count; ++n)
      {
        var channel = included[n].Item2;
        // The description is built from optional parts: the series description, then the list
        // description, then the analyses description, joined with commas and skipping empty parts.
        var description = titleOptions ? channel.Description : null;
        if (listOptions)
        {
          var list = inputData.Lists.ListFromListId(channel.ListId);
          if (list != null)
          {
            description = description.JoinNotEmptyWithComma(list.Description);
          }
        }
        if (analysesOptions &&
            channel.MetaAttributes?.TryGetFirstValue("AnalysesDescription",
              out string analysesDescription) == true)
        {
          description = description.JoinNotEmptyWithComma(analysesDescription);
        }
        // An existing label keeps its place and only gets a new default. A new label is inserted
        // at position n, with the Index of every later item raised by one, or appended when n is
        // past the end.
        var label = properties.OutputLabels.Items.FirstOrDefault(l => l.Id == channel.Id);
        if (label != null)
        {
          label.Default = description;
        }
        else if (n < properties.OutputLabels.Items.Count)
        {
          properties.OutputLabels.Items.Skip(n).ForEach(l => ++l.Index);
          properties.OutputLabels.Items.Insert(n, new TextAndDefault(channel.Id, description, n));
        }
        else
        {
          properties.OutputLabels.Items.Add(
            new TextAndDefault(channel.Id, description, properties.OutputLabels.Items.Count));
        }
      }
      // The first included channel that has a series supplies the calendar and labels for all
      // outputs. Without one, every output series entry is removed.
      var seriesCommon = included.Select(c => c.Item2.Series)
        .FirstOrDefault(s => s != null);
      if (seriesCommon == null)
      {
        properties.OutputSeries.Items.Clear();
        return Task.FromResult(true);
      }
      // Sorting by Index and renumbering from zero makes the indexes contiguous after the removals
      // and insertions above.
      properties.OutputLabels.Items.Sort(l => l.Index);
      for (var n = 0; n < properties.OutputLabels.Items.Count; ++n)
      {
        properties.OutputLabels.Items[n].Index = n;
      }
      var commonCount = seriesCommon.Calendar.Count;
      var observations = new List<ObservationValue[]>(commonCount);
      // The matrix has one row per calendar point and one column per included channel. For
      // example, 3 channels over a 5-point calendar give 5 arrays of length 3.
      for (var j = 0; j < commonCount; ++j)
      {
        observations.Add(new ObservationValue[included.Count]);
      }
      for (var n = 0; n < included.Count; ++n)
      {
        var series = included[n].Item2.Series;
        var m = 0;
        // The loop walks absolute indexes of the common calendar, while m counts rows from 0. A
        // channel with no series, or one that starts after index j, gets Missing for that row.
        for (var j = seriesCommon.Calendar.StartIndex;
             j < seriesCommon.Calendar.StartIndex + seriesCommon.Calendar.Count; ++j, ++m)
        {
          observations[m][n] =
            series == null || series.Observations.StartIndex > j ? ObservationValue.Missing : series.Observations[j];
        }
      }
      // Only meta attributes common to all non-null collections are carried onto the outputs.
      var sharedAttrs =
        Communication.Entity.MetaAttributeCollectionUtilities.Intersect(included.Select(v => v.Item2.MetaAttributes)
          .Where(l => l != null).ToList());
      var values = new ValueLabels(0, properties.OutputLabels.Items.Select(l => l.Actual).Where(l => l != null)
        .ToList(), null);
      // This is the longest observation count among excluded series, or 0 when none are excluded.
      // With 4 included channels and an excluded series of 10 observations, the calendar spans 10.
      var fullCount = channels.Where(v => !v.Item1.IsIncluded).Select(v => v.Item2.Series)
        .Select(s => s?.Observations.Count ?? 0)
        .DefaultIfEmpty().Max();
      var calendar = new Common.Entities.SeriesCalendar(0, Math.Max(included.Count, fullCount));
      var nonIncluded = channels.Where(v => !v.Item1.IsIncluded).Select(v => v.Item2).ToList();
      // Excluded channels are stored again with their series moved onto the new calendar, and
      // their lists are copied through.
      foreach (var channel in nonIncluded)
      {
        result.OrdinalSeries.StoreChannelCalculationResult(new ChannelCalculationResult(channel)
        {
          Series = Transform(channel.Series)
        });
      }
      inputData.CopyPassThroughLists(result, nonIncluded);

      //  Finally we output the results
      for (var n = 0; n < commonCount; ++n)
      {
        var labelText = seriesCommon.Labels?.GetFullDescription(seriesCommon.Calendar.StartIndex + n) ?? n.ToString();
        // Output ids are the base id plus n padded to four digits, so n=7 ends in "0007" and stays
        // stable across announcements.
        var id = properties.BaseOutputId + n.ToString("D4");
        var resultLabel = properties.OutputSeries.Items.FirstOrDefault(s => s.Id == id);
        if (resultLabel != null)
        {
          resultLabel.Default = labelText;
        }
        else if (n < properties.OutputSeries.Items.Count)
        {
          properties.OutputSeries.Items.Insert(n, resultLabel = new TextAndDefault(id, labelText));
        }
        else
        {
          properties.OutputSeries.Items.Add(resultLabel = new TextAndDefault(id, labelText));
        }
        // Each output series gets the shared attributes plus an ordinal frequency and its label
        // text, and the collection is then made immutable.
        var attributes = new MetaAttributeCollection(sharedAttrs, false)
        {
          {"Frequency", "ordinal"},
          {"FullDescription", resultLabel.Actual}
        }.MakeImmutable();
        var series = new Common.Entities.Series(resultLabel.Actual, null,
          new ObservationValueCollection(observations[n]), calendar, attributes, values);
        result.OrdinalSeries.StoreChannelCalculationResult(
          new ChannelCalculationResult(resultLabel.Id, resultLabel.Id, resultLabel.Actual, attributes, true)
          {
            Series = series
          });
      }
      // Entries past commonCount belong to calendar points that no longer exist, so they are
      // trimmed from the end.
      while (properties.OutputSeries.Items.Count > commonCount)
      {
        properties.OutputSeries.Items.RemoveAt(commonCount);
      }
      return Task.FromResult(true);
      // This local function captures the calendar built above. A series already starting at 0
      // keeps its observation collection; any other gets a new collection built from its
      // observations.
      Common.Entities.Series Transform(Common.Entities.Series s) =>
        s == null ? null : new Common.Entities.Series(s.Name, s.PrimaryName,
          s.Observations.StartIndex == 0 ? s.Observations : new ObservationValueCollection(s.Observations), calendar,
          s.MetaAttributes, s.Labels);
    }

    /// <summary>
    /// Calculation does nothing because announcement, which receives the data, has already stored
    /// every series.
    /// </summary>
    public Task<bool> DoCalculate(ICalculationCoordinator coordinator, object taskId,
      AnalysisProperties analysisProperties, CalculationResult inputData,
      CalculationResult result)
    {
      return Task.FromResult(true);
    }
  }
}
