/*
 * Declares a runnable controller that can activate a given document.
 */
using ZallaRen.WpfClient.Documents;

namespace Belnetor.MainApp.Documents;

public interface IDocumentController
{
    void Run();
    void Activate(IDocument document);
}
