namespace ZallaRen.WpfClient.Documents
{
	/// <summary>
	/// Makes a new document of a type through the factory registered for it (under a name, where
	/// one type has several factories).
	/// </summary>
	public interface IDocumentFactory
	{
		T Create<T>() where T : IDocument;

		T Create<T>(string name) where T : IDocument;
	}

	/// <summary>
	/// The document factories of the program, which the activity modules register.
	/// </summary>
	public interface IDocumentFactoryContainer : IDocumentFactory
	{
		void Register<T>(DocumentFactoryBase<T> factory) where T : IDocument;

		void Register<T>(string name, DocumentFactoryBase<T> factory) where T : IDocument;
	}
}
