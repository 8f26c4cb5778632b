namespace ZallaRen.Common.Entities
{
    /// <summary>
    /// Extension methods for points in time
    /// </summary>
    public static class PointInTimeExtensions
    {
        /// <summary>
        /// EmptyIfNullOrInvalid provides for unit tests and end-users allowing creation of an ordinal
        /// series with relative indices greater than zero.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="calendar"></param>
        public static PointInTime EmptyIfNullOrInvalid(this PointInTime value, SeriesCalendar calendar)
        {
            // Returns the shared Empty for null, so callers always get an instance.
            if (value == null)
            {
                return PointInTime.Empty;
            }

            // Ordinal calendars accept only empty points or Observation-unit indices. Any other
            // form becomes Empty, meaning the whole calendar, instead of throwing in
            // GetCalendarIndex.
            if (calendar.Frequency == SeriesCalendarFrequency.Ordinal && !value.WorksWithOrdinal)
            {
                return PointInTime.Empty;
            }

            return value;
        }
    }
}
