namespace ZallaRen.Communication.Download
{
	/// <summary>
	/// The server's answer to the upload of a new version of a file: the tag of the version stored.
	/// </summary>
	public sealed class FileTransactionUploadResult
	{
		public FileTransactionUploadResult(string versionTag)
		{
			VersionTag = versionTag;
		}

		public string VersionTag { get; }
	}
}
