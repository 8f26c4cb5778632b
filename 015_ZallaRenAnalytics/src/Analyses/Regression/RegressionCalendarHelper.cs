using ZallaRen.AnalyticsProperties.Analyses.Regression;
using ZallaRen.Collections;
using ZallaRen.Common.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZallaRen.Analytics.Analyses.Regression;

/// <summary>
/// A class for helping with regression calendar calculations.
/// </summary>
/// <remarks>
/// The regression calculator is based on having a shared calendar so that all channels share
/// a common index to the same index. In order to accomplish this you must first create
/// a new calendar.
/// In addition, regressions performed in this analysis are calculated per model, and xy channel
/// relationships such as S1Y1, S2Y2, S1Y2, S2Y1 will generate 4 different values which must
/// each be added independently to the <see cref="IRegressionCalculator"/> being regressed off.
/// </remarks>
public static class RegressionCalendarHelper
{
    /// <summary>
    /// Helper method to getting the calculation calendar
    /// </summary>
    /// <param name="inputData">array of <see cref="IRegressionCalendarChanger"/> used as data input</param>
    /// <param name="outputDependant">A value indicating whether the calendar should only contain values for the dependants.</param>
    /// <param name="minimumStartIndex">If not <c>null</c>, the calendar will always start with to this absolute index into the full calendar.</param>
    /// <param name="minimumEndIndex">If not <c>null</c>, the calendar will always end at least at this absolute index into the full calendar.</param>
    /// <returns>A <see cref="SeriesCalendar"/></returns>
    public static SeriesCalendar? GetRegressionCalendar(IEnumerable<IRegressionCalendarChanger> inputData, bool outputDependant, int? minimumStartIndex, int? minimumEndIndex)
    {
        // Builds one calendar shared by all valid models, widened to cover calculation ranges,
        // forecasts and the requested minimum bounds; null when no valid channel has a dependant
        // series.
        ArgumentNullExceptionEx.ThrowIfNull(inputData);
              
        int? suggestedNewStartIndex = null, suggestedNewEndIndex = null;
        SeriesCalendar? referenceCalendar = null;
        foreach (IRegressionCalendarChanger channel in inputData)
        {
            if (channel.IsValid && channel.HasDependantSeries)
            {
                RegressionModelDefinition model = channel.Model;

                SeriesCalendar calendar = channel.DependantCalendar;
                if (referenceCalendar == null)
                {
                    // The first valid dependant calendar is the reference; adjustments are offsets
                    // relative to it.
                    referenceCalendar = calendar;
                }
                //Grab appropriate dependant calculation indices
                int? calcRangeStartIndex = null;
                int? calcRangeEndIndex = null;
                if (!outputDependant)
                {
                    // Offsets are relative to the dependant calendar: a negative start extends
                    // earlier, a positive end extends later. For example calendar start 10, count
                    // 20, range start 5, count 30 gives start -5 and end +5.
                    int newStartCalc = channel.CalculationRangeStartIndex - calendar.StartIndex;
                    int newEndCalc = channel.CalculationRangeStartIndex + channel.CalculationRangeCount - (calendar.StartIndex + calendar.Count);

                    calcRangeStartIndex = newStartCalc;
                    calcRangeEndIndex = newEndCalc;
                }

                //ForecastStartIndex and ForecastCount are relative to the calendar start (0 is the first calendar slot.
                // Consider the case where we need the calendar to start earlier and end later, the forecast will then no longer start at 0.
                if (model.DoForecasts)
                {
                    // When outputting only the dependant no range offsets exist, so both
                    // extensions count as zero.
                    int extendStart = calcRangeStartIndex ?? default;
                    int extendEnd = calcRangeEndIndex ?? default;

                    //Calculate forecast indicies
                    Pair<int, int> forecastIndices = CalculateForecastRange(channel, calendar);
                    channel.ForecastStartIndex = forecastIndices.First;
                    channel.ForecastCount = forecastIndices.Second;

                    //If outputDependant is not set, we lie about the fact that we don't need to output forecasts.
                    //This is because the dependant calendar is bigger, whereas the independant channels may not be.

                    //If we are outputting everything in one calendar, ensure that the forecast calendar is long enough.
                    int calendarEndIndex = calendar.StartIndex + calendar.Count + extendEnd - extendStart;
                    // Both ends are put on the same shifted basis so that forecastChange is how
                    // far the forecast overruns the widened calendar.
                    int forecastEndIndex = channel.ForecastStartIndex - extendStart + channel.ForecastCount;
                    int forecastChange = forecastEndIndex - calendarEndIndex;
                    if (forecastChange > 0)
                    {
                        calcRangeEndIndex = extendEnd + forecastChange;
                    }
                    else if (minimumEndIndex.HasValue)
                    {
                        //If the forecast does finish before the calendar then extend the end per request.
                        if (minimumEndIndex.Value < forecastEndIndex)
                        {
                            // Raising the requested minimum end makes sure the calendar still
                            // reaches the end of the forecast when it does not overrun.
                            minimumEndIndex = forecastEndIndex;
                        }
                    }
                }
                //Keep track of what we need to change the calendar by.
                if (calcRangeEndIndex.HasValue)
                {
                    // Across models the latest end and earliest start win, so the calendar covers
                    // every model.
                    if (suggestedNewEndIndex == null)
                    {
                        suggestedNewEndIndex = calcRangeEndIndex;
                    }
                    else if (suggestedNewEndIndex < calcRangeEndIndex)
                    {
                        suggestedNewEndIndex = calcRangeEndIndex;
                    }
                }
                if (calcRangeStartIndex.HasValue)
                {
                    if (suggestedNewStartIndex == null)
                    {
                        suggestedNewStartIndex = calcRangeStartIndex;
                    }
                    else if (suggestedNewStartIndex > calcRangeStartIndex)
                    {
                        suggestedNewStartIndex = calcRangeStartIndex;
                    }
                }
            }
        }

        // Fails only when no reference calendar was found.
        if(!TryGetCalendarAdjustments(referenceCalendar, minimumStartIndex, minimumEndIndex, suggestedNewStartIndex, suggestedNewEndIndex, out Tuple<int, int>? adjustStartAndEnd))
        {
            return null;
        }

        //Finally, massage our apply transform parameters across all channels.
        if (adjustStartAndEnd.Item1 != 0 || adjustStartAndEnd.Item2 != 0)
        {
            //We're not actually changing the calendar here.
            //We're expanding the slots in our calendar at the start/end.
            referenceCalendar = new SeriesCalendar(referenceCalendar, adjustStartAndEnd.Item1, adjustStartAndEnd.Item2);
        }

        return referenceCalendar;

    }

    private static bool TryGetCalendarAdjustments(
        SeriesCalendar? referenceCalendar, 
        int? minimumStartIndex, 
        int? minimumEndIndex, 
        int? suggestedAdjustStart, 
        int? suggestedAdjustEnd,
        out Tuple<int, int>? adjustStartAndEnd)
    {
        if(referenceCalendar == null)
        {
            adjustStartAndEnd = null;
            return false;
        }

        int _adjustStart = suggestedAdjustStart ?? 0;
        int _adjustEnd = suggestedAdjustEnd ?? 0;

        // Enforce the restriction that the calendar should start at least as soon as the minimum start index.
        if (minimumStartIndex.HasValue)
        {
            // The requested start is an absolute index, turned into an offset from the reference
            // start; the earlier of the suggested and forced starts is kept.
            int forcedNewStart = minimumStartIndex.Value - referenceCalendar.StartIndex;
            if (suggestedAdjustStart != null)
            {
                _adjustStart = Math.Min(suggestedAdjustStart.Value, forcedNewStart);
            }
            else
            {
                _adjustStart = forcedNewStart;
            }
        }

        // Enforce the restriction that the calendar should end at least as late as the minimum end index.
        if (minimumEndIndex.HasValue)
        {
            // The requested end becomes an offset past the reference end; the later of the two is
            // kept.
            int forcedNewEnd = minimumEndIndex.Value - referenceCalendar.StartIndex - referenceCalendar.Count;
            if (suggestedAdjustEnd != null)
            {
                _adjustEnd = Math.Max(suggestedAdjustEnd.Value, forcedNewEnd);
            }
            else
            {
                _adjustEnd = forcedNewEnd;
            }
        }

        adjustStartAndEnd = Tuple.Create(_adjustStart, _adjustEnd);
        return true;  
    }

    /// <summary>
    /// Returns the forecast start and count; by default the forecast begins right after the
    /// dependant data and has length zero.
    /// </summary>
    private static Pair<int, int> CalculateForecastRange(IRegressionCalendarChanger inputData, SeriesCalendar calendar)
    {

        Pair<int, int> dependantIndices = inputData.DependentStartAndCount;
        int forecastStartIndex = dependantIndices.First + dependantIndices.Second;
        int forecastCount = 0;

        RegressionModelDefinition model = inputData.Model;

        //Do not forecast at all
        if (!model.DoForecasts)
        {
            return new Pair<int, int>(forecastStartIndex, 0);
        } 
        
        //Want forecast to start immediately after data
        if (!model.CalculationRangeEnd.IsEmpty)
        {
            //Want forecast to start immediately after our calculation range
            forecastStartIndex = model.CalculationRangeEnd.GetCalendarIndex(calendar, true) + 1;
        }        

        var independantIndices = inputData.IndependentsStartAndCount;
        var nonDependantIndexIndices = inputData.NonDependantIndependentsStartAndCount;
        if (independantIndices.Any())
        {
            int lastInput;

            // Dynamic forecasts run to the end of the latest independent, or to the earliest end
            // of independents that are not dependants; static forecasts stop at the earliest
            // independent end.
            if(model.DoDynamicForecasts)
            {
                //Dynamic forecast based on date of latest input endpoint
                if (!nonDependantIndexIndices.Any())
                {
                    //We have no potential forecast intervals, so we will go to the last input value
                    lastInput = independantIndices.Max(x => x.First + x.Second);
                }
                else
                {
                    //We try to forecast until the earliest non-dependant channel
                    lastInput = nonDependantIndexIndices.Min(x => x.First + x.Second);
                }
            }
            else
            {
                //Static forecast based on last input endpoint
                lastInput = independantIndices.Min(x => x.First + x.Second);
            }

            bool useLastInput = model.DoDynamicForecasts && !nonDependantIndexIndices.Any();
            if (!model.ForecastEndTime.IsEmpty)
            {
                var end = model.ForecastEndTime.GetCalendarIndex(calendar, true);
                // A forecast end time overrides the latest independent end, but otherwise only
                // shortens the forecast.
                lastInput = useLastInput ? end : Math.Min(end, lastInput);
            }
            // The count can be zero or negative when inputs end before the forecast start; with no
            // independents it stays zero.
            forecastCount = lastInput - forecastStartIndex;
        }
        return new Pair<int, int>(forecastStartIndex, forecastCount);
    }
}
