/*
 * Computes tick marks and major and minor label positions for a calendar (time) chart axis. Each
 * constructor clamps the index range, then walks a lazily built sequence of candidate index
 * collections. In the automatic case these run from most to least detailed; in the manual case
 * they start from the requested step. Each candidate goes to TryGetTicksAndLabels until one lays
 * out without labels colliding or spilling past the chart edges. Only the accepted candidate's
 * ticks and labels are stored in the three instance lists, which the public properties expose, and
 * month-name widths are cached in static fields shared by all instances.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ZallaRen.Analytics.Analyses.TimeChart;
using ZallaRen.Collections;
using ZallaRen.DataSeries;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.ChartCommon;

namespace ZallaRen.WpfClient.Chart
{
   /// <summary>
   /// All layout work happens in the constructors; afterwards an instance only exposes the stored
   /// result through its properties.
   /// </summary>
   public class CalendarAxisTickCoordinateGenerator : ICalendarAxisTickCoordinateGenerator
   {
      /// <summary>
      /// Ticks of the accepted candidate; stays null, and Ticks yields an empty sequence, while no
      /// candidate has been accepted.
      /// </summary>
      private List<CalendarAxisTickCoordinate> m_ticks;
      /// <summary>
      /// Labels for the larger calendar unit, placed either on their tick or centred in the span
      /// they name, depending on the candidate's flags.
      /// </summary>
      private List<CalendarAxisLabelCoordinate> m_majorLabels;
      /// <summary>
      /// Labels for the smaller unit; filled only when the accepted candidate reports
      /// HasMinorLabel.
      /// </summary>
      private List<CalendarAxisLabelCoordinate> m_minorLabels;

      /// <summary>
      /// Cache key for LongMonthSampleWidth: the first long month name and its measured width,
      /// compared on each call to decide whether the cached widest width still applies. Shared by
      /// every instance.
      /// </summary>
      private static Pair<string, double> LongMonthSampleKey;
      private static double LongMonthSampleWidth;
      /// <summary>
      /// Cache key for ShortMonthSampleWidth, built the same way from the first abbreviated month
      /// name.
      /// </summary>
      private static Pair<string, double> ShortMonthSampleKey;
      private static double ShortMonthSampleWidth;

      public CalendarAxisTickCoordinateGenerator(
         IFormatProvider locale,
         SeriesCalendar calendar,
         IFrequencyLanguageProvider languageProvider,
         Range<int> range,
         double length,
         double leftMargin,
         double rightMargin,
         double distanceToLeftChartEdge,
         double distanceToRightChartEdge,
         Func<string, double> measure,
         Func<int, double> plotAreaCoordinate,
         TimeAxisMinimumDetail minimumDetail,
         bool includeCentury,
         TimeAxisAbbreviationLevel abbreviationLevel,
         bool alignToLastYear)
      {
         // Clamps the range so that neither end lies within a year of DateTime.MinValue or
         // DateTime.MaxValue, as mapped to indices by the calendar.
         var minimum = Math.Max(
            calendar.GetIndexFromTime(DateTime.MinValue.AddYears(1)),
            range.Minimum);
         var maximum = Math.Min(
            calendar.GetIndexFromTime(DateTime.MaxValue.AddYears(-1)),
            range.Maximum);

         // A range wholly outside those bounds collapses to the single index minimum rather than
         // becoming inverted. For example, a clamped minimum of 50 with a maximum of 40 gives the
         // range 50..50.
         if (maximum < minimum)
         {
            maximum = minimum;
         }

         range = new Range<int>(minimum, maximum);
			
         // Candidates are built lazily in order of decreasing detail; the first whose layout fits
         // wins and the rest are never built. Overlap is always checked here (false). If every
         // candidate fails, the lists stay null and the properties are empty. An invalid
         // abbreviation level throws from GetIndices out of this constructor.
         foreach (var indices in GetIndices(locale, calendar, languageProvider, range, length, measure, plotAreaCoordinate, minimumDetail, includeCentury, abbreviationLevel, alignToLastYear))
         {
            if (this.TryGetTicksAndLabels(locale, languageProvider, includeCentury, calendar, length, leftMargin, rightMargin, distanceToLeftChartEdge, distanceToRightChartEdge, indices, measure, plotAreaCoordinate, false))
            {
               break;
            }
         }
      }

      /// <summary>
      /// Manual-step variant: the caller fixes the step size and unit, so instead of a search the
      /// sequence usually holds one candidate, or a few alignment or label-mode variants ending in
      /// one flagged to skip the overlap checks.
      /// </summary>
      public CalendarAxisTickCoordinateGenerator(
         IFormatProvider locale,
         SeriesCalendar calendar,
         IFrequencyLanguageProvider languageProvider,
         Range<int> range,
         double length,
         double leftMargin,
         double rightMargin,
         double distanceToLeftChartEdge,
         double distanceToRightChartEdge,
         Func<string, double> measure,
         Func<int, double> plotAreaCoordinate,
         bool includeCentury,
         TimeAxisAbbreviationLevel abbreviationLevel,
         int manualStepLength,
         TimeAxisManualStepUnit manualStepUnit,
         bool alignToLastYear)
      {
         // Same clamping as in the automatic constructor.
         var minimum = Math.Max(
            calendar.GetIndexFromTime(DateTime.MinValue.AddYears(1)),
            range.Minimum);
         var maximum = Math.Min(
            calendar.GetIndexFromTime(DateTime.MaxValue.AddYears(-1)),
            range.Maximum);

         if (maximum < minimum)
         {
            maximum = minimum;
         }

         range = new Range<int>(minimum, maximum);

         // An ArgumentOutOfRangeException from candidate generation or layout, including the one
         // for an unknown step unit, is swallowed. The lists then keep whatever they held, which
         // is null if nothing had been accepted yet.
         try
         {
            foreach (var indicesWithSecondarySubdivisionStatus in GetManualStepIndices(locale, calendar, languageProvider, range, length, measure, includeCentury, abbreviationLevel, manualStepLength, manualStepUnit,alignToLastYear))
            {
               // Item2 becomes TryGetTicksAndLabels' ignoreOverlap flag; when it is true that
               // method always returns true, so a candidate flagged true is the last one tried.
               var indices = indicesWithSecondarySubdivisionStatus.Item1;
               var subdivisionStatus = indicesWithSecondarySubdivisionStatus.Item2;
               if (this.TryGetTicksAndLabels(locale, languageProvider, includeCentury, calendar, length, leftMargin, rightMargin, distanceToLeftChartEdge, distanceToRightChartEdge, indices, measure, plotAreaCoordinate, subdivisionStatus))
               {
                  break;
               }
            }
         }
         catch (ArgumentOutOfRangeException)
         {
         }
      }

      /// <summary>
      /// Turns a manual step in days, weeks, months, quarters or years into index collections in
      /// the calendar's own frequency. When the unit is finer than the calendar, the step is
      /// rescaled, rounded up, and control jumps to the case for the calendar's frequency. Each
      /// case widens the step through EnsureStepsAreReasonable and yields candidates paired with an
      /// ignore-overlap flag. Each case ends with a candidate flagged true, except that the month
      /// case may skip label modes, the flagged one included, whose minor sample is wider than the
      /// axis.
      /// </summary>
      private static IEnumerable<(CalendarIndexCollection, Boolean)> GetManualStepIndices(
         IFormatProvider locale,
         SeriesCalendar calendar,
         IFrequencyLanguageProvider languageProvider,
         Range<int> range,
         double length,
         Func<string, double> measure,
         bool includeCentury,
         TimeAxisAbbreviationLevel abbreviationLevel,
         int manualStepLength,
         TimeAxisManualStepUnit manualStepUnit,
         bool alignToLastYear)
      {
         switch (manualStepUnit)
         {
            case TimeAxisManualStepUnit.Days:
               // For a calendar whose frequency compares below Daily, the day count is multiplied
               // by the calendar's observation count for Daily and rounded up. With a count of
               // 0.5, a 3-day step becomes ceil(1.5) = 2. Control then moves to the weekly,
               // monthly or quarterly case matching the calendar, or otherwise the yearly case.
               if (calendar.Frequency < SeriesCalendarFrequency.Daily)
               {
                  var countPerDay = calendar.GetObservationCountInOtherFrequency(SeriesCalendarFrequency.Daily, calendar.DayMask);
                  manualStepLength = (int)(Math.Ceiling(manualStepLength * countPerDay));
                  if (calendar.Frequency == SeriesCalendarFrequency.Weekly) goto case TimeAxisManualStepUnit.Weeks;
                  if (calendar.Frequency == SeriesCalendarFrequency.Monthly) goto case TimeAxisManualStepUnit.Months;
                  if (calendar.Frequency != SeriesCalendarFrequency.Quarterly) goto case TimeAxisManualStepUnit.Years;
                  goto case TimeAxisManualStepUnit.Quarters;
               }

               string sampleMajorString, sampleMinorString;
               // Sample strings give the width of a typical minor and major label in this mode;
               // TryGetTicksAndLabels spaces labels by the collection's MinorSampleWidth and
               // MajorSampleWidth.
               SeriesCalendarFormatter.GetSampleStringsForMeasuring(locale, languageProvider, SeriesCalendarLabelMode.DateShort, includeCentury, out sampleMajorString, out sampleMinorString);
               var minorSampleWidth = measure(sampleMinorString);
               var majorSampleWidth = measure(sampleMajorString);

               // The step can only grow here, never shrink below the requested value.
               manualStepLength = EnsureStepsAreReasonable(
                  calendar,
                  SeriesCalendarFrequency.Daily,
                  manualStepLength,
                  range,
                  length);

               // A single candidate flagged true, so this step is drawn even if its labels
               // collide; yield break then keeps control from reaching the throw after the switch.
               yield return (new StepIndexCollection(
                  calendar, 
                  range, 
                  manualStepLength, 
                  SeriesCalendarLabelMode.DateShort, 
                  minorSampleWidth,
                  majorSampleWidth), true);

               yield break;

            case TimeAxisManualStepUnit.Weeks:
               // Same rescaling as for days, using the observation count for Weekly; a quarterly
               // calendar continues at Quarters, other calendars not monthly at Years.
               if (calendar.Frequency < SeriesCalendarFrequency.Weekly)
               {
                  var countPerWeek = calendar.GetObservationCountInOtherFrequency(SeriesCalendarFrequency.Weekly, calendar.DayMask);
                  manualStepLength = (int)Math.Ceiling(manualStepLength * countPerWeek);
                  if (calendar.Frequency == SeriesCalendarFrequency.Monthly) goto case TimeAxisManualStepUnit.Months;
                  if (calendar.Frequency != SeriesCalendarFrequency.Quarterly) goto case TimeAxisManualStepUnit.Years;
                  goto case TimeAxisManualStepUnit.Quarters;
               }

               SeriesCalendarFormatter.GetSampleStringsForMeasuring(locale, languageProvider, SeriesCalendarLabelMode.WeekShort, includeCentury, out sampleMajorString, out sampleMinorString);
               minorSampleWidth = measure(sampleMinorString);
               majorSampleWidth = measure(sampleMajorString);

               manualStepLength = EnsureStepsAreReasonable(
                  calendar,
                  SeriesCalendarFrequency.Weekly,
                  manualStepLength,
                  range,
                  length);

               yield return (new WeeklyStepIndexCollection(
                  calendar,
                  range,
                  manualStepLength,
                  SeriesCalendarLabelMode.WeekShort,
                  minorSampleWidth,
                  majorSampleWidth), true);

               yield break;

            case TimeAxisManualStepUnit.Months:
               // Rescales by the observation count for Monthly; only quarterly calendars go to
               // Quarters, every other coarser calendar to Years.
               if (calendar.Frequency < SeriesCalendarFrequency.Monthly)
               {
                  var countPerMonth = calendar.GetObservationCountInOtherFrequency(SeriesCalendarFrequency.Monthly, calendar.DayMask);
                  manualStepLength = (int)Math.Ceiling(manualStepLength * countPerMonth);
                  if (calendar.Frequency != SeriesCalendarFrequency.Quarterly) goto case TimeAxisManualStepUnit.Years;
                  goto case TimeAxisManualStepUnit.Quarters;
               }

               manualStepLength = EnsureStepsAreReasonable(
                  calendar,
                  SeriesCalendarFrequency.Monthly,
                  manualStepLength,
                  range,
                  length);

               // Label modes tried in order, longest first; the Short level keeps only DateLong.
               SeriesCalendarLabelMode[] monthLabelModes;
               if (abbreviationLevel == TimeAxisAbbreviationLevel.Short)
               {
                  monthLabelModes = new[] { SeriesCalendarLabelMode.DateLong };
               }
               else
               {
                  monthLabelModes = new[] { SeriesCalendarLabelMode.DateLong, SeriesCalendarLabelMode.DateMedium };
               }

               foreach (var monthLabelMode in monthLabelModes)
               {
                  SeriesCalendarFormatter.GetSampleStringsForMeasuring(locale, languageProvider, monthLabelMode, includeCentury, out sampleMajorString, out sampleMinorString);
                  minorSampleWidth = measure(sampleMinorString);
                  majorSampleWidth = measure(sampleMajorString);

                  var monthlyIndexCollection = new MonthlyIndexCollection(calendar, range, manualStepLength, monthLabelMode, minorSampleWidth, majorSampleWidth);
                  // A mode is skipped when its collection has minor labels and even one minor
                  // sample is wider than the whole axis.
                  if (!monthlyIndexCollection.HasMinorLabel || minorSampleWidth <= length)
                  {
                     // The flag is true only on the last mode and only when the level is not Long,
                     // because Long adds MonthMonth afterwards as the final, always-accepted
                     // candidate. With Medium, DateLong must fit while DateMedium is accepted as
                     // is.
                     yield return (monthlyIndexCollection, monthLabelMode == monthLabelModes[monthLabelModes.Length - 1] && abbreviationLevel != TimeAxisAbbreviationLevel.Long);
                  }
               }

               // MonthMonth is yielded without the minor-width test, so the Long level always ends
               // with an accepted candidate.
               if (abbreviationLevel == TimeAxisAbbreviationLevel.Long)
               {
                  SeriesCalendarFormatter.GetSampleStringsForMeasuring(locale, languageProvider, SeriesCalendarLabelMode.MonthMonth, includeCentury, out sampleMajorString, out sampleMinorString);
                  minorSampleWidth = measure(sampleMinorString);
                  majorSampleWidth = measure(sampleMajorString);
                  yield return (new MonthlyIndexCollection(
                     calendar,
                     range,
                     manualStepLength,
                     SeriesCalendarLabelMode.MonthMonth,
                     minorSampleWidth,
                     majorSampleWidth), true);
               }

               yield break;

            case TimeAxisManualStepUnit.Quarters:
               // Rescales by the observation count for Quarterly and continues in the yearly case.
               if (calendar.Frequency < SeriesCalendarFrequency.Quarterly)
               {
                  var countPerQuarter = calendar.GetObservationCountInOtherFrequency(SeriesCalendarFrequency.Quarterly, calendar.DayMask);
                  manualStepLength = (int)Math.Ceiling(manualStepLength * countPerQuarter);
                  goto case TimeAxisManualStepUnit.Years;
               }

               SeriesCalendarFormatter.GetSampleStringsForMeasuring(locale, languageProvider, SeriesCalendarLabelMode.Quarterly, includeCentury, out sampleMajorString, out sampleMinorString);
               minorSampleWidth = measure(sampleMinorString);
               majorSampleWidth = measure(sampleMajorString);

               manualStepLength = EnsureStepsAreReasonable(
                  calendar,
                  SeriesCalendarFrequency.Quarterly,
                  manualStepLength,
                  range,
                  length);

               yield return (new QuarterlyIndexCollection(
                  calendar, 
                  range, 
                  manualStepLength, 
                  SeriesCalendarLabelMode.Quarterly, 
                  minorSampleWidth, 
                  majorSampleWidth), true);

               yield break;

            case TimeAxisManualStepUnit.Years:

               // Years use the Date label mode, whose sample widths serve both the aligned and
               // unaligned variants below.
               SeriesCalendarFormatter.GetSampleStringsForMeasuring(locale, languageProvider, SeriesCalendarLabelMode.Date, includeCentury, out sampleMajorString, out sampleMinorString);
               minorSampleWidth = measure(sampleMinorString);
               majorSampleWidth = measure(sampleMajorString);

               manualStepLength = EnsureStepsAreReasonable(
                  calendar,
                  SeriesCalendarFrequency.Annual,
                  manualStepLength,
                  range,
                  length);



               // With alignment to the last year and a step other than 2, the Both, Before and
               // After replace alignments are tried first, each required to fit. The None variant
               // follows as the fallback drawn regardless of overlap; without alignToLastYear only
               // None is yielded.
               if (manualStepLength != 2 && alignToLastYear)
               {
                  foreach (var replaceAlignment in new[]
                  {
                     AnnualIndexReplaceAlignment.Both,
                     AnnualIndexReplaceAlignment.Before,
                     AnnualIndexReplaceAlignment.After,
                  })
                  {
                     yield return (new AnnualIndexCollection(
                        calendar,
                        range,
                        manualStepLength,
                        SeriesCalendarLabelMode.Date,
                        minorSampleWidth,
                        majorSampleWidth,
                        alignToLastYear,
                        replaceAlignment), false);
                  }
               }
               
               yield return (new AnnualIndexCollection(
                     calendar,
                     range,
                     manualStepLength,
                     SeriesCalendarLabelMode.Date,
                     minorSampleWidth,
                     majorSampleWidth,
                     alignToLastYear,
                     AnnualIndexReplaceAlignment.None), true);

               yield break;
         }

         // Reached only for a unit no case matches; since this is an iterator, the exception
         // surfaces on the first MoveNext, inside the manual constructor's try.
         throw new ArgumentOutOfRangeException(nameof(manualStepUnit));
      }

      /// <summary>
      /// Raises the step to at least ceil(span × 5 / (length × count)), where count is the
      /// calendar's observation count for the target frequency. Example: a 1000-index range on a
      /// 500-unit axis with a count of 1 gives ceil(5000 / 500) = 10. A requested step of 3 then
      /// becomes 10, while 20 stays 20, so with that count each step spans at least about 5 axis
      /// units.
      /// </summary>
      private static int EnsureStepsAreReasonable(SeriesCalendar calendar, SeriesCalendarFrequency targetFrequency, int manualStepLength, Range<int> range, double length)
      {
         var countPerTargetFrequency = calendar.GetObservationCountInOtherFrequency(targetFrequency, calendar.DayMask);
         return Math.Max(manualStepLength,
            (int)Math.Ceiling(((range.Maximum - range.Minimum)*5.0)/(length*countPerTargetFrequency)));
      }

      /// <summary>
      /// Each of these properties falls back to an empty sequence while no candidate has been
      /// accepted.
      /// </summary>
      public IEnumerable<CalendarAxisLabelCoordinate> MinorLabels => this.m_minorLabels ?? Enumerable.Empty<CalendarAxisLabelCoordinate>();

      public IEnumerable<CalendarAxisLabelCoordinate> MajorLabels => this.m_majorLabels ?? Enumerable.Empty<CalendarAxisLabelCoordinate>();

      public IEnumerable<CalendarAxisTickCoordinate> Ticks => this.m_ticks ?? Enumerable.Empty<CalendarAxisTickCoordinate>();

      /// <summary>
      /// Always false; a stored layout either passed the overlap checks or came from a candidate
      /// flagged to skip them.
      /// </summary>
      public bool LabelsOverlap => false;

      /// <summary>
      /// Returns whether the ticks and labels fit the axis.
      /// </summary>
      private bool TryGetTicksAndLabels(
         IFormatProvider locale,
         IFrequencyLanguageProvider languageProvider,
         bool includeCentury,
         SeriesCalendar calendar,
         double length,
         double leftMargin,
         double rightMargin,
         double distanceToLeftChartEdge,
         double distanceToRightChartEdge,
         CalendarIndexCollection calendarIndices,
         Func<string, double> measure,
         Func<int, double> plotAreaCoordinate,
         bool ignoreOverlap)
      {
         // Walks the candidate's indices once. It emits a major tick wherever the major label text
         // changes, or at every index when there are no minor labels, and a minor tick otherwise,
         // building both label lists as it goes. It returns false, discarding all work, at the
         // first label too close to its predecessor, or after the loop if the outer minor labels
         // spill past the chart edges. Both checks are skipped when ignoreOverlap is true. The
         // variables below carry the previous major and minor label and coordinate across
         // iterations.
         string previousMajorLabel = null;
         string previousMinorLabel = null;
         double? majorLabelCoordinate = null;
         double? minorLabelCoordinate = null;
         // Major label text of the last major point at or before the right margin; used as the
         // centred fallback label when no major tick was kept.
         string calendarIndexOfMostRecentMajorLabel = null;
         // Lets the loop skip an index repeated back to back in the collection.
         int? currentCalendarIndex = null;

         // With minor labels or tick marks for all values, major labels name the span between two
         // major points and are centred in it; otherwise they sit on their own point. Minor labels
         // are centred between points only when both flags hold.
         var forceMinorTicks = calendarIndices.TickMarksForAllValues || calendarIndices.HasMinorLabel;
         var addMajorTicks = calendarIndices.TickMarksForAllValues && calendarIndices.HasMinorLabel;

         // Places previousLabel at the midpoint of the span ending at coordinate; the label
         // argument is not used. Nothing is added for the first point, which has no previous
         // label, or when the midpoint falls outside the margins. Example: previous at 100,
         // current at 160 gives the earlier point's label at 130.
         void AddLabelBetweenCoordinates(double coordinate, string label, double? previousCoordinate, string previousLabel, bool isPriorityLabel, List<CalendarAxisLabelCoordinate> labels)
         {
            if (previousCoordinate != null && previousLabel != null)
            {
               var midpoint = previousCoordinate.Value + (coordinate - previousCoordinate.Value) / 2.0;

               if (ApproximatelyGreaterOrEqual(midpoint, leftMargin) && ApproximatelyLessOrEqual(midpoint, length - rightMargin))
               {
                  labels.Add(new CalendarAxisLabelCoordinate(midpoint, previousLabel, isPriorityLabel));
               }
            }
         }

         // Places label on its own point when that point lies within the margins; the previous
         // values are ignored.
         void AddLabelAtCoordinate(double coordinate, string label, double? previousCoordinate, string previousLabel, bool isPriorityLabel, List<CalendarAxisLabelCoordinate> labels)
         {
            if (ApproximatelyGreaterOrEqual(coordinate, leftMargin) && ApproximatelyLessOrEqual(coordinate, length - rightMargin))
            {
               labels.Add(new CalendarAxisLabelCoordinate(coordinate, label, isPriorityLabel));
            }
         }

         // Picked once per candidate through the AddLabel delegate so the loop body is the same
         // for both placements.
         AddLabel addMajorLabel = forceMinorTicks ? (AddLabel)AddLabelBetweenCoordinates : AddLabelAtCoordinate;
         AddLabel addMinorLabel = addMajorTicks ? (AddLabel)AddLabelBetweenCoordinates : AddLabelAtCoordinate;

         var ticks = new List<CalendarAxisTickCoordinate>();
         var minorLabels = new List<CalendarAxisLabelCoordinate>();
         var majorLabels = new List<CalendarAxisLabelCoordinate>();

         foreach (var calendarIndex in calendarIndices)
         {
            if (currentCalendarIndex == calendarIndex)
            {
               continue;
            }

            currentCalendarIndex = calendarIndex;

            // The position may fall outside 0..length; the branches below handle spans crossing
            // either end.
            var coordinate = plotAreaCoordinate(calendarIndex);
            string major, minor;
            FormatPointInTimeParts(locale, languageProvider, includeCentury, calendar, calendarIndices, calendarIndex, out major, out minor);

            // Without minor labels every index is a major point; with them, a major point starts
            // only where the major text differs from the previous one.
            if (!calendarIndices.HasMinorLabel || !Equals(previousMajorLabel, major))
            {
               // Rejects the candidate when a major point comes within MajorSampleWidth + 5 of the
               // previous one. Example: previous at 100, width 30: a point at 135 fails, one at
               // 136 passes.
               if (!ignoreOverlap && majorLabelCoordinate != null && majorLabelCoordinate + calendarIndices.MajorSampleWidth + 5.0 >= coordinate)
               {
                  return false;
               }

               // The tick is added only inside the margins, but the label logic below still runs
               // for points outside them so spans crossing the edges get labels.
               if (ApproximatelyGreaterOrEqual(coordinate, leftMargin) && ApproximatelyLessOrEqual(coordinate, length - rightMargin))
               {
                  ticks.Add(new CalendarAxisTickCoordinate(calendarIndex, coordinate, true));
               }

               // First major point: no span is closed yet. With centred placement nothing is added
               // because previousLabel is null; with on-point placement its label is added.
               if (majorLabelCoordinate == null)
               {
                  addMajorLabel(coordinate, major, 0.0, null, calendarIndex == calendarIndices.PriorityLabelIndex, majorLabels);
               }
               else if (majorLabelCoordinate < 0.0)
               {
                  if (coordinate < calendarIndices.MajorSampleWidth)
                  {
                     addMajorLabel(coordinate, major, coordinate - calendarIndices.MajorSampleWidth, previousMajorLabel, calendarIndex == calendarIndices.PriorityLabelIndex, majorLabels);
                  }
                  else
                  {
                     addMajorLabel(coordinate, major, 0.0, previousMajorLabel, calendarIndex == calendarIndices.PriorityLabelIndex, majorLabels);
                  }
               }
               else if (coordinate > length)
               {
                  if (length - majorLabelCoordinate < calendarIndices.MajorSampleWidth)
                  {
                     addMajorLabel(majorLabelCoordinate.Value + calendarIndices.MajorSampleWidth, major, majorLabelCoordinate, previousMajorLabel, calendarIndex == calendarIndices.PriorityLabelIndex, majorLabels);
                  }
                  else
                  {
                     addMajorLabel(length, major, majorLabelCoordinate, previousMajorLabel, calendarIndex == calendarIndices.PriorityLabelIndex, majorLabels);
                  }
               }
               else
               {
                  addMajorLabel(coordinate, major, majorLabelCoordinate, previousMajorLabel, calendarIndex == calendarIndices.PriorityLabelIndex, majorLabels);
               }

               // Updated for every major point, including ones outside the axis, so the next span
               // starts here.
               previousMajorLabel = major;
               majorLabelCoordinate = coordinate;

               if (ApproximatelyLessOrEqual(coordinate, length - rightMargin))
               {
                  calendarIndexOfMostRecentMajorLabel = major;
               }
            }
            else if (calendarIndices.HasMinorLabel && ApproximatelyGreaterOrEqual(coordinate, leftMargin) && ApproximatelyLessOrEqual(coordinate, length - rightMargin))
            {
               ticks.Add(new CalendarAxisTickCoordinate(calendarIndex, coordinate, false));
            }

            // Minor labels follow the same spacing rule with MinorSampleWidth + 5 and are never
            // priority labels.
            if (calendarIndices.HasMinorLabel)
            {
               if (!ignoreOverlap && minorLabelCoordinate != null && minorLabelCoordinate + calendarIndices.MinorSampleWidth + 5.0 >= coordinate)
               {
                  return false;
               }

               addMinorLabel(coordinate, minor, minorLabelCoordinate, previousMinorLabel, false, minorLabels);

               previousMinorLabel = minor;
               minorLabelCoordinate = coordinate;
            }
         }

         // Only minor labels are tested against the chart edges here; a first or last minor label
         // spilling beyond them rejects the whole candidate.
         if (!ignoreOverlap)
         {
            if (minorLabels.Count > 0 &&
                !CheckLabelLeftEdgeOverlap(distanceToLeftChartEdge, measure, minorLabels[0]))
            {
               return false;
            }

            if (minorLabels.Count > 0 &&
                !CheckLabelRightEdgeOverlap(length, distanceToRightChartEdge, measure, minorLabels[minorLabels.Count - 1]))
            {
               return false;
            }
         }

         // Major labels are instead trimmed from each end until one fits, even when overlap is
         // ignored.
         RemoveItemsBeforeLeftEdge(distanceToLeftChartEdge, measure, majorLabels);
         RemoveItemsAfterRightEdge(length, distanceToRightChartEdge, measure, majorLabels);

         // With centred major labels, the span after the last major point is never closed inside
         // the loop, so its label is computed here.
         if (forceMinorTicks)
         {
            CalendarAxisLabelCoordinate? finalLabel = null;
            // No major label survived. If no major tick was kept, the text of the last major point
            // within the right margin is centred on the axis. Otherwise the label goes in the
            // middle of the space after the last major tick, or half a sample width past that tick
            // when less than a full width remains.
            if (majorLabels.Count == 0)
            {
               // Wrapping each tick in a nullable makes "no major tick" come back as null instead
               // of a default tick.
               var lastMajorTick = ticks.Select(t => new CalendarAxisTickCoordinate?(t)).LastOrDefault(t => t.Value.IsMajor);
               if (!lastMajorTick.HasValue)
               {
                  finalLabel = new CalendarAxisLabelCoordinate(length / 2.0, calendarIndexOfMostRecentMajorLabel, false);
               }
               else if (length - lastMajorTick.Value.Coordinate < calendarIndices.MajorSampleWidth)
               {
                  finalLabel = new CalendarAxisLabelCoordinate(lastMajorTick.Value.Coordinate + calendarIndices.MajorSampleWidth / 2.0, previousMajorLabel, false);
               }
               else
               {
                  finalLabel = new CalendarAxisLabelCoordinate(lastMajorTick.Value.Coordinate + ((length - lastMajorTick.Value.Coordinate) / 2.0), previousMajorLabel, false);
               }
            }
            else
            {
               // The same rule is applied from the last major point's coordinate, which may lie
               // beyond the axis and then fails the right-edge check below.
               if (majorLabelCoordinate != null)
               {
                  if (length - majorLabelCoordinate < calendarIndices.MajorSampleWidth)
                  {
                     finalLabel = new CalendarAxisLabelCoordinate(majorLabelCoordinate.Value + (calendarIndices.MajorSampleWidth / 2.0), previousMajorLabel, false);
                  }
                  else
                  {
                     finalLabel = new CalendarAxisLabelCoordinate(majorLabelCoordinate.Value + ((length - majorLabelCoordinate.Value) / 2.0), previousMajorLabel, false);
                  }
               }
            }

            // The final label is kept only if it passes both edge checks.
            if (finalLabel != null &&
                CheckLabelLeftEdgeOverlap(distanceToLeftChartEdge, measure, finalLabel.Value) &&
                CheckLabelRightEdgeOverlap(length, distanceToRightChartEdge, measure, finalLabel.Value))
            {
               majorLabels.Add(finalLabel.Value);
            }
         }

         // Results are stored only on success, so a rejected candidate leaves no partial state
         // behind.
         this.m_ticks = ticks;
         this.m_majorLabels = majorLabels;
         this.m_minorLabels = minorLabels;

         return true;
      }

      /// <summary>
      /// Drops labels from the front while they fail the left-edge test; it stops at the first
      /// fitting label, so labels after it are not checked.
      /// </summary>
      private static void RemoveItemsBeforeLeftEdge(double distanceToLeftChartEdge, Func<string, double> measure, List<CalendarAxisLabelCoordinate> items)
      {
         while (items.Count > 0)
         {
            var label = items[0];

            if (CheckLabelLeftEdgeOverlap(distanceToLeftChartEdge, measure, label))
            {
               break;
            }

            items.RemoveAt(0);
         }
      }

      /// <summary>
      /// Drops labels from the back while they fail the right-edge test, stopping at the first one
      /// that fits.
      /// </summary>
      private static void RemoveItemsAfterRightEdge(
         double length,
         double distanceToRightChartEdge,
         Func<string, double> measure,
         List<CalendarAxisLabelCoordinate> items)
      {
         for (var i = items.Count - 1; i >= 0; i--)
         {
            var label = items[i];

            if (CheckLabelRightEdgeOverlap(length, distanceToRightChartEdge, measure, label))
            {
               break;
            }

            items.RemoveAt(i);
         }
      }

      /// <summary>
      /// Returns true when the label fits on the left. It returns false when the label's centre is
      /// at or left of 0. Otherwise it returns true when the left edge, the centre minus half the
      /// measured text width, reaches no further left than distanceToLeftChartEdge past 0. Example:
      /// centre 10, text 40 gives a left edge of -10, which fits with a distance of 15 but not with
      /// 5.
      /// </summary>
      private static bool CheckLabelLeftEdgeOverlap(double distanceToLeftChartEdge, Func<string, double> measure, CalendarAxisLabelCoordinate label)
      {
         var length = measure(label.Label);

         if (ApproximatelyLessOrEqual(label.Coordinate, 0.0))
         {
            return false;
         }

         var labelLeftCoordinate = label.Coordinate - length / 2.0;

         return ApproximatelyGreaterOrEqual(distanceToLeftChartEdge + labelLeftCoordinate, 0.0);
      }

      /// <summary>
      /// Mirror of the left test. It returns false when the centre is at or past length, otherwise
      /// true when the centre plus half the text width stays within length +
      /// distanceToRightChartEdge. Example: length 500, centre 490, text 40 gives 510, which fits
      /// only with a distance of at least 10.
      /// </summary>
      private static bool CheckLabelRightEdgeOverlap(double length, double distanceToRightChartEdge, Func<string, double> measure, CalendarAxisLabelCoordinate label)
      {
         var textLength = measure(label.Label);

         if (ApproximatelyGreaterOrEqual(label.Coordinate, length))
         {
            return false;
         }

         return ApproximatelyLessOrEqual(label.Coordinate + textLength / 2.0, length + distanceToRightChartEdge);
      }

      /// <summary>
      /// Splits an index into major and minor label text. Week and quarter modes on a calendar of
      /// another frequency are formatted from the index's time as weekly or quarterly values; every
      /// other case formats the index through the calendar directly.
      /// </summary>
      private static void FormatPointInTimeParts(IFormatProvider locale, IFrequencyLanguageProvider languageProvider, Boolean includeCentury, SeriesCalendar calendar, CalendarIndexCollection calendarIndices, int index, out string major, out string minor)
      {
         if (calendarIndices.LabelMode == SeriesCalendarLabelMode.WeekShort && calendar.Frequency != SeriesCalendarFrequency.Weekly)
         {
            var time = calendar.GetTimeFromIndex(index);
            SeriesCalendarFormatter.FormatPointInTimeParts(locale, languageProvider, SeriesCalendarFrequency.Weekly, SeriesCalendarLabelMode.WeekShort, includeCentury, time, out major, out minor);
         }
         else if (calendarIndices.LabelMode == SeriesCalendarLabelMode.Quarterly && calendar.Frequency != SeriesCalendarFrequency.Quarterly)
         {
            var time = calendar.GetTimeFromIndex(index);
            SeriesCalendarFormatter.FormatPointInTimeParts(locale, languageProvider, SeriesCalendarFrequency.Quarterly, SeriesCalendarLabelMode.Quarterly, includeCentury, time, out major, out minor);
         }
         else
         {
            SeriesCalendarFormatter.FormatPointInTimeParts(calendar, locale, languageProvider, calendarIndices.LabelMode, includeCentury, index, out major, out minor);
         }
      }

      /// <summary>
      /// Yields automatic candidates from most to least detailed for the calendar's frequency. It
      /// starts with fine steps of the native unit when minimumDetail allows. Daily calendars then
      /// continue into month steps, while other frequencies continue into annual steps, and one
      /// fallback step collection always comes last. Every candidate except the fallback is yielded
      /// only when IsValid finds its first two points far enough apart. Frequencies no case names
      /// go straight to the fallback.
      /// </summary>
      private static IEnumerable<CalendarIndexCollection> GetIndices(
         IFormatProvider locale,
         SeriesCalendar calendar,
         IFrequencyLanguageProvider languageProvider,
         Range<int> calendarIndexRange,
         double length,
         Func<string, double> measure,
         Func<int, double> plotAreaCoordinate,
         TimeAxisMinimumDetail minimumDetail,
         bool includeCentury,
         TimeAxisAbbreviationLevel abbreviationLevel,
         bool alignToLastYear)
      {
         // Index span of the range, used only by the fallback; a negative axis length is treated
         // as 0.
         var intervalCount = calendarIndexRange.Maximum - calendarIndexRange.Minimum;
         var axisLength = Math.Max(length, 0.0);

         SeriesCalendarLabelMode[] monthLabelModes;
         // The abbreviation level decides which month label modes are tried, longest first; an
         // unknown level throws on the first enumeration.
         switch (abbreviationLevel)
         {
            case TimeAxisAbbreviationLevel.Long:
               monthLabelModes = new[]
               {
                  SeriesCalendarLabelMode.DateLong,
                  SeriesCalendarLabelMode.DateMedium,
                  SeriesCalendarLabelMode.MonthMonth
               };
               break;
            case TimeAxisAbbreviationLevel.Medium:
               monthLabelModes = new[]
               {
                  SeriesCalendarLabelMode.DateLong,
                  SeriesCalendarLabelMode.DateMedium
               };
               break;
            case TimeAxisAbbreviationLevel.Short:
               monthLabelModes = new[]
               {
                  SeriesCalendarLabelMode.DateLong,
               };
               break;

            default:
               throw new ArgumentOutOfRangeException(nameof(abbreviationLevel), abbreviationLevel, "Invalid abbreviation level.");
         }

         switch (calendar.Frequency)
         {
            case SeriesCalendarFrequency.Daily:
               // Day-step candidates are offered only when Hour detail is allowed; steps of 1, 2
               // and 3 days are tried.
               if (minimumDetail == TimeAxisMinimumDetail.Hour)
               {
                  string sampleMajorString, sampleMinorString;
                  SeriesCalendarFormatter.GetSampleStringsForMeasuring(locale, languageProvider, SeriesCalendarLabelMode.DateShort, includeCentury, out sampleMajorString, out sampleMinorString);
                  var sampleWidth = measure(sampleMinorString);
                  var majorSampleWidth = measure(sampleMajorString);

                  foreach (var step in new[] { 1, 2, 3 })
                  {
                     var indices = new DailyStepIndexCollection(calendar, calendarIndexRange, step, SeriesCalendarLabelMode.DateShort, sampleWidth, majorSampleWidth);

                     if (IsValid(indices, sampleWidth, plotAreaCoordinate))
                     {
                        yield return indices;
                     }
                  }
               }

               // Daily calendars then try month steps.
               goto case SeriesCalendarFrequency.Monthly;

            case SeriesCalendarFrequency.Weekly:
               if (minimumDetail == TimeAxisMinimumDetail.Hour)
               {
                  string sampleMajorString, sampleMinorString;
                  SeriesCalendarFormatter.GetSampleStringsForMeasuring(locale, languageProvider, SeriesCalendarLabelMode.WeekShort, includeCentury, out sampleMajorString, out sampleMinorString);
                  var sampleWidth = measure(sampleMinorString);
                  var majorSampleWidth = measure(sampleMajorString);

                  // Steps of 1, 2, 4 and 13 weeks are tried, then weekly calendars skip month
                  // steps and go to annual.
                  foreach (var step in new[] { 1, 2, 4, 13 })
                  {
                     var indices = new WeeklyStepIndexCollection(calendar, calendarIndexRange, step, SeriesCalendarLabelMode.WeekShort, sampleWidth, majorSampleWidth);

                     if (IsValid(indices, sampleWidth, plotAreaCoordinate))
                     {
                        yield return indices;
                     }
                  }
               }

               goto case SeriesCalendarFrequency.Annual;

            case SeriesCalendarFrequency.Monthly:
               // Month steps 1 to 4, each tried with every label mode for the abbreviation level,
               // longest first, before moving to annual steps.
               if (minimumDetail == TimeAxisMinimumDetail.Hour || minimumDetail == TimeAxisMinimumDetail.Day)
               {
                  foreach (var step in new[] { 1, 2, 3, 4 })
                  {
                     foreach (var monthLabelMode in monthLabelModes)
                     {

                        double majorSampleWidth, sampleWidth;
                        GetSampleWidths(locale, monthLabelMode, includeCentury, measure, out majorSampleWidth, out sampleWidth);

                        var indices = new MonthlyIndexCollection(calendar, calendarIndexRange, step, monthLabelMode, sampleWidth, majorSampleWidth);

                        if (IsValid(indices, sampleWidth, plotAreaCoordinate))
                        {
                           yield return indices;
                        }
                     }
                  }
               }

               goto case SeriesCalendarFrequency.Annual;

            case SeriesCalendarFrequency.Bimonthly:
               if (minimumDetail == TimeAxisMinimumDetail.Hour || minimumDetail == TimeAxisMinimumDetail.Day)
               {
                  foreach (var step in new[] { 1, 2 })
                  {
                     foreach (var monthLabelMode in monthLabelModes)
                     {
                        double majorSampleWidth, sampleWidth;
                        GetSampleWidths(locale, monthLabelMode, includeCentury, measure, out majorSampleWidth, out sampleWidth);

                        var indices = new StepIndexCollection(calendar, calendarIndexRange, step, monthLabelMode, sampleWidth, majorSampleWidth);

                        if (IsValid(indices, sampleWidth, plotAreaCoordinate))
                        {
                           yield return indices;
                        }
                     }
                  }
               }

               goto case SeriesCalendarFrequency.Annual;

            case SeriesCalendarFrequency.FourMonthly:
               if (minimumDetail == TimeAxisMinimumDetail.Hour || minimumDetail == TimeAxisMinimumDetail.Day)
               {
                  foreach (var step in new[] { 1, 2 })
                  {
                     foreach (var monthLabelMode in monthLabelModes)
                     {

                        string sampleMajorString, sampleMinorString;
                        SeriesCalendarFormatter.GetSampleStringsForMeasuring(locale, languageProvider, monthLabelMode, includeCentury, out sampleMajorString, out sampleMinorString);
                        var sampleWidth = measure(sampleMinorString);
                        var majorSampleWidth = measure(sampleMajorString);

                        var indices = new StepIndexCollection(calendar, calendarIndexRange, step, monthLabelMode, sampleWidth, majorSampleWidth);

                        if (IsValid(indices, sampleWidth, plotAreaCoordinate))
                        {
                           yield return indices;
                        }
                     }
                  }
               }

               goto case SeriesCalendarFrequency.Annual;
               
            case SeriesCalendarFrequency.SemiAnnual:
            case SeriesCalendarFrequency.Quarterly:
               // Semi-annual and quarterly calendars share quarterly labels with steps 1 and 2.
               if (minimumDetail == TimeAxisMinimumDetail.Hour || minimumDetail == TimeAxisMinimumDetail.Day)
               {
                  foreach (var step in new[] { 1, 2 })
                  {
                     string sampleMajorString, sampleMinorString;
                     SeriesCalendarFormatter.GetSampleStringsForMeasuring(locale, languageProvider, SeriesCalendarLabelMode.Quarterly, includeCentury, out sampleMajorString, out sampleMinorString);
                     var sampleWidth = measure(sampleMinorString);
                     var majorSampleWidth = measure(sampleMajorString);

                     var indices = new StepIndexCollection(calendar, calendarIndexRange, step, SeriesCalendarLabelMode.Quarterly, sampleWidth, majorSampleWidth);

                     if (IsValid(indices, sampleWidth, plotAreaCoordinate))
                     {
                        yield return indices;
                     }
                  }
               }

               goto case SeriesCalendarFrequency.Annual;

            case SeriesCalendarFrequency.Annual:
            {
               string sampleMajorString, sampleMinorString;
               SeriesCalendarFormatter.GetSampleStringsForMeasuring(locale, languageProvider, SeriesCalendarLabelMode.Date, includeCentury, out sampleMajorString, out sampleMinorString);
               var sampleWidth = measure(sampleMinorString);
               var majorSampleWidth = measure(sampleMajorString);

               // The nested loops give year steps 1, 2, 5, 10, 20, 50, 100, 200 and 500.
               foreach (var multiplier in new[] { 1, 10, 100 })
               {
                  var step = multiplier;
                  foreach (var factor in new[] { 1, 2, 5 })
                  {
                     // When aligning to the last year and the step exceeds 2, four replace
                     // alignments are tried per step with None last; otherwise only the enum's
                     // default value is used.
                     var replaceAlignments = alignToLastYear && factor * step > 2
                        ? new[]
                        {
                           AnnualIndexReplaceAlignment.Both,
                           AnnualIndexReplaceAlignment.Before,
                           AnnualIndexReplaceAlignment.After,
                           AnnualIndexReplaceAlignment.None
                        }
                        : new[] { default(AnnualIndexReplaceAlignment) };

                     foreach (var replaceAlignment in replaceAlignments)
                     {
                        var indices = new AnnualIndexCollection(calendar, calendarIndexRange, factor * step, SeriesCalendarLabelMode.Date, sampleWidth, majorSampleWidth, alignToLastYear, replaceAlignment);

                        if (IsValid(indices, sampleWidth, plotAreaCoordinate))
                        {
                           yield return indices;
                        }
                     }
                  }
               }
            }
               break;
         }

         {
            // Fallback yielded for every frequency after the loops above, without the IsValid
            // test. The step is the range divided by how many Date sample widths fit on the axis,
            // rounded up, and at least 1. Example: axis 500 and sample 50 fit 10 labels, so 1000
            // indices give a step of 100 and 1005 indices give 100.5, rounded up to 101.
            string sampleMajorString, sampleMinorString;
            SeriesCalendarFormatter.GetSampleStringsForMeasuring(locale, languageProvider, SeriesCalendarLabelMode.Date, includeCentury, out sampleMajorString, out sampleMinorString);
            var sampleWidth = measure(sampleMinorString);

            var maxNumberOfLabels = axisLength / sampleWidth;
            var step = Math.Max(1, (int)(intervalCount / maxNumberOfLabels) + ((intervalCount % maxNumberOfLabels) > 0.0 ? 1 : 0));
            yield return new StepIndexCollection(calendar, calendarIndexRange, step, SeriesCalendarLabelMode.Date, sampleWidth, measure(sampleMajorString));
         }
      }

      /// <summary>
      /// Width samples for month label modes. Major is a four- or two-digit string depending on
      /// includeCentury. Minor is the widest long month name, the widest abbreviated month name, or
      /// the single "W" for MonthMonth. Any other mode throws.
      /// </summary>
      private static void GetSampleWidths(
         IFormatProvider provider,
         SeriesCalendarLabelMode labelMode,
         bool includeCentury,
         Func<string, double> measure,
         out double major,
         out double minor)
      {
         switch (labelMode)
         {
            case SeriesCalendarLabelMode.DateLong:
               major = measure(includeCentury ? "9999" : "99");
               minor = GetLongMonthSampleWidth(provider, measure);
               break;
            case SeriesCalendarLabelMode.DateMedium:
               major = measure(includeCentury ? "9999" : "99");
               minor = GetShortMonthSampleWidth(provider, measure);
               break;
            case SeriesCalendarLabelMode.MonthMonth:
               major = measure(includeCentury ? "9999" : "99");
               minor = measure("W");
               break;
            default:
               throw new ArgumentOutOfRangeException(nameof(labelMode), labelMode, "Only for months.");
         }
      }

      /// <summary>
      /// Returns the widest of the twelve long month names from the provider's DateTimeFormatInfo.
      /// The static cache is reused when the first month name and its measured width both match the
      /// stored key. Otherwise all twelve names are measured and the cache is overwritten.
      /// </summary>
      private static double GetLongMonthSampleWidth(IFormatProvider provider, Func<string, double> measure)
      {
         var format = (DateTimeFormatInfo)provider.GetFormat(typeof(DateTimeFormatInfo));
         var firstMonthName = format.GetMonthName(1);
         var firstMonthNameLength = measure(firstMonthName);

         if (LongMonthSampleKey.First == firstMonthName && LongMonthSampleKey.Second == firstMonthNameLength)
         {
            return LongMonthSampleWidth;
         }

         var maxMonthNameLength = firstMonthNameLength;
         for (var month = 2; month <= 12; month++)
         {
            var monthName = format.GetMonthName(month);
            var monthNameLength = measure(monthName);
            if (monthNameLength > maxMonthNameLength)
            {
               maxMonthNameLength = monthNameLength;
            }
         }

         LongMonthSampleKey = Pair.Create(firstMonthName, firstMonthNameLength);
         LongMonthSampleWidth = maxMonthNameLength;

         return maxMonthNameLength;
      }

      /// <summary>
      /// Same procedure as GetLongMonthSampleWidth for abbreviated month names, with its own cache
      /// fields.
      /// </summary>
      private static double GetShortMonthSampleWidth(IFormatProvider provider, Func<string, double> measure)
      {
         var format = (DateTimeFormatInfo)provider.GetFormat(typeof(DateTimeFormatInfo));
         var firstMonthName = format.GetAbbreviatedMonthName(1);
         var firstMonthNameLength = measure(firstMonthName);

         if (ShortMonthSampleKey.First == firstMonthName && ShortMonthSampleKey.Second == firstMonthNameLength)
         {
            return ShortMonthSampleWidth;
         }

         var maxMonthNameLength = firstMonthNameLength;
         for (var month = 2; month <= 12; month++)
         {
            var monthName = format.GetAbbreviatedMonthName(month);
            var monthNameLength = measure(monthName);
            if (monthNameLength > maxMonthNameLength)
            {
               maxMonthNameLength = monthNameLength;
            }
         }

         ShortMonthSampleKey = Pair.Create(firstMonthName, firstMonthNameLength);
         ShortMonthSampleWidth = maxMonthNameLength;

         return maxMonthNameLength;
      }

      /// <summary>
      /// Checks only the first two indices: valid when the second point lies more than sampleWidth
      /// past the first, and collections with fewer than two indices are valid. Example: first at
      /// 0, width 40: a second point at 40 fails, 41 passes. Full spacing is checked later in
      /// TryGetTicksAndLabels.
      /// </summary>
      private static bool IsValid(IEnumerable<int> indexCollection, double sampleWidth, Func<int, double> plotAreaCoordinate)
      {
         double? previousCoordinate = null;

         foreach (var index in indexCollection)
         {
            var coordinate = plotAreaCoordinate(index);

            if (previousCoordinate != null)
            {
               return previousCoordinate + sampleWidth < coordinate;
            }

            previousCoordinate = coordinate;
         }

         return true;
      }

      /// <summary>
      /// True when x is below y or approximately equal per NumericalUtilities, so rounding noise at
      /// a margin does not drop a tick or label.
      /// </summary>
      private static bool ApproximatelyLessOrEqual(double x, double y)
      {
         if (x < y)
         {
            return true;
         }

         return NumericalUtilities.AreValuesApproximatelyEqual(x, y);
      }

      /// <summary>
      /// Mirror of ApproximatelyLessOrEqual for the lower bound.
      /// </summary>
      private static bool ApproximatelyGreaterOrEqual(double x, double y)
      {
         if (x > y)
         {
            return true;
         }

         return NumericalUtilities.AreValuesApproximatelyEqual(x, y);
      }

      /// <summary>
      /// Shared signature of the two local label placers in TryGetTicksAndLabels, so either can be
      /// chosen at run time.
      /// </summary>
      private delegate void AddLabel(
         double coordinate,
         string label,
         double? previousCoordinate,
         string previousLabel,
         bool isPriorityLabel,
         List<CalendarAxisLabelCoordinate> labels);
   }
}
