/*
 * Contract to run document handling and to activate a given document.
 */
using ZallaRen.WpfClient.Documents;

namespace Belnetor.MainApp.Documents
{
    public interface IDocumentController
    {
        void Run();
        void Activate(IDocument document);
    }
}
