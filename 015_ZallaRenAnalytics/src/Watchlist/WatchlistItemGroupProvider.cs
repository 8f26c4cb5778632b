/*
 * Sorts watchlist item times into named buckets such as Yesterday, This week or Later, relative to
 * a given day. The provider builds, once at construction, an ascending array of WatchlistItemGroup
 * values in which each Time is the exclusive upper bound of its bucket. GetGroup picks the first
 * bucket whose bound lies after the item time. WatchlistItemGroup orders by Time alone but counts
 * as equal only when both Name and Time match.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ZallaRen.Common.Extensions;

namespace ZallaRen.Analytics.Watchlist
{
    public sealed class WatchlistItemGroup : IComparable<WatchlistItemGroup>
    {
        public String Name { get; }
        public DateTimeOffset Time { get; }

        public WatchlistItemGroup(String name, DateTimeOffset time)
        {
            Name = name;
            Time = time;
        }

        public override String ToString() => Name;

        /// <summary>
        /// Ordering uses Time only, so two groups with different names and the same Time compare as
        /// 0 even though Equals is false.
        /// </summary>
        public Int32 CompareTo(WatchlistItemGroup other) => Time.CompareTo(other.Time);

        public static Boolean operator ==(WatchlistItemGroup left, WatchlistItemGroup right) =>
            left is null ? right is null : left.Equals(right);

        public static Boolean operator !=(WatchlistItemGroup left, WatchlistItemGroup right) => !(left == right);

        public static Boolean operator <(WatchlistItemGroup left, WatchlistItemGroup right) => left.CompareTo(right) < 0;

        public static Boolean operator <=(WatchlistItemGroup left, WatchlistItemGroup right) => left.CompareTo(right) <= 0;

        public static Boolean operator >(WatchlistItemGroup left, WatchlistItemGroup right) => left.CompareTo(right) > 0;

        public static Boolean operator >=(WatchlistItemGroup left, WatchlistItemGroup right) => left.CompareTo(right) >= 0;

        public override Boolean Equals(Object obj) => obj is WatchlistItemGroup other && Name == other.Name && Time.Equals(other.Time);

        public override Int32 GetHashCode()
        {
            unchecked
            {
                var hashCode = 413178;
                // The hash mixes the same two fields that Equals compares, so equal groups share a
                // hash code.
                hashCode = hashCode * -1521134295 + EqualityComparer<String>.Default.GetHashCode(Name);
                hashCode = hashCode * -1521134295 + EqualityComparer<DateTimeOffset>.Default.GetHashCode(Time);
                return hashCode;
            }
        }
    }

    /// <summary>
    /// Provides watchitem time groups based on a DateTimeOffset.
    /// interval should be constructed with a date set as an offest.
    /// </summary>
    public sealed class WatchlistItemGroupProvider
    {
        /// <summary>
        /// Groups are stored in ascending Time order, which GetGroup relies on. A null time maps to
        /// the last group, Unknown time. A time equal to DateTimeOffset.MaxValue matches no bound,
        /// so First throws InvalidOperationException.
        /// </summary>
        private readonly WatchlistItemGroup[] m_dateToGroupMap;

        public WatchlistItemGroupProvider(DateTimeOffset today)
        {
            m_dateToGroupMap = BuildMap(today);
        }

        /// <summary>
        /// Gets group based on a watchlist item date.
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public WatchlistItemGroup GetGroup(DateTimeOffset? time) =>
            time == null ? m_dateToGroupMap.Last() : m_dateToGroupMap.First(t => time.Value < t.Time);

        private static WatchlistItemGroup[] BuildMap(DateTimeOffset now)
        {
            // Bounds are measured from midnight of today in today's offset, not from the current
            // time.
            var date = new DateTimeOffset(now.Date, now.Offset);

            var dayNumber = date.Date.GetDayNumber();

            // Week bounds count back dayNumber days from today. Example: with dayNumber 3, this
            // week began 3 days ago, next week starts in 4 days and the week after in 11.
            var firstDayOfWeek = date.AddDays(-dayNumber);
            var lastWorkDayDateTimeOffset = date.AddDays(-1);
            var nextWorkDayDateTimeOffset = date.AddDays(1);
            var dayAfterNextWorkDayDateTimeOffset = date.AddDays(2);

            var firstDayOfNextWeek = date.AddDays(7 - dayNumber);
            var firstDayOfWeekAfter = date.AddDays(14 - dayNumber);

            // Early means dayNumber is at most 1 and late means at least 5, the numeric values of
            // DayOfWeek.Monday and DayOfWeek.Friday.
            var isTodayEarlyInTheWeek = dayNumber <= (Int32)DayOfWeek.Monday;
            var isTodayLateInTheWeek = dayNumber >= (Int32)DayOfWeek.Friday;

            // Older covers times before the start of the previous week. Last week ends at
            // yesterday when today is early, and otherwise at the start of this week.
            var groups = new List<WatchlistItemGroup>
            {
                new WatchlistItemGroup("Older", firstDayOfWeek.AddDays(-7)),
                new WatchlistItemGroup("Last week", isTodayEarlyInTheWeek ? lastWorkDayDateTimeOffset : firstDayOfWeek)
            };

            // When today is not early, this This week bucket covers the days of the current week
            // before yesterday.
            if (!isTodayEarlyInTheWeek) groups.Add(new WatchlistItemGroup("This week", lastWorkDayDateTimeOffset));

            // Yesterday, Today and Tomorrow each span one day, bounded by today, tomorrow and the
            // day after tomorrow.
            groups.Add(new WatchlistItemGroup("Yesterday", date));
            groups.Add(new WatchlistItemGroup("Today", nextWorkDayDateTimeOffset));
            groups.Add(new WatchlistItemGroup("Tomorrow", dayAfterNextWorkDayDateTimeOffset));

            // Unless today is late, a second This week bucket runs from the day after tomorrow to
            // the week's end. On middle days both This week groups exist with different Times, so
            // they are not Equal.
            if (!isTodayLateInTheWeek) groups.Add(new WatchlistItemGroup("This week", firstDayOfNextWeek));

            groups.Add(new WatchlistItemGroup("Next week", firstDayOfWeekAfter));
            // Later holds everything before the last day preceding MaxValue, and the remaining day
            // falls into Unknown time.
            groups.Add(new WatchlistItemGroup("Later", DateTimeOffset.MaxValue.AddDays(-1)));
            groups.Add(new WatchlistItemGroup("Unknown time", DateTimeOffset.MaxValue));

            return groups.ToArray();
        }
    }
}
