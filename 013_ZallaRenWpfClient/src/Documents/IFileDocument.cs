using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Infrastructure;

namespace ZallaRen.WpfClient.Documents
{
	/// <summary>
	/// A document that is read from and written to a file (<see cref="Path"/>, none until it is
	/// first saved or opened). Saving and closing ask the activity first through the request
	/// actions that it sets.
	/// </summary>
	public interface IFileDocument : IDocument
	{
		bool HasSource { get; }

		Mri? Path { get; }

		bool IsEmbedded { get; set; }

		/// <summary>
		/// Closed and disposed (for example while it was still loading).
		/// </summary>
		bool Disposed { get; }

		Func<IFileDocument, CancelResult>? SaveRequestAction { get; set; }

		Func<IFileDocument, CloseMode, CancelResult>? CloseRequestAction { get; set; }

		Action<IDocument>? ClosedRequestAction { get; set; }

		bool IsLoadedFromPath(Mri path);

		Task Open(Mri path, CancellationToken cancellationToken);

		Task Load(Stream stream, CancellationToken cancellationToken);

		Task Store(Stream stream, bool resetDirty, bool catchAndReportCalculationErrors, bool? embedInHouseSeries, CancellationToken cancellationToken = default);

		void BeforeSave();

		CancelResult Reload(bool createUndoAction);

		CancelResult Save();

		CancelResult SaveAs();
	}
}
