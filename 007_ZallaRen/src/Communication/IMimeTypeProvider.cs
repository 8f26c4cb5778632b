namespace ZallaRen.Communication
{
	/// <summary>
	/// Figures out the mimetype for files based on their type. This doesn't
	/// tell if the file actually contains what it says, but the 'look'
	/// of the filename
	/// </summary>
	public interface IMimeTypeProvider
	{
		/// <summary>
		/// The result depends only on the form of the file id, so the file contents are never
		/// checked.
		/// </summary>
		string GetMimeTypeFromFileId(string fileId);
	}

}
