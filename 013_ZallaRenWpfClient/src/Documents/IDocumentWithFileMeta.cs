using ZallaRen.FileStorage;

namespace ZallaRen.WpfClient.Documents
{
	/// <summary>
	/// A file document that keeps the metadata of its file (its keywords are the document's
	/// labels); null until the document has a file or labels. Changes raise PropertyChanged.
	/// </summary>
	public interface IDocumentWithFileMeta : IFileDocument
	{
		FileMetadata? FileMeta { get; }
	}
}
