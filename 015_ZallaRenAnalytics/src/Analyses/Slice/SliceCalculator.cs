/*
 * Splits a series into slices at fixed calendar periods (years, quarters, months), around chosen
 * points in time, or over custom start and end periods, and helps align those slices afterwards.
 * The fixed-period path walks the working calendar from the range start. It uses NextPeriod to
 * find where each slice ends and FindSliceStartIndex to find the slice's position within its
 * period. For non-weekly calendars, both round dates up to indexes through IndexFromDate.
 * GetSkipsAndCalendar takes finished slices and works out which aligned indexes to drop and how
 * long the shared calendar is. CustomSlicePeriodFromSeries turns an indicator series into periods
 * that SliceByCustomPeriods can consume; all members are static and hold no state.
 */
namespace ZallaRen.Analytics.Analyses.Slice
{
  using System;
  using System.Collections.Generic;
  using System.Globalization;
  using System.Linq;

  using ZallaRen.AnalyticsProperties.Analyses.Slice;
  using ZallaRen.Common.Entities;
  using ZallaRen.Common.Extensions;
  using ZallaRen.Common.Numerics;
  using ZallaRen.Common.Utilities;
  using ZallaRen.Communication.Entity;
  using ZallaRen.DataSeries;

  using AnalyticsProperties;

  using Common.Logging;

  /// <summary>
  /// Provides functionality for calculating sliced series
  /// </summary>
  public sealed class SliceCalculator
  {
    /// <summary>
    /// Returns the indexes at which every series that has a value marks that value as not available.
    /// If <paramref name="availableInAll"/> equals to <b>true</b> then indexes at which at least one series has a
    /// missing data point are returned as well.
    /// The returned calendar starts at the minimum start index of the slices and its count is the number of
    /// indexes that are not returned.
    /// </summary>
    /// <param name="slices">Series slices.</param>
    /// <param name="availableInAll">
    /// If <b>true</b> indexes with at least one missing data point are skipped too.
    /// </param>
    /// <returns>The calendar and the set of skipped indexes.</returns>
    public static (SeriesCalendar, HashSet<int>) GetSkipsAndCalendar(List<SeriesSlice> slices, bool availableInAll)
    {
      {
        // Holds the largest exclusive end (StartIndex + Count) over all slices, so the scan covers
        // everything from the earliest start up to but not including that end.
        var maxStartIndex = slices.Max(s => s.StartIndex + s.Count);
        var minStartIndex = slices.Min(s => s.StartIndex);
        var hashSet = new HashSet<int>(0);
        for (var i = minStartIndex; i < maxStartIndex; i++)
        {
          // An index is skipped when every slice covering it marks it Skip. An index that no slice
          // covers leaves this true and is therefore skipped as well.
          var availableInAll1 = true;
          var atLeastOneMissing = false;
          for (var j = 0; j < slices.Count; j++)
          {
            var observationValueCollection = slices[j].Values;
            if (i >= observationValueCollection.StartIndex
                && i < observationValueCollection.StartIndex + observationValueCollection.Count)
            {
              var observationValue = observationValueCollection[i];
              // With availableInAll the inner loop cannot stop early, because a missing value in
              // any later slice must still be seen.
              if (availableInAll)
              {
                if ((observationValue.Properties & ObservationProperties.Skip) == 0)
                {
                  availableInAll1 = false;
                }

                atLeastOneMissing |= observationValue.IsMissing;
              }
              else
              {
                // Without availableInAll, one non-skip value already decides that the index is
                // kept, so the loop stops there.
                if ((observationValue.Properties & ObservationProperties.Skip) == 0)
                {
                  availableInAll1 = false;
                  break;
                }
              }
            }
          }

          if (availableInAll1 || atLeastOneMissing)
          {
            hashSet.Add(i);
          }
        }

        // Example: slices spanning 0..4 and 2..6 give a scan of 0..6, which is 7 indexes. With 2
        // of them skipped, the calendar starts at 0 with a count of 5.
        return (new SeriesCalendar(minStartIndex, maxStartIndex - minStartIndex - hashSet.Count), hashSet);
      }
    }

    /// <summary>
    /// Slices <paramref name="series"/> into slices for every point in time in <paramref name="custom"/>
    /// </summary>
    /// <param name="series">Series to slice</param>
    /// <param name="custom">Slicing definition</param>
    /// <returns>Sliced output</returns>
    public static List<SeriesSlice> SliceByCustomPointsInTime(Series series, SliceCustomPointsInTime custom)
    {
      // Empty points in time produce no slice; each remaining point gives exactly one slice, in
      // input order.
      return custom.PointsInTime
                   .Where(p => !p.PointInTime.IsEmpty)
                   .Select(
                     p =>
                       {
                         // Index of the pivot in the series calendar. The same false flag is used
                         // for range starts in SliceByFixedPeriodsNew, while range ends use true.
                         var actualStart = p.PointInTime.GetCalendarIndex(series.Calendar, false);

                         switch (custom.CountUsageType)
                         {
                           // Example with ObservationCount 5 and pivot index 100: the slice reads
                           // indexes 95..99, with -5 passed as the new start and -1 as the rebase
                           // index.
                           case ObservationsCountUseType.Before:
                             return Slice(
                               $"-{custom.ObservationCount}",
                               actualStart - custom.ObservationCount,
                               custom.ObservationCount,
                               -custom.ObservationCount,
                               -1);
                           // Reads the pivot and the points after it. For count 5 and pivot 100
                           // that is 100..104, with 1 as both new start and rebase index.
                           case ObservationsCountUseType.After:
                             return Slice(
                               $"+{custom.ObservationCount}",
                               actualStart,
                               custom.ObservationCount,
                               1,
                               1);
                           case ObservationsCountUseType.Around:
                             // Integer division gives odd and even counts the same window: 5 and 4
                             // both give offset 2. That means 5 points from pivot-2 to pivot+2,
                             // with the pivot rebased at 0.
                             var pivotPointOffset = custom.ObservationCount / 2;
                             return Slice(
                               $"+/-{pivotPointOffset}",
                               actualStart - pivotPointOffset,
                               (2 * pivotPointOffset) + 1,
                               -pivotPointOffset,
                               0);
                           default:
                             throw new ArgumentOutOfRangeException(nameof(custom));
                         }

                         // Local function declared after the switch that captures p and
                         // actualStart. Every slice's time period is the single pivot time,
                         // whatever the count mode.
                         SeriesSlice Slice(
                           string suffix,
                           int sliceStartIndex,
                           int sliceCount,
                           int newStartIndex,
                           int rebaseStartIndex)
                         {
                           var correctTimePeriod =
                             TimePeriod.CreateSinglePoint(series.Calendar.GetTimeFromIndex(actualStart));
                           return new CustomPointsInTimeSeriesSlice(
                             $"{p.PointInTime} {suffix}",
                             series.Observations,
                             sliceStartIndex,
                             sliceCount,
                             rebaseStartIndex,
                             newStartIndex,
                             p.ChannelId,
                             correctTimePeriod,
                             custom.CountUsageType);
                         }
                       })
                   .ToList();
    }

    /// <summary>
    /// Slices <paramref name="series"/> into slices based on <paramref name="slicePeriod"/>
    /// </summary>
    /// <param name="series">The series.</param>
    /// <param name="slicePeriod">The slice period.</param>
    /// <param name="matchByOrdinal">If true the ordinal index should be used to align slices.</param>
    /// <param name="rangeStart">Range start.</param>
    /// <param name="rangeEnd">Range end.</param>
    /// <returns>The sliced series.</returns>
    public static List<SeriesSlice> SliceByFixedPeriods(
      Series series,
      SlicePeriod slicePeriod,
      bool matchByOrdinal,
      PointInTime rangeStart,
      PointInTime rangeEnd)
    {
      // Keeps only the slices and drops the flag that tells whether leap skips were inserted.
      return SliceByFixedPeriodsNew(series, slicePeriod, matchByOrdinal, rangeStart, rangeEnd).Item1;
    }

    public static (List<SeriesSlice>, bool) SliceByFixedPeriodsNew(Series series, SlicePeriod slicePeriod, bool matchByOrdinal, PointInTime rangeStart, PointInTime rangeEnd)
    {
      // Gregorian rule: 2000 is a leap year, 1900 is not.
      bool IsLeapYear(int year)
      {
        return year % 400 == 0 || (year % 4 == 0 && year % 100 != 0);
      }

      ObservationValueCollection sliceData;
      SeriesCalendar calendar;
      // With ordinal matching, the series' own observations and calendar are used unchanged;
      // otherwise both are rebuilt below. All indexes from here on refer to the chosen calendar.
      if (matchByOrdinal)
      {
        sliceData = series.Observations;
        calendar = series.Calendar;
      }
      else
      {
        // If we match by date then we need to construct a daily calendar, out of the irregular one
        // with any skips removed
        sliceData = ObservationValueCollectionUtilities.CreateObservationValuesWithSkips(series, Weekdays.All);
        calendar = new SeriesCalendar(series.Calendar.Frequency, Weekdays.All, series.Calendar.StartDate, series.Calendar.StartIndex, series.Calendar.Count);
      }

      // The working range starts as the whole data and is only narrowed by rangeStart and
      // rangeEnd, never widened.
      var start = sliceData.StartIndex;
      var maxIndex = sliceData.StartIndex + sliceData.Count;

      if (rangeStart != null && !rangeStart.IsEmpty)
      {
        // don't use CompareTwoPointsInTime here because QC took too long
        var rangeStartIndex = calendar.GetIndexFromTime(series.Calendar.GetTimeFromIndex(rangeStart.GetCalendarIndex(series.Calendar, false)));
        // The point is resolved in the series calendar, turned into a time and looked up again in
        // the working calendar, so the index is valid for sliceData when matching by date.
        if (rangeStartIndex > start)
        {
          start = rangeStartIndex;
        }
      }

      if (rangeEnd != null && !rangeEnd.IsEmpty)
      {
        // don't use CompareTwoPointsInTime here because QC took too long
        var rangeEndIndex = calendar.GetIndexFromTime(series.Calendar.GetTimeFromIndex(rangeEnd.GetCalendarIndex(series.Calendar, true)));
        // An end beyond the data is ignored, and maxIndex stays exclusive from here on.
        if (rangeEndIndex < maxIndex)
        {
          maxIndex = rangeEndIndex + 1; // since range is inclusive, increment its index by 1
        }
      }

      // hasLeaps only becomes true for date matching on an irregular calendar sliced by year, and
      // only when some year in the range is a leap year.
      var hasLeaps = false;
      if (!matchByOrdinal && calendar.Frequency == SeriesCalendarFrequency.Irregular && slicePeriod == SlicePeriod.Year)
      {
        var firstYear = calendar.GetTimeFromIndex(start).Year;
        var lastYear = calendar.GetTimeFromIndex(maxIndex - 1).Year;
        for (var year = firstYear; year <= lastYear; year++)
        {
          if (IsLeapYear(year))
          {
            hasLeaps = true;
            break;
          }
        }
      }

      var slices = new List<SeriesSlice>();

      // Each pass makes one slice from index up to the next period boundary and continues from
      // that boundary, so slices are contiguous. The last slice is cut at maxIndex.
      for (var index = start; index < maxIndex;)
        {
          var end = NextPeriod(index, slicePeriod, calendar);
          if (end > maxIndex)
          {
            end = maxIndex;
          }

          // Weekly points are labelled by the Thursday of their week, which matches the Thursday
          // handling in NextPeriod and FindSliceStartIndex.
          var startTime = calendar.Frequency == SeriesCalendarFrequency.Weekly
                            ? calendar.GetTimeFromIndex(index).ToThursday()
                            : calendar.GetTimeFromIndex(index);

          // One-based position of the slice's first point within its period. A range starting at
          // index 14 in a month whose first point is index 10 gives 5, and a slice starting on its
          // period's first point gives 1. The value is passed as both rebase and new start index.
          var periodStart = index - FindSliceStartIndex(index, slicePeriod, calendar) + 1;
          var slice = new SeriesSlice(
            GetFixedPeriodChannelName(slicePeriod, startTime),
            sliceData,
            index,
            end - index,
            periodStart,
            periodStart,
            GetFixedPeriodChannelId(slicePeriod, startTime),
            TimePeriod.CreateSinglePoint(startTime));

          if (hasLeaps
              && calendar.Frequency == SeriesCalendarFrequency.Irregular
              && slicePeriod == SlicePeriod.Year
              && !IsLeapYear(startTime.Year))
          {
            // non-leap years get a skip where the 29th of February would be so that the years line up
            var marchFirstIndex = calendar.GetIndexFromTime(new DateTime(startTime.Year, 3, 1));
            // The offset passed to InsertLeapSkip is relative to the slice's first index. A March
            // 1 at or past the end of the range adds no skip.
            if (marchFirstIndex < maxIndex)
            {
              slice.InsertLeapSkip(marchFirstIndex - index);
            }
          }

          slices.Add(slice);
          index = end;
        }

      return (slices, hasLeaps);
    }

    /// <summary>
    /// Slices <paramref name="series"/> into slices for every period in <paramref name="periods"/>
    /// </summary>
    /// <param name="series">Series to slice</param>
    /// <param name="periods">The custom periods</param>
    /// <returns>Sliced output</returns>
    public static List<SeriesSlice> SliceByCustomPeriods(Series series, ICollection<CustomSlicePeriod> periods)
    {
      return periods
        .Select(
          customSlicePeriod =>
            {
              var startIndex = customSlicePeriod.StartTime.GetCalendarIndex(series.Calendar, false);
              // The end is inclusive, hence the + 1, and Math.Max keeps the count at zero or
              // above. Start 10 and end 12 give endIndex 13 and count 3; an end resolving to 5
              // gives endIndex 10 and count 0.
              var endIndex = Math.Max(customSlicePeriod.EndTime.GetCalendarIndex(series.Calendar, true) + 1, startIndex);
              var channelName = GetCustomPeriodChannelName(customSlicePeriod.StartTime, customSlicePeriod.EndTime);
              // Every custom slice is rebased at 1, for both the rebase and the new start index.
              const int rebaseIndex = 1;
              var count = endIndex - startIndex;
              var hasStart = !customSlicePeriod.StartTime.IsEmpty;
              var hasEnd = !customSlicePeriod.EndTime.IsEmpty;

              TimePeriod timePeriod;
              // The kind of TimePeriod depends on which bounds are empty. With both or neither
              // given, it is a closed period whose end time is read at the exclusive endIndex.
              if (hasStart && !hasEnd)
              {
                timePeriod = TimePeriod.CreateClosedStartPeriod(series.Calendar.GetTimeFromIndex(startIndex));
              }
              else if (!hasStart && hasEnd)
              {
                timePeriod = TimePeriod.CreateClosedEndPeriod(series.Calendar.GetTimeFromIndex(endIndex));
              }
              else
              {
                timePeriod = TimePeriod.CreateClosedPeriod(
                  series.Calendar.GetTimeFromIndex(startIndex),
                  series.Calendar.GetTimeFromIndex(endIndex));
              }

              return new SeriesSlice(
                channelName,
                series.Observations,
                startIndex,
                count,
                rebaseIndex,
                rebaseIndex,
                customSlicePeriod.ChannelId,
                timePeriod);
            })
        .ToList();
    }

    /// <summary>
    /// Year slices get the year as id. Quarter and month slices get the year, a letter and the
    /// start date's month number, so a month slice starting in March 2020 gives 2020m3. Custom is
    /// not handled here and throws.
    /// </summary>
    private static string GetFixedPeriodChannelId(SlicePeriod slicePeriod, DateTime sliceStartDate)
    {
      switch (slicePeriod)
      {
        case SlicePeriod.Year:
          return sliceStartDate.Year.ToString();
        case SlicePeriod.Quarter:
        case SlicePeriod.QuarterLegacy:
          return sliceStartDate.Year + "q" + sliceStartDate.Month;
        case SlicePeriod.Month:
          return sliceStartDate.Year + "m" + sliceStartDate.Month;
        default:
          throw new ArgumentOutOfRangeException(nameof(slicePeriod));
      }
    }

    /// <summary>
    /// Names are the slice start date formatted at the period's frequency in the current culture,
    /// so unlike the ids they can differ between cultures.
    /// </summary>
    private static string GetFixedPeriodChannelName(SlicePeriod slicePeriod, DateTime sliceStartDate)
    {
      string Format(SeriesCalendarFrequency frequency)
      {
        return SeriesCalendarFormatter.FormatPointInTime(CultureInfo.CurrentCulture, null, frequency, sliceStartDate);
      }

      switch (slicePeriod)
      {
        case SlicePeriod.Year:
          return Format(SeriesCalendarFrequency.Annual);
        case SlicePeriod.Quarter:
        case SlicePeriod.QuarterLegacy:
          return Format(SeriesCalendarFrequency.Quarterly);
        case SlicePeriod.Month:
          return Format(SeriesCalendarFrequency.Monthly);
        case SlicePeriod.Custom:
          throw new ArgumentException("Custom period is not applicable for fixed period slicing, check the code!");
        default:
          throw new ArgumentOutOfRangeException(nameof(slicePeriod));
      }
    }

    /// <summary>
    /// Both points are formatted through their own string conversion under the invariant culture
    /// and joined by a spaced dash.
    /// </summary>
    private static string GetCustomPeriodChannelName(PointInTime periodStart, PointInTime periodEnd)
    {
      return string.Format(CultureInfo.InvariantCulture, "{0} - {1}", periodStart, periodEnd);
    }

    /// <summary>
    /// Returns the first index at or after the start of the period that follows the one containing
    /// startIndex. On weekly calendars it is the first week whose last day reaches that start.
    /// </summary>
    private static int NextPeriod(int startIndex, SlicePeriod period, SeriesCalendar calendar)
    {
      DateTime NextStart()
      {
        var day = 1;
        var time = calendar.GetTimeFromIndex(startIndex);
        if (calendar.Frequency == SeriesCalendarFrequency.Weekly)
        {
          // Weekly boundaries fall on the 4th of the month instead of the 1st, and the current
          // time is taken from the week's Thursday.
          day = 4;
          time = time.ToThursday();
        }

        // Quarter moves the time through ToStartOfQuarter before adding three months, while
        // QuarterLegacy adds them to the current month directly. A February start under
        // QuarterLegacy therefore lands on May 1.
        if (period == SlicePeriod.Quarter)
        {
          time = time.ToStartOfQuarter();
        }

        switch (period)
        {
          case SlicePeriod.Year:
            return new DateTime(time.Year + 1, 1, day);
          case SlicePeriod.QuarterLegacy:
          case SlicePeriod.Quarter:
            time = time.AddMonths(3);
            return new DateTime(time.Year, time.Month, day);
          case SlicePeriod.Month:
            time = time.AddMonths(1);
            return new DateTime(time.Year, time.Month, day);
          default:
            throw new ArgumentOutOfRangeException(nameof(period));
        }
      }

      var nextStart = NextStart();
      var isWeekly = calendar.Frequency == SeriesCalendarFrequency.Weekly;
      var index = isWeekly ? calendar.GetIndexFromTime(nextStart) : IndexFromDate(nextStart, calendar);
      // Steps forward while the point still lies before the boundary, using the last day of its
      // week, six days on, when weekly. The result is the first point that reaches the boundary.
      while (calendar.GetTimeFromIndex(index).AddDays(isWeekly ? 6 : 0) < nextStart)
      {
        index++;
      }

      return index;
    }

    /// <summary>
    /// Finds the index of the first point of the period containing startIndex, using the same date
    /// rules as NextPeriod but without moving on to the next period.
    /// </summary>
    private static int FindSliceStartIndex(int startIndex, SlicePeriod period, SeriesCalendar calendar)
    {
      DateTime StartTime()
      {
        var day = 1;
        var time = calendar.GetTimeFromIndex(startIndex);
        if (calendar.Frequency == SeriesCalendarFrequency.Weekly)
        {
          day = 4;
          time = time.ToThursday();
        }

        switch (period)
        {
          case SlicePeriod.Year:
            return new DateTime(time.Year, 1, day);
          case SlicePeriod.QuarterLegacy:
          case SlicePeriod.Quarter:
            return time.ToStartOfQuarter();
          case SlicePeriod.Month:
            return new DateTime(time.Year, time.Month, day);
          default:
            throw new ArgumentOutOfRangeException(nameof(period));
        }
      }

      // Non-weekly calendars round the period start up to the next existing point; weekly
      // calendars look up the week holding the Thursday of that date.
      if (calendar.Frequency != SeriesCalendarFrequency.Weekly)
      {
        return IndexFromDate(StartTime(), calendar);
      }

      return calendar.GetIndexFromTime(StartTime().ToThursday());
    }

    /// <summary>
    /// When the index found has a time earlier than date, the next index is used instead, so the
    /// result is the first index at or after date.
    /// </summary>
    private static int IndexFromDate(DateTime date, SeriesCalendar calendar)
    {
      var index = calendar.GetIndexFromTime(date);
      return calendar.GetTimeFromIndex(index) < date ? index + 1 : index;
    }

    /// <summary>
    /// Builds custom slice periods from the runs of equal, non-zero values in <paramref name="series"/>
    /// </summary>
    /// <param name="series">The indicator series.</param>
    /// <returns>The periods.</returns>
    public static IReadOnlyList<CustomSlicePeriod> CustomSlicePeriodFromSeries(Series series)
    {
      // A null series or one with no observations yields an empty list rather than throwing.
      var periods = new List<CustomSlicePeriod>();
      if (series is null)
      {
        return periods;
      }

      var observations = series.Observations;
      if (observations.Count == 0)
      {
        return periods;
      }

      // While no non-zero run is open, periodStart is -1 and currentValue is null; periodEnd is
      // the last available index seen.
      var periodStart = -1;
      var periodEnd = -1;
      double? currentValue = null;

      // Emits the open run, if any, as a period from periodStart to periodEnd. Runs of zero and
      // the no-run state are never emitted.
      void AddPeriod()
      {
        if (currentValue.HasValue && currentValue.Value != 0d && periodStart >= 0)
        {
          periods.Add(
            new CustomSlicePeriod
              {
                StartTime = new PointInTime(series.Calendar.GetTimeFromIndex(periodStart)),
                EndTime = new PointInTime(series.Calendar.GetTimeFromIndex(periodEnd))
              });
        }
      }

      for (var offset = 0; offset < observations.Count; offset++)
      {
        var index = observations.StartIndex + offset;
        var observation = observations[index];
        // Missing and skipped observations are ignored entirely: they neither end a run nor extend
        // periodEnd, so a run can span across them.
        if (!observation.IsMissing && (observation.Properties & ObservationProperties.Skip) == 0)
        {
          var value = observation.Value;
          // Values are compared approximately, so tiny differences do not split a run. Any other
          // change closes the current run and opens a new one unless the new value is zero.
          if (!currentValue.HasValue || !NumericalUtilities.AreValuesApproximatelyEqual(currentValue.Value, value))
          {
            AddPeriod();

            if (value != 0d)
            {
              periodStart = index;
              currentValue = value;
            }
            else
            {
              periodStart = -1;
              currentValue = null;
            }
          }

          // Also updated for zeros, but it only matters while a run is open.
          periodEnd = index;
        }
      }

      // Flushes the run still open at the end. Example: values 0, 2, 2, 0, 3 at indexes 10..14
      // give the periods 11..12 and 14..14.
      AddPeriod();

      return periods;
    }
  }
}
