using System;

namespace ZallaRen.WpfClient.Documents
{
	/// <summary>
	/// A holder's reference to a shared document (<see cref="IDocument.Share"/>): while any
	/// reference is undisposed, closing the document only hides it.
	/// </summary>
	public interface IDocumentReference : IDisposable
	{
		IDocument Document { get; }

		IFileDocument FileDocument { get; }
	}
}
