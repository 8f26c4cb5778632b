/*
 * Handles spreadsheet clipboard configuration: it holds row and column letters, fills a series
 * definition, and lists the copy ranges.
 */
using System.Collections.Generic;

using ZallaRen.Analytics.Providers.Excel;

namespace ZallaRen.WpfClient.Modules.ExcelProvider {
	public interface IClipboardConfigurationHandler {
		string ColumnLetter { get; set; }
		string RowLetter { get; set; }
		bool GetExcelConfiguration(ExcelSeriesDefinition definition);

		/// <summary>
		/// Global ranges are included unless false is passed.
		/// </summary>
		IReadOnlyCollection<ExcelDataRange> GetExcelCopyRanges(bool includeGlobalRanges = true);
	}
}
