using System;
 
namespace ZallaRen.Common.Collections
{
 
    /// <summary>
    /// Provides a 2D container for values.
    /// </summary>
    /// <typeparam name="T">The type of the value.</typeparam>
    public sealed class Trellis<T>
    {
        /// <summary>
        /// Cells are stored row by row: (row, column) sits at row * ColumnCount + column. With 3
        /// columns, (1, 2) is element 5.
        /// </summary>
        private readonly T[] m_data;
 
        /// <summary>
        /// Gets the height of the trellis, measured in number of values vertically.
        /// </summary>
        public int RowCount { get; }
 
        /// <summary>
        /// Gets the width of the trellis, measured in number of values horizontally.
        /// </summary>
        public int ColumnCount { get; }
 
        /// <summary>
        /// Initializates an empty <see cref="Trellis{T}"/> instance.
        /// </summary>
        public Trellis(int rows, int columns)
        {
            // Zero rows or columns are allowed and give an empty trellis. Only negative values
            // throw.
            if (rows < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(rows), rows, "The number of rows must be a positive number");
            }
            if (columns < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(columns), columns, "The number of columns must be a positive number");
            }
 
            this.RowCount = rows;
            this.ColumnCount = columns;
            this.m_data = new T[rows * columns];
        }
 
        /// <summary>
        /// Gets the value at the specified coordinate in the trellis.
        /// </summary>
        public T GetValue(int row, int column)
        {
            // Both coordinates are checked separately. The flat index alone would accept (0,
            // ColumnCount) as the first cell of the next row.
            if (row < 0 || row >= this.RowCount)
            {
                throw new ArgumentOutOfRangeException(nameof(row), row, "Row out of range");
            }
            if (column < 0 || column >= this.ColumnCount)
            {
                throw new ArgumentOutOfRangeException(nameof(column), column, "Column out of range");
            }
 
            return this.m_data[row * this.ColumnCount + column];
        }
 
        /// <summary>
        /// Sets the value at the specified coordinate in the trellis.
        /// </summary>
        public void SetValue(int row, int column, T value)
        {
            if (row < 0 || row >= this.RowCount)
            {
                throw new ArgumentOutOfRangeException(nameof(row), row, "Row out of range");
            }
            if (column < 0 || column >= this.ColumnCount)
            {
                throw new ArgumentOutOfRangeException(nameof(column), column, "Column out of range");
            }
 
            this.m_data[row * this.ColumnCount + column] = value;
        }
 
        /// <summary>
        /// Gets whether the trellis is empty.
        /// </summary>
        public bool IsEmpty => RowCount == 0 || ColumnCount == 0;
 
        /// <summary>
        /// Creates a new trellis by concatenating two trellises on the specified side.
        /// </summary>
        public Trellis<T> Concatenate(Trellis<T> trellis, TrellisSide side)
        {
            // An empty operand returns the other instance itself rather than a copy, so the result
            // can be one of the inputs.
            if (IsEmpty)
            {
                return trellis;
            }
            if (trellis.IsEmpty)
            {
                return this;
            }
 
            int totalRows;
            int totalCols;
            int rowOffset;
            int colOffset;
            switch (side)
            {
                case TrellisSide.Right:
                    // Heights may differ, and the result takes the taller one. Example: a 2x3
                    // joined on the right of a 4x1 gives 4x4, and rows 2 and 3 of the first three
                    // columns keep default(T).
                    totalRows = Math.Max(this.RowCount, trellis.RowCount);
                    totalCols = this.ColumnCount + trellis.ColumnCount;
                    rowOffset = 0;
                    colOffset = this.ColumnCount;
                    break;
                case TrellisSide.Bottom:
                    // Widths may differ, and the result takes the wider one. Uncovered cells keep
                    // default(T).
                    totalRows = this.RowCount + trellis.RowCount;
                    totalCols = Math.Max(this.ColumnCount, trellis.ColumnCount);
                    rowOffset = this.RowCount;
                    colOffset = 0;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(side), side, "Unknown side");
            }
 
            Trellis<T> result = new(totalRows, totalCols);
            // This trellis goes at the origin; the other one is shifted by rowOffset and
            // colOffset.
            for (int row = 0; row < this.RowCount; row++)
            {
                for (int col = 0; col < this.ColumnCount; col++)
                {
                    result.SetValue(row, col, this.GetValue(row, col));
                }
            }
            for (int row = 0; row < trellis.RowCount; row++)
            {
                for (int col = 0; col < trellis.ColumnCount; col++)
                {
                    result.SetValue(row + rowOffset, col + colOffset, trellis.GetValue(row, col));
                }
            }
            return result;
        }
    }
}
