using System.Collections.Generic;
using System.Linq;
using ZallaRen.Analytics.Analyses.Report;
using ZallaRen.Analytics.Econometrics;
using ZallaRen.AnalyticsProperties.Analyses.Report;
using ZallaRen.Common;

namespace ZallaRen.Analytics.Analyses.VectorAutoregression
{
	/// <summary>Extensions for report</summary>
	public static class ReportBuilderExtensions
	{
		/// <summary>
		/// Both header sets have ten entries. The equation set leads with the name column, and the
		/// other ends with a null filler, so rows with or without an equation name line up.
		/// </summary>
		private static readonly string[] EquationHeaders = ["Equation", "Aic", "Schwarz", "R2", "Adjusted R2", "SSR", "F-stat", "log-likelihood", "Dep mean", "Dep SD"];
		private static readonly string[] Headers = ["Aic", "Schwarz", "R2", "Adjusted R2", "SSR", "F-stat", "log-likelihood", "Dep mean", "Dep SD", null];

		/// <summary>Converts regression diagnsotics</summary>
		/// <param name="diagnostic">Diagnostic object</param>
		/// <param name="columns">Total number of columns</param>
		/// <param name="index">Index of equation within all</param>
		/// <param name="equationName">Name of equation</param>
		/// <returns>Report row that can be added to report template</returns>
		public static ReportRow DiagnosticsToReportRow(this RegressionDiagnostics diagnostic, int columns, int index, string equationName = null)
		{
			var cells = new List<IReportCell>();
			if (equationName != null)
			{
				// The cell id is built from the equation index.
				cells.Add(new StaticTextCell("eq" + index, equationName, ReportCellStyle.Heading1, ReportCellAlignment.Right));
			}
			cells.AddRange([
				new StaticValueCell(diagnostic.Aic, "0.00000", null, ReportCellStyle.Normal, ReportCellAlignment.Right),
				new StaticValueCell(diagnostic.Schwarz, "0.00000", null, ReportCellStyle.Normal, ReportCellAlignment.Right),
				new StaticValueCell(diagnostic.RSquared, "0.00000", null, ReportCellStyle.Normal, ReportCellAlignment.Right),
				new StaticValueCell(diagnostic.RSquaredAdjusted, "0.00000", null, ReportCellStyle.Normal, ReportCellAlignment.Right),
				new StaticValueCell(diagnostic.SumOfSquaredResiduals, "0.00000", null, ReportCellStyle.Normal, ReportCellAlignment.Right),
				new StaticValueCell(diagnostic.FStatistic, "0.00000", null, ReportCellStyle.Normal, ReportCellAlignment.Right),
				new StaticValueCell(diagnostic.LogLikelihood, "0.00000", null, ReportCellStyle.Normal, ReportCellAlignment.Right),
				new StaticValueCell(diagnostic.DependentMean, "0.00000", null, ReportCellStyle.Normal, ReportCellAlignment.Right),
				new StaticValueCell(diagnostic.DependentStandardDeviation, "0.00000", null, ReportCellStyle.Normal, ReportCellAlignment.Right),
			]);
			// Pads the row to the requested column count. If columns is smaller than the cell
			// count, nothing is added and the row stays longer.
			var emptyCells = columns - cells.Count;
			for (var i = 0; i < emptyCells; ++i)
			{
				cells.Add(StaticTextCell.Empty);
			}
			return new ReportRow(cells);
		}

		/// <summary>Converts regression diagnsotics</summary>
		/// <param name="diagnostic">Diagnostic object</param>
		/// <param name="columns">Total number of columns</param>
		/// <returns>Report row that can be added to report template</returns>
		public static ReportRow CoefficientsToReportRow(this RegressionDiagnostics diagnostic, int columns)
		{
			// A missing coefficient is shown as NaN rather than left out, so columns stay aligned
			// with the variable headers.
			List<IReportCell> cells = [.. diagnostic.MetaDataCoefficients.Select(x => new StaticValueCell(x.Coefficient.GetValueOrDefault(double.NaN), "0.00000", null, ReportCellStyle.Normal, ReportCellAlignment.Right))];
			// Pads the row to the requested column count based on the number of coefficients.
			var emptyCells = columns - cells.Count;
			for (var i = 0; i < emptyCells; ++i)
			{
				cells.Add(StaticTextCell.Empty);
			}
			return new ReportRow(cells);
		}

		/// <summary>Creates report categories</summary>
		/// <param name="equation">Is equation header, ommit 1st column</param>
		/// <returns>Report row that can be added to report template</returns>
		public static IReportCell[] GetIndividualEquationsCategories(bool equation = true)
		{
			var cells = (equation ? EquationHeaders : Headers).Select(x => new StaticTextCell(x, null, ReportCellStyle.Heading1, ReportCellAlignment.Right)).ToArray();
			return cells;
		}

		/// <summary>Gets report categories from variable names</summary>
		/// <returns>Report row that can be added to report template</returns>
		public static IReportCell[] GetVariableCategories(this RegressionDiagnostics diagnostic, int width)
		{
			// width must be at least the number of coefficients, or indexing the array throws.
			var cells = new IReportCell[width];
			var i = 0;
			foreach (var definition in diagnostic.MetaDataCoefficients)
			{
				var type = definition.VariableType.ToString().ToUpperInvariant();
				// The header is the upper-cased variable type, then "_t-" and the lag, so lag 2
				// reads TYPE_t-2.
				cells[i++] = new StaticTextCell(type + "_t-" + definition.Lag, null, ReportCellStyle.Heading1, ReportCellAlignment.Right);
			}
			for (var j = i; j < width; ++j)
			{
				// Filler cells use regular style and left alignment, unlike the headers.
				cells[j] = new StaticTextCell(string.Empty, null, ReportCellStyle.Normal, ReportCellAlignment.Left);
			}
			return cells;
		}
	}
}
