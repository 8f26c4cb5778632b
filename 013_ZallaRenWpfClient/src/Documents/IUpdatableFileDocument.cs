namespace ZallaRen.WpfClient.Documents
{
	/// <summary>
	/// A file document that notices when its file is changed by someone else and offers to act on it
	/// (<see cref="WpfDocumentChangeState.Execute"/>) or to dismiss the warning.
	/// </summary>
	public interface IUpdatableFileDocument : IFileDocument
	{
		WpfDocumentChangeState DocumentChangeState { get; }
	}

	/// <summary>
	/// A document that can tell whether its file has changed on the storage since it was loaded.
	/// </summary>
	public interface IDocumentWithUpdateCheck
	{
		bool IsDocumentChangedOnStorage();
	}
}
