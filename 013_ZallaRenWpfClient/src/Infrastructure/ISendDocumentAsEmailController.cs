using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Analytics.Document;
using ZallaRen.Common;
using ZallaRen.WpfClient.Documents;

namespace ZallaRen.WpfClient.Infrastructure
{
    /// <summary>
    /// Attaches a document to a new e-mail message: a stored file, a copy that the document
    /// writes of itself, or a document model written under the given name and extension.
    /// CanSend tells whether a mail program is there to send it.
    /// </summary>
    public interface ISendDocumentAsEmailController
    {
        bool CanSend { get; }

        void SendDocument(Mri localPath, string fileName);

        void SendDocument(ISaveDocumentCopy document, string extension);

        Task SendDocument(ManuscriptDataModel model, string name, string extension, CancellationToken cancellationToken);
    }
}
