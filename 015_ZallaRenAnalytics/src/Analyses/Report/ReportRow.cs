/*
 * Wraps a list of report cells as a read-only row indexed by column. Only code in the same
 * assembly can replace a cell.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ZallaRen.Analytics.Analyses.Report
{
    public sealed class ReportRow : IReadOnlyCollection<IReportCell>
    {
        /// <summary>
        /// Holds the list passed to the constructor itself, so later changes by the caller show
        /// through the row.
        /// </summary>
        readonly IList<IReportCell> m_cells;

        public ReportRow(IList<IReportCell> cells)
        {
            m_cells = cells;
        }

        public IReportCell this[int column] {
            get => m_cells[column];
            internal set => m_cells[column] = value;
        }

        /// <summary>
        /// Null cells, which some rows keep as blank slots, are skipped instead of being
        /// dereferenced.
        /// </summary>
        public bool IsThereAnyCellBasedOnEntityData => m_cells.Any(x => x != null && x.IsBasedOnEntityData);
        public IEnumerator<IReportCell> GetEnumerator() => m_cells.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => m_cells.GetEnumerator();
        public int Count => m_cells.Count;
    }
}
