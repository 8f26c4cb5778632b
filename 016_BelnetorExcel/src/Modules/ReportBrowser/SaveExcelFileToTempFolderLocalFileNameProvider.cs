/*
 * Maps a file id into the temp folder, keeping only the name part of fileId, so ids with the same
 * file name map to the same path.
 */
using ZallaRen.WpfClient.Modules.EntityFiles;
using System.IO;

namespace Belnetor.Excel.Modules.ReportBrowser
{
    public sealed class SaveExcelFileToTempFolderLocalFileNameProvider : IExcelLocalFileNameProvider
    {
        FileInfo IExcelLocalFileNameProvider.GetLocalFileName(string fileId)
        {
            var file = new FileInfo(fileId);
            return new FileInfo(Path.GetTempPath() + file.Name);
        }
    }
}
