using System;
using ZallaRen.Common;

namespace ZallaRen.WpfClient.Activities
{
	/// <summary>
	/// The open documents of the program by path (the main application's activity manager).
	/// </summary>
	public interface IDocumentManager
	{
		/// <summary>
		/// Shows the open document of the path with the analysis selected; a path that is not open
		/// is ignored.
		/// </summary>
		void OpenDocument(Mri path, Guid analysisId);

		bool IsDocumentOpened(Mri path);

		/// <summary>
		/// Tells the open documents of the path that another document was saved over it.
		/// </summary>
		void NotifySaveAs(Mri path);
	}
}
