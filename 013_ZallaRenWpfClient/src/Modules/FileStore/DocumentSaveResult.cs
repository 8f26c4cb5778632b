using ZallaRen.Common;
using ZallaRen.FileStorage;

namespace ZallaRen.WpfClient.Modules.FileStore
{
	/// <summary>
	/// Where the user chose to save the document, with the metadata to save it with.
	/// </summary>
	public sealed record DocumentSaveResult(Mri Path, FileMetadata? Metadata);
}
