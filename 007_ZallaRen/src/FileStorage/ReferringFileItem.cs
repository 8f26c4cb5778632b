using ZallaRen.Common;

namespace ZallaRen.FileStorage
{
	/// <summary>
	/// A document that refers to a stored file: where it is (null when it is not known) and how it
	/// is described to the user.
	/// </summary>
	public sealed record ReferringFileItem(Mri? SourceDocument, string SourceDocumentDescription);
}
