namespace ZallaRen.WpfClient.Documents
{
	/// <summary>
	/// The view model that shows a document, registered in the document's container under its
	/// <see cref="IDocument.DocumentType"/>.
	/// </summary>
	public interface IDocumentViewModel
	{
		object View { get; }
	}
}
