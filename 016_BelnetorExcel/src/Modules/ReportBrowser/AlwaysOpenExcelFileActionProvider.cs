/*
 * Supplies the download flow with two pieces: a provider that always answers SaveAndOpen, and a
 * handler that opens a downloaded file as a new workbook in the Excel application from
 * IExcelApplicationSource.
 */
using Belnetor.Excel.Core.Utilities;
using ZallaRen.WpfClient.Modules.EntityFiles;

namespace Belnetor.Excel.Modules.ReportBrowser
{
	public sealed class AlwaysOpenExcelFileActionProvider : IExcelFileActionProvider
	{
		ExcelFileAction IExcelFileActionProvider.GetAction() => ExcelFileAction.SaveAndOpen;
	}

	public sealed partial class ExcelInProcessStartFileHandler : ZallaRen.WpfClient.Infrastructure.IDownloadedExcelFileHandler
	{
		private readonly IExcelApplicationSource m_excelApplicationSource;
		private readonly ICultureChanger m_cultureChanger;

		public ExcelInProcessStartFileHandler(IExcelApplicationSource excelApplicationSource, ICultureChanger cultureChanger)
		{
			m_excelApplicationSource = excelApplicationSource;
			m_cultureChanger         = cultureChanger;
		}

		void ZallaRen.WpfClient.Infrastructure.IDownloadedExcelFileHandler.HandleFile(System.IO.FileInfo pathToFile)
		{
			// The culture scope stays active while Workbooks.Add runs and ends when the block
			// exits, even if the call throws.
			using (m_cultureChanger.ChangeCulture())
			{
				m_excelApplicationSource.ExcelApplication.Workbooks.Add(pathToFile.FullName);
				return;
			}
		}
	}
}
