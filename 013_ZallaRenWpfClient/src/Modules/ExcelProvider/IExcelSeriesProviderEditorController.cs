/*
 * Series-provider editor contract that adds editing a provider's series from a spreadsheet
 * definition.
 */
using ZallaRen.Analytics.Providers.Excel;
using ZallaRen.DataSeries;

namespace ZallaRen.WpfClient.Modules.ExcelProvider {
	public interface IExcelSeriesProviderEditorController : ISeriesProviderEditorController {
		void EditSeries(ISeriesProvider provider, ExcelSeriesDefinition definition);
	}
}
