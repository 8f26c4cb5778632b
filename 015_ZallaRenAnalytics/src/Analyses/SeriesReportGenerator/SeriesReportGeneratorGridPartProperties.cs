using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;
using System.Collections.Generic;
using System.Linq;

namespace ZallaRen.Analytics.Analyses.SeriesReportGenerator
{
    /// <summary>
    /// TTje configurations for a grid
    /// </summary>
    public class SeriesReportGeneratorGridPartProperties : PropertyChangedBase
    {
        /// <summary>
        /// The field starts at 0 although the saved default is 1, so GridRows is empty until Rows
        /// is set or loaded.
        /// </summary>
        private int m_rows;
        private int m_columns;

        /// <summary>
        /// The number of rows in a grid
        /// </summary>
        [ManuscriptProperty("The number of grid rows", Default = 1)]
        public int Rows
        {
            get { return m_rows; }
            set { UpdateProperty(ref m_rows, value, nameof(Rows)); }
        }

        /// <summary>
        /// The number of columns in a grid
        /// </summary>
        [ManuscriptProperty("The number of grid columns", Default = 1)]
        public int Columns
        {
            get { return m_columns; }
            set { UpdateProperty(ref m_columns, value, nameof(Columns)); }
        }

        /// <summary>
        /// The rows
        /// </summary>
        public List<List<ReportCellInformation>> GridRows
        {
            get
            {
                // A new list is built on every read, so changes to it do not affect Cells.
                List<List<ReportCellInformation>> gridRows = new List<List<ReportCellInformation>>();
                // Cells whose Row falls outside 0 to Rows-1 are left out. A row with no cells
                // yields an empty list.
                for (int row = 0; row < Rows; row++)
                {
                    // Each row is sorted by column. Columns does not filter, so gaps or duplicate
                    // columns appear as stored.
                    gridRows.Add(Cells.Items
                        .Where(c => c.Row == row)
                        .OrderBy(c => c.Column)
                        .ToList());
                }

                return gridRows;
            }
        }

        /// <summary>
        /// the cells in the grid
        /// </summary>
        [ManuscriptNestedProperty]
        public NestedItems<ReportCellInformation> Cells { get; } = new NestedItems<ReportCellInformation>();
    }
}
