/*
 * Selects the link that a spreadsheet series definition describes.
 */
using ZallaRen.Analytics.Providers.Excel;
using System.Windows.Controls;

namespace ZallaRen.WpfClient.Modules.ExcelProvider {
	public interface IExcelDefinitionSelector {
		void SelectLink(ExcelSeriesDefinition definition);
	}

}
