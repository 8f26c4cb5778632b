namespace ZallaRen.WpfClient.Documents
{
	/// <summary>
	/// What another user has done to the file of an open document since it was loaded.
	/// </summary>
	public enum DocumentChangeStatus
	{
		None,
		Modified,
		Renamed,
		Moved,
		Deleted,
		DeletedSoftly,
	}
}
