using ZallaRen.Common;
using ZallaRen.PublishDocument;

namespace Belnetor.MainApp.Modules.PublishWebActivity
{
	/// <summary>
	/// Shows the publish dialog for the document at a path.
	/// </summary>
	public interface IPublishDocumentController
	{
		/// <summary>
		/// Returns the published document, or null on error, cancellation or dismissal.
		/// </summary>
		IPublishableDocument ShowDialog(Mri path);
	}
}
