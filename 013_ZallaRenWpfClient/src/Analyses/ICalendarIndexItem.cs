using ZallaRen.Analytics.Analyses.CommonProperties;
using ZallaRen.Analytics.Document;
using ZallaRen.WpfClient.Documents;
using ZallaRen.DataSeries;
using ZallaRen.Common.Entities;

namespace ZallaRen.WpfClient.Analyses
{
    /// <summary>
    /// Base interface for any class that has CalendarIndex (and possibly a related
    /// PointInTime).
    /// </summary>
    public interface ICalendarIndexItem
    {
        /// <summary>
        /// Calendar index of the item. Keep it consistent with PointInTime.
        /// </summary>
        int Index { get; set; }

        /// <summary>
        /// Identifies the observation value. It may be null when none is mapped.
        /// </summary>
        string ValueId { get; set; }

        // Be aware that the point in time might change underlying date specification
        PointInTime PointInTime { get; set; }
    }
}
