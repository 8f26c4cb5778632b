using System.Collections.Generic;
using System.Linq;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Modules.ClosingDocumentsDialog
{
	/// <summary>
	/// Shows the closing dialogs for unsaved and for changed read-only documents.
	/// </summary>
	public sealed class ClosingDocumentsDialogController : IClosingDocumentsDialogController
	{
		private readonly IResolver m_resolver;
		private readonly IModalDialogHost m_dialogHost;
		public ClosingDocumentsDialogController(IResolver resolver, IModalDialogHost dialogHost)
		{
			m_resolver = resolver;
			m_dialogHost = dialogHost;
		}

		public bool OneDocumentCancelled { get; private set; }

		public bool? ShowDialog(IEnumerable<UnsavedFileDocument> items)
		{
			var dialog = m_resolver.Resolve<ClosingDocumentsDialogViewModel>();
			dialog.Initialize(items);
			var result = m_dialogHost.ShowDialog(dialog);
			OneDocumentCancelled = dialog.OneDocumentCancelled;
			return result;
		}

		public bool? ShowReadOnlyDialog(IEnumerable<DocumentHeaderInfo> items)
		{
			var dialog = m_resolver.Resolve<ClosingReadOnlyDocumentsDialogViewModel>();
			dialog.Items = items.ToList();
			return m_dialogHost.ShowDialog(dialog);
		}
	}
}
