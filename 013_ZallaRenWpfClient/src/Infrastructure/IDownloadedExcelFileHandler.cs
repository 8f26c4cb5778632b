using System.IO;

namespace ZallaRen.WpfClient.Infrastructure;

/// <summary>
/// Opens an Excel file that was downloaded for the user (in Excel: in the running application; in
/// the main application: with the program that opens the file).
/// </summary>
public interface IDownloadedExcelFileHandler
{
	void HandleFile(FileInfo pathToFile);
}
