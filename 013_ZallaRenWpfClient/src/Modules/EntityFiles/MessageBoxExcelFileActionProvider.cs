using System.Windows;
using ZallaRen.WpfClient.Utilities;

namespace ZallaRen.WpfClient.Modules.EntityFiles
{
    /// <summary>
    /// Asks the user in a message box whether a downloaded Excel file is opened after it is saved.
    /// </summary>
    public sealed class MessageBoxExcelFileActionProvider : IExcelFileActionProvider
    {
        private readonly IMessageBoxFacade m_messageBox;

        public MessageBoxExcelFileActionProvider(IMessageBoxFacade messageBox)
        {
            m_messageBox = messageBox;
        }

        ExcelFileAction IExcelFileActionProvider.GetAction()
        {
            var result = m_messageBox.ShowDialog("Do you want to open the file in Excel after saving it?", "Quanovel", MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
            return result switch
            {
                MessageBoxResult.Yes => ExcelFileAction.SaveAndOpen,
                MessageBoxResult.No => ExcelFileAction.Save,
                _ => ExcelFileAction.Cancel,
            };
        }
    }
}
