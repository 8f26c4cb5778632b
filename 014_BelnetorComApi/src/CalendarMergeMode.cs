using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Belnetor.ComApi
{
    /// <summary>
    /// Calendar merge modes.
    /// </summary>
    [Guid("4F0F1701-0BE4-4256-9295-CA1B528E40ED"), ComVisible(true), Description("Calendar merge modes.")]
    public enum CalendarMergeMode
    {
        /// <summary>
        /// Creates a new calendar that is large enough for all series.
        /// </summary>
        FullCalendar = 0,

        /// <summary>
        /// Inner join. Merges series using an existing calendar limited to start/end dates of series in all time series.
        /// </summary>
        AvailableInAll = 1,

        /// <summary>
        /// Outer join. Merges series using an existing calendar large enough to hold the data in all time series.
        /// </summary>
        AvailableInAny = 2
    }
}
