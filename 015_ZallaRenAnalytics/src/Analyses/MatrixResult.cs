/*
 * Holds a labelled matrix with a heading and checks at construction that its shape agrees with its
 * label counts.
 */
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Numerical;
using System.Collections.Generic;
using System;

namespace ZallaRen.Analytics.Analyses
{
    public sealed class MatrixResult
    {
        public MatrixResult(Matrix matrix, bool isCross, IReadOnlyList<string> rowLabels, 
            IReadOnlyList<string> columnLabels, string heading)
        {
            ArgumentNullExceptionEx.ThrowIfNull(matrix, nameof(matrix));
            ArgumentNullExceptionEx.ThrowIfNull(rowLabels, nameof(rowLabels));
            ArgumentNullExceptionEx.ThrowIfNull(columnLabels, nameof(columnLabels));

            // A cross matrix must be square. For example, a 3×4 matrix with isCross throws here
            // before the label counts are checked.
            if (isCross && matrix.ColumnCount != matrix.RowCount)
            {
                throw new ArgumentException("The matrix must be square");
            }

            // Example: a matrix with 2 rows and 3 columns needs exactly 3 column labels and 2 row
            // labels. Columns are checked first.
            if (matrix.ColumnCount != columnLabels.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(columnLabels),
                    "The number of column labels must match the number of columns in the matrix");
            }

            if (matrix.RowCount != rowLabels.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(rowLabels),
                    "The number of row labels must match the number of rows in the matrix");
            }
            this.Matrix = matrix;
            this.IsCross = isCross;
            this.RowLabels = rowLabels;
            this.ColumnLabels = columnLabels;
            // Heading is not validated and may be null.
            this.Heading = heading;
        }
        

        public Matrix Matrix { get; }

        public bool IsCross { get; }

        public IReadOnlyList<string> RowLabels { get; }
        
        public IReadOnlyList<string> ColumnLabels { get; }

        public string Heading { get; }
    }
}
