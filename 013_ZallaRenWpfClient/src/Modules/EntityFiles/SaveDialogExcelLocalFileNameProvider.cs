using System.IO;
using ZallaRen.WpfClient.Utilities;

namespace ZallaRen.WpfClient.Modules.EntityFiles
{
    /// <summary>
    /// Lets the user choose in a save dialog where a downloaded Excel file goes, offering the
    /// file's own name; null when the dialog is cancelled.
    /// </summary>
    public sealed class SaveDialogExcelLocalFileNameProvider : IExcelLocalFileNameProvider
    {
        private readonly ISaveDialogFacade m_saveDialog;

        public SaveDialogExcelLocalFileNameProvider(ISaveDialogFacade saveDialog)
        {
            m_saveDialog = saveDialog;
        }

        FileInfo IExcelLocalFileNameProvider.GetLocalFileName(string fileId)
        {
            var extension = Path.GetExtension(fileId);
            m_saveDialog.FileName = Path.GetFileName(fileId);
            m_saveDialog.DefaultExtension = extension;
            m_saveDialog.AddExtension = true;
            m_saveDialog.OverwritePrompt = true;
            m_saveDialog.Filter.Add(new DialogFilter("Excel files", extension));

            return m_saveDialog.ShowDialog() ? new FileInfo(m_saveDialog.FileName) : null;
        }
    }
}
