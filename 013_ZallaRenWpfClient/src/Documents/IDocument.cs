using System;
using System.ComponentModel;

namespace ZallaRen.WpfClient.Documents
{
	/// <summary>
	/// A document of an activity: its own container (<see cref="Resolver"/>) holds what the
	/// document's views and view models share. <see cref="DocumentType"/> names the
	/// <see cref="IDocumentViewModel"/> registration that shows it.
	/// </summary>
	public interface IDocument : INotifyPropertyChanged, IDisposable
	{
		string Id { get; }

		string? Name { get; set; }

		string DocumentType { get; }

		IResolver Resolver { get; }

		DocumentState State { get; }

		bool IsDocumentDirty { get; }

		/// <summary>
		/// Whether the document has a view in the activity's document list.
		/// </summary>
		bool ShowInDocumentList { get; set; }

		bool IsHighlighted { get; set; }

		/// <summary>
		/// Opened to be looked at: at most one preview is open, and it is closed when another
		/// preview opens.
		/// </summary>
		bool IsPreview { get; set; }

		bool IsLocked { get; }

		/// <summary>
		/// Called once the document is loaded; from then on its changes go to auto-recovery.
		/// </summary>
		void StartAutoSave();

		/// <summary>
		/// The references handed out by <see cref="Share"/> and not yet disposed.
		/// </summary>
		int ReferenceCount { get; }

		/// <summary>
		/// A reference for a holder that needs the document to stay alive; disposing it lets go.
		/// </summary>
		IDocumentReference Share();
	}
}
