/*
 * Edits a spreadsheet series definition and returns the resulting definition.
 */
using ZallaRen.Analytics.Providers.Excel;

namespace ZallaRen.WpfClient.Modules.ExcelProvider {
	public interface IExcelSeriesDefinitionEditor {
		ExcelSeriesDefinition Edit(ExcelSeriesDefinition excelSeriesDefinition);
	}
}
