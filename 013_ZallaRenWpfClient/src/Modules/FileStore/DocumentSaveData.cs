using ZallaRen.FileStorage;

namespace ZallaRen.WpfClient.Modules.FileStore
{
	/// <summary>
	/// What the save dialog starts from: the suggested file name and the metadata that the
	/// document already has (null for none).
	/// </summary>
	public sealed record DocumentSaveData(string FileName, FileMetadata? Metadata);
}
