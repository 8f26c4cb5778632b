/*
 * Builds the report cells for per-equation regression diagnostics and coefficient tables.
 * DiagnosticsToReportRow fills rows under the headers from GetIndividualEquationsCategories, with
 * the value cells in the same order as those headers. CoefficientsToReportRow fills rows under the
 * labels from GetVariableCategories; both walk MetaDataCoefficients, so value and label positions
 * match. Rows are padded with empty cells up to a requested column count so rows in one table
 * share a width, and every numeric value uses the format "0.00000".
 */
using ZallaRen.Analytics.Analyses.Report;
using ZallaRen.AnalyticsProperties.Analyses.Report;
using ZallaRen.Numerical;

namespace ZallaRen.Analytics.Analyses.VectorAutoregression
{
    /// <summary>
    /// Report builder extensions
    /// </summary>
    public static class ReportBuilderExtensions
    {
        /// <summary>
        /// Ten entries: the "Equation" label column followed by the nine statistics, in the order
        /// DiagnosticsToReportRow emits them.
        /// </summary>
        private static readonly string[] EquationHeaders = {"Equation", "Aic", "Schwarz", "R2", "Adjusted R2", "SSR", "F-stat", "log-likelihood", "Dep mean", "Dep SD"};

        /// <summary>
        /// The same nine statistics without the "Equation" column; the trailing null gives this
        /// array ten entries, the same count as EquationHeaders.
        /// </summary>
        private static readonly string[] Headers = {"Aic", "Schwarz", "R2", "Adjusted R2", "SSR", "F-stat", "log-likelihood", "Dep mean", "Dep SD", null};

        /// <summary>
        /// Diagnostics the value to report row.
        /// </summary>
        /// <param name="diagnostic">The diagnostic.</param>
        /// <param name="columns">The columns.</param>
        /// <param name="index">The index.</param>
        /// <param name="equationName">Name of the equation.</param>
        /// <returns></returns>
        public static ReportRow DiagnosticsToReportRow(this RegressionDiagnostics diagnostic, int columns, int index, string? equationName = null)
        {
            var cells = new List<IReportCell>();

            // The name cell is only added when a name is given, so a named row has ten content
            // cells and an unnamed row has nine, matching the two header arrays.
            if (equationName is not null)
            {
                // The cell id is "eq" plus the index, e.g. index 2 gives "eq2".
                cells.Add(new StaticTextCell("eq" + index, equationName, ReportCellStyle.Label, ReportCellAlignment.Right));
            }

            // This order must stay in step with EquationHeaders and Headers, or values land under
            // the wrong header.
            cells.AddRange(new List<IReportCell>()
            {
                new StaticValueCell(diagnostic.Aic, "0.00000", null, ReportCellStyle.ValueBoX, ReportCellAlignment.Right),
                new StaticValueCell(diagnostic.Schwarz, "0.00000", null, ReportCellStyle.ValueBoX, ReportCellAlignment.Right),
                new StaticValueCell(diagnostic.RSquared, "0.00000", null, ReportCellStyle.ValueBoX, ReportCellAlignment.Right),
                new StaticValueCell(diagnostic.RSquaredAdjusted, "0.00000", null, ReportCellStyle.ValueBoX, ReportCellAlignment.Right),
                new StaticValueCell(diagnostic.SumOfSquaredResiduals, "0.00000", null, ReportCellStyle.ValueBoX, ReportCellAlignment.Right),
                new StaticValueCell(diagnostic.FStatistic, "0.00000", null, ReportCellStyle.ValueBoX, ReportCellAlignment.Right),
                new StaticValueCell(diagnostic.LogLikelihood, "0.00000", null, ReportCellStyle.ValueBoX, ReportCellAlignment.Right),
                new StaticValueCell(diagnostic.DependentMean, "0.00000", null, ReportCellStyle.ValueBoX, ReportCellAlignment.Right),
                new StaticValueCell(diagnostic.DependentStandardDeviation, "0.00000", null, ReportCellStyle.ValueBoX, ReportCellAlignment.Right),
            });

            // Example: columns 12 with a name gives 12 - 10 = 2 empty cells. If columns is smaller
            // than the cell count, remaining is negative, the loop does not run and the row keeps
            // all its cells.
            var remaining = columns - cells.Count;
            for (int i = 0; i < remaining; i++)
            {
                cells.Add(StaticTextCell.Empty);
            }

            return new ReportRow(cells);
        }

        /// <summary>
        /// Coefficients to report row.
        /// </summary>
        /// <param name="diagnostic">The diagnostic.</param>
        /// <param name="columns">The columns.</param>
        /// <returns></returns>
        public static ReportRow CoefficientsToReportRow(this RegressionDiagnostics diagnostic, int columns)
        {
            // A missing coefficient is shown as NaN rather than being skipped, so each cell stays
            // under its own variable label.
            var cells = diagnostic.MetaDataCoefficients
                .Select(x => new StaticValueCell(x.Coefficient ?? double.NaN, "0.00000", null, ReportCellStyle.ValueBoX,
                    ReportCellAlignment.Right)).ToList<IReportCell>();

            // Pads the row to the requested column count based on the number of coefficients.
            for (int i = cells.Count; i < columns; i++)
            {
                cells.Add(StaticTextCell.Empty);
            }

            return new ReportRow(cells);
        }

        /// <summary>
        /// Gets the individual equations categories.
        /// </summary>
        /// <param name="equation">if set to <c>true</c> [equation].</param>
        /// <returns></returns>
        public static IReportCell[] GetIndividualEquationsCategories(bool equation = true)
        {
            // Chooses the header set with or without the leading "Equation" column; every entry
            // becomes a right-aligned label cell.
            var cells = (equation ? EquationHeaders : Headers)
                .Select(x => new StaticTextCell(x, null, ReportCellStyle.Label, ReportCellAlignment.Right)).ToArray<IReportCell>();

            return cells;
        }

        /// <summary>
        /// Variables to row.
        /// </summary>
        /// <param name="diagnostic">The diagnostic.</param>
        /// <param name="width">The width.</param>
        /// <returns></returns>
        public static IReportCell[] GetVariableCategories(this RegressionDiagnostics diagnostic, int width)
        {
            // The width must be at least the number of coefficients, or the write below throws
            // IndexOutOfRangeException.
            var cells = new IReportCell[width];
            int index = 0;
            foreach (var vectorAutoregressionVariableMetadata in diagnostic.MetaDataCoefficients)
            {
                // Labels are the upper-cased variable type name, "_t-" and the lag, e.g. a type
                // named Abc with lag 2 gives "ABC_t-2".
                var variable = vectorAutoregressionVariableMetadata.VariableType.ToString().ToUpperInvariant();
                var item = vectorAutoregressionVariableMetadata.Lag;
                cells[index++] = new StaticTextCell(variable + "_t-" + item,
                    null, ReportCellStyle.Label, ReportCellAlignment.Right);
            }

            // Fills the slots left after the coefficient labels; these cells use the value style
            // and left alignment, unlike the labels.
            for (int i = index; i < width; i++)
            {
                cells[i] = new StaticTextCell(string.Empty, null, ReportCellStyle.ValueBoX, ReportCellAlignment.Left);
            }
            return cells;
        }
    }
}
