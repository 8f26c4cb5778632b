using System;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using ZallaRen.Common;
using ZallaRen.WpfClient.Documents;

namespace ZallaRen.WpfClient.Activities
{
	/// <summary>
	/// The open documents of the program by path (the main application's activity manager).
	/// </summary>
	public interface IDocumentManager
	{
		/// <summary>
		/// Shows the open document of the path with the analysis selected; a path that is not open
		/// is ignored.
		/// </summary>
		void OpenDocument(Mri path, Guid analysisId);

		bool IsDocumentOpened(Mri path);

		/// <summary>
		/// Tells the open documents of the path that another document was saved over it.
		/// </summary>
		void NotifySaveAs(Mri path);

		/// <summary>
		/// A reference to the document of the path (or of the embedded document, or the open
		/// document with the instance id), opened in the background when it is not open; none when
		/// there is neither path nor embedded document.
		/// </summary>
		Task<IDocumentReference?> LoadDocument(Mri path, string? instanceId, XElement? embeddedDocument, CancellationToken cancellationToken);
	}
}
