using System.Diagnostics;
using System.IO;

namespace ZallaRen.WpfClient.Infrastructure;

/// <summary>
/// Opens a downloaded Excel file with the program that the system gives for it (the main
/// application runs outside Excel).
/// </summary>
public sealed class ExcelProcessStartFileHandler : IDownloadedExcelFileHandler
{
	void IDownloadedExcelFileHandler.HandleFile(FileInfo pathToFile)
	{
		using (Process.Start(new ProcessStartInfo(pathToFile.FullName) { UseShellExecute = true }))
		{
		}
	}
}
