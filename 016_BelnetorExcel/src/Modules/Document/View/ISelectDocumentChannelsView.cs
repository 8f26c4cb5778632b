using Belnetor.Excel.Modules.Document.ViewModel;
using ZallaRen.WpfClient;

namespace Belnetor.Excel.Modules.Document.View
{
    /// <summary>
    /// The dialog that picks the channels of a document to import.
    /// </summary>
    public interface ISelectDocumentChannelsView : IDialogView<SelectDocumentChannelsViewModel>
    {
        void ActivateWindow();
    }
}
