/*
 * Accumulates rectangular cell ranges as pairs of (row, column) corners, the shape
 * ExcelOutputFormatter.CreateRanges takes. StartRange opens a range and EndRange closes it.
 * Calling StartRange again before EndRange replaces the pending start, and EndRange with nothing
 * pending does nothing.
 */
using System.Collections.Generic;
using ZallaRen.Collections;

namespace Belnetor.Excel.Core.EmbeddedDataStore.OutputFormatters
{
    public sealed class ExcelRangeCollector
    {
        private readonly List<Pair<Pair<int, int>, Pair<int, int>>> m_ranges = new List<Pair<Pair<int, int>, Pair<int, int>>>();
        private int? m_fromColumn;
        private int? m_fromRow;

        public void StartRange(int fromRow, int fromColumn)
        {
            m_fromColumn = fromColumn;
            m_fromRow = fromRow;
        }

        public void EndRange(int toRow, int toColumn)
        {
            if(IsEnded)
            {
                return;
            }

            // Clearing the start marks the collector as ended until the next StartRange.
            m_ranges.Add(Pair.Create(Pair.Create(m_fromRow.Value, m_fromColumn.Value), Pair.Create(toRow, toColumn)));
            m_fromRow = m_fromColumn = null;
        }

        /// <summary>
        /// Returns the live list, so later EndRange calls also show up in a sequence already
        /// obtained.
        /// </summary>
        public IEnumerable<Pair<Pair<int, int>, Pair<int, int>>> Ranges
        {
            get
            {
                return m_ranges;
            }
        }

        public bool IsEnded
        {
            get
            {
                return !m_fromColumn.HasValue || !m_fromRow.HasValue;
            }
        }
    }
}
