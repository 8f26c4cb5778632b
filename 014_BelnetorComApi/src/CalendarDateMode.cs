using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Belnetor.ComApi
{
    /// <summary>
    /// Calendar start/end date modes.
    /// </summary>
    [Guid("76A0CDD4-963D-4D10-9E99-DC6CEA812CEC"), ComVisible(true), Description("Calendar start/end date modes.")]
    public enum CalendarDateMode
    {
        /// <summary>
        /// Start/end date set by data in any series.
        /// </summary>
        DataInAnySeries = 0,

        /// <summary>
        /// Start/end date set by data in all series.
        /// </summary>
        DataInAllSeries = 1,

        /// <summary>
        /// Start/end date set by the request's start/end date; an empty date leaves that side open.
        /// </summary>
        UserDefined = 2
    }

}
