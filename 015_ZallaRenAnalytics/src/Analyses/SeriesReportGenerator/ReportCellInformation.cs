using ZallaRen.Analytics.Analyses.Report;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;
using System;

namespace ZallaRen.Analytics.Analyses.SeriesReportGenerator
{
    /// <summary>
    /// Information for a report cell
    /// </summary>
    public sealed class ReportCellInformation : PropertyChangedBase
    {
        private ReportCellClass m_class;
        private ReportCellStyle m_cellStyle;
        private string? m_parameter;
        private string m_seriesChannel;
        private int m_row;
        private int m_column;

        /// <summary>
        /// The channel id for the report cell information
        /// </summary>
        [ManuscriptChannelIdProperty]
        public string? Id { get; set; }
        
        /// <summary>
        /// The row index
        /// </summary>
        [ManuscriptProperty("Row")]
        public int Row
        {
            get { return m_row; }
            set { UpdateProperty(ref m_row, value, nameof(Row)); }
        }

        /// <summary>
        /// The column index
        /// </summary>
        [ManuscriptProperty("Column")]
        public int Column
        {
            get { return m_column; }
            set { UpdateProperty(ref m_column, value, nameof(Column)); }
        }

        /// <summary>
        /// The class of the report cell
        /// </summary>
        [ManuscriptProperty("Class")]
        public ReportCellClass Class
        {
            get { return m_class; }
            set { UpdateProperty(ref m_class, value, nameof(Class)); }
        }

        /// <summary>
        /// The styles of the report cell
        /// </summary>
        [ManuscriptProperty("Style")]
        public ReportCellStyle CellStyle
        {
            get { return m_cellStyle; }
            set { UpdateProperty(ref m_cellStyle, value, nameof(CellStyle)); }
        }

        /// <summary>
        /// The parameter of the report cell content
        /// </summary>
        [ManuscriptProperty("Parameter")]
        public string? Parameter
        {
            get { return m_parameter; }
            set { UpdateProperty(ref m_parameter, value, nameof(Parameter)); }
        }

        /// <summary>
        /// The series channel of the cell
        /// </summary>
        [ManuscriptProperty("Series channel")]
        public string SeriesChannel
        {
            get { return m_seriesChannel; }
            set { UpdateProperty(ref m_seriesChannel, value, nameof(SeriesChannel)); }
        }

        /// <summary>
        /// Makes a copy of this instance
        /// </summary>
        /// <param name="newSeriesChannel">The new series channel id</param>
        public ReportCellInformation Copy(string newSeriesChannel)
        {
            // The copy keeps position, style, class and parameter, and takes the new series
            // channel.
            ReportCellInformation report = new ReportCellInformation();
            // The id comes from the position, padded to three digits each. For example, row 2 and
            // column 15 give "002015". The copy's id therefore never depends on this instance's
            // Id.
            report.Id = FormattableString.Invariant($"{Row:D3}{Column:D3}");
            report.CellStyle = CellStyle;
            report.Parameter = Parameter;
            report.Class = Class;
            // The series channel is the only field that differs from the source.
            report.SeriesChannel = newSeriesChannel;
            report.Row = Row;
            report.Column = Column;

            return report;
        }
    }
}
