using ZallaRen.Common;
using ZallaRen.WpfClient.Documents;

namespace ZallaRen.WpfClient.Modules.OpenDocuments.ViewModels
{
	/// <summary>
	/// One entry of the open documents list: the document and, for a file document, its path
	/// (null while it has never been saved).
	/// </summary>
	public sealed class OpenDocumentItemViewModel
	{
		public OpenDocumentItemViewModel(IDocument document)
		{
			Document = document;
		}

		public IDocument Document { get; }

		public Mri? Path => (Document as IFileDocument)?.Path;
	}
}
