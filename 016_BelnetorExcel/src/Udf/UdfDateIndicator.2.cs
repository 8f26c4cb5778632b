/*
 * Turns an Excel date argument into a PointInTime that can later be mapped to a calendar index. A
 * double is read as an OLE Automation date and a string is parsed with the given culture; other
 * values mark the indicator missing. GetIndex may only be called when IsMissing is false.
 */
using System;
using System.Globalization;
using ZallaRen.Common.Entities;
using Microsoft.Office.Interop.Excel;

namespace Belnetor.Excel.Udf
{
  public sealed class UdfDateIndicator
  {
    private readonly CultureInfo m_culture;
    private PointInTime m_pointInTime = PointInTime.Empty;

    public UdfDateIndicator(object inputValue, CultureInfo culture)
    {
      m_culture = culture;

      IsMissing = inputValue == null || inputValue.Equals(Type.Missing);
      // A Range fails the first attempt, so its Value2 is tried; a multi-cell range gives an array
      // there and ends up missing.
      if (!IsMissing && !TryAssignDate(inputValue))
      {
        if (inputValue is Range range)
        {
          IsMissing = !TryAssignDate(range.Value2);
        }
        else
        {
          IsMissing = true;
        }
      }
    }

    public bool IsMissing { get; private set; }

    private bool TryAssignDate(object value)
    {
      switch (value)
      {
        case double d:
          m_pointInTime = new PointInTime(DateTime.FromOADate(d));
          return true;
        case string s:
          m_pointInTime = new PointInTime(s, m_culture);
          return true;
        default:
          return false;
      }
    }

    public int GetIndex(SeriesCalendar calendar, bool endOfInterval)
    {
      if (IsMissing)
      {
        throw new InvalidOperationException("Cannot a valid get index when date indicator is missing, check your code");
      }

      return m_pointInTime.GetCalendarIndex(calendar, endOfInterval);
    }
  }
}
