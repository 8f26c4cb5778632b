/*
 * Wraps an optional date argument of a worksheet function. The constructor sorts the input into
 * one of three cases. Null or Type.Missing counts as missing. A double is read as an Excel serial
 * date, and a string is parsed with the given culture. A Range is tried again through its Value2,
 * and anything else counts as missing. GetIndex then maps the stored point in time to an index of
 * a series calendar, and it refuses to run for a missing date.
 */
using ZallaRen.Common.Entities;
using System;
using System.Globalization;

namespace Belnetor.Excel.Udf
{
    public sealed class UdfDateIndicator
    {
        private readonly CultureInfo m_culture;
        private PointInTime m_pointInTime = PointInTime.Empty;

        public UdfDateIndicator(object inputValue, CultureInfo culture)
        {
            m_culture = culture;

            // Type.Missing is what COM passes for an omitted optional argument, so both it and
            // null mean "no date given".
            this.IsMissing = inputValue == null || inputValue.Equals(Type.Missing);
            if (!this.IsMissing)
            {
                // if possible, try to get the value out of the cell
                if (!this.TryAssignDate(inputValue))
                {
                    if (inputValue is Microsoft.Office.Interop.Excel.Range r)
                    {
                        // An empty cell gives a null Value2, so a reference to a blank cell is
                        // treated the same as an omitted argument.
                        if (!this.TryAssignDate(r.Value2))
                        {
                            this.IsMissing = true;
                        }
                    }
                    else
                    {
                        // Values of any other type, such as a boolean, are silently treated as
                        // missing rather than rejected.
                        this.IsMissing = true;
                    }
                }
            }
        }

        public bool IsMissing { get; private set; }

        private bool TryAssignDate(object value)
        {
            if (value is double date)
            {
                // FromOADate reads Excel's serial numbering, so 1.0 becomes 31 December 1899.
                m_pointInTime = new PointInTime(DateTime.FromOADate(date));
                return true;
            }

            if (value is string sDate)
            {
                m_pointInTime = new PointInTime(sDate, m_culture);
                return true;
            }
            return false;
        }

        public int GetIndex(SeriesCalendar calendar, bool endOfInterval)
        {
            if (this.IsMissing)
            {
                // Callers must check IsMissing first. GetValue and its sibling methods call this
                // for the start date whenever the end date is present.
                throw new InvalidOperationException("Cannot a valid get index when date indicator is missing, check your code");
            }
            return m_pointInTime.GetCalendarIndex(calendar, endOfInterval);
        }
    }
}
