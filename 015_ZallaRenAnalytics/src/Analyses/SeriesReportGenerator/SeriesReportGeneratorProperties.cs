/*
 * Holds the options of the series report generator: the report date and whether rows without
 * entity values are hidden.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.DataSeries;
using ZallaRen.Utilities;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.SeriesReportGenerator
{
    public class SeriesReportGeneratorProperties : PropertyChangedBase
    {
        /// <summary>
        /// Starts as PointInTime.Empty and is not validated in the setter, so an unset date stays
        /// Empty until it is assigned.
        /// </summary>
        private PointInTime m_reportDate = PointInTime.Empty;
        /// <summary>
        /// Rows are shown until this is set to true.
        /// </summary>
        private bool m_hideRowsWithoutEntityValues = false;

        [ManuscriptProperty("The date of the report", Default = "")]
        public PointInTime ReportDate
        {
            get
            {
                return m_reportDate;
            }
            set
            {
                UpdateProperty(ref m_reportDate, value);
            }
        }

        [ManuscriptProperty("Hide rows without any entity values", Default = false)]
        public bool HideRowsWithoutEntityValues
        {
            get
            {
                return m_hideRowsWithoutEntityValues;
            }
            set
            {
                UpdateProperty(ref m_hideRowsWithoutEntityValues, value);
            }
        }
    }
}
