/*
 * Turns an Excel point-in-time argument into an observation index of a series, then reads either
 * the calendar date or the observation value at that index. Both public methods share one parser.
 * It tries first/last keywords with an optional offset, then a number read as an OLE Automation
 * date, then a date string, and throws when none of these fits.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using ZallaRen.Common.Entities;

namespace Belnetor.Excel.Rtd
{
  internal static class PointInTime
  {
    public static DateTime GetDate(Series series, object pointInTime)
    {
      int observation = ParseObservation(series, pointInTime);

      return series.Calendar.GetTimeFromIndex(observation);
    }

    public static double GetValue(Series series, object pointInTime)
    {
      int observation = ParseObservation(series, pointInTime);

      return series.Observations[observation].Value;
    }

    private static int ParseObservation(Series series, object parameter)
    {
      // The argument must be a string; any other non-null type makes this cast throw.
      string pit = (string)parameter;

      Match match = Regex.Match(pit, @"^(?<name>last|first)\((?<value>.[0-9]*)\)|(?<name>last|first)$");
      if (match.Success)
      {
        string name = match.Groups["name"].Value;

        int observation = series.Observations.StartIndex;
        Direction direction = EnumPoly.Parse<Direction>(name, true);
        switch (direction)
        {
          case Direction.First:
            observation = series.Observations.StartIndex;
            break;
          case Direction.Last:
            // Last is the start index plus Count - 1, so with StartIndex 5 and 10 observations it
            // is 14.
            observation = series.Observations.StartIndex + (series.Observations.Count - 1);
            break;
          default:
            break;
        }

        // The offset is added only when the value group parses as an integer, so last(-2) on that
        // series gives 12 and first(3) gives 8.
        if (int.TryParse(match.Groups["value"].Value, out var observationOffset))
        {
          observation += observationOffset;
        }

        return observation;
      }

      {
        const NumberStyles numberStyles = NumberStyles.AllowLeadingWhite |
                                          NumberStyles.AllowTrailingWhite |
                                          NumberStyles.AllowLeadingSign |
                                          NumberStyles.AllowDecimalPoint |
                                          NumberStyles.AllowThousands |
                                          NumberStyles.AllowExponent;
        // A number is taken as an Excel serial date, parsed with the current culture, and its day
        // is then mapped to an index through the series calendar.
        if (double.TryParse(pit, numberStyles, CultureInfo.CurrentCulture, out double resultDouble))
        {
          var dateTime = DateTime.FromOADate(resultDouble);

          return series.Calendar.GetIndexFromTime(dateTime);
        }
      }

      // Reached only when neither a keyword nor a number fits; a date string in the current
      // culture is mapped the same way.
      if (DateTime.TryParse(pit, CultureInfo.CurrentCulture, DateTimeStyles.None, out var result))
      {
        return series.Calendar.GetIndexFromTime(result);
      }

      throw new ArgumentException("Could not resolve a point in time", nameof(parameter));
    }

    private enum Direction
    {
      First = 0,
      Last = 1,
    }
  }
}
