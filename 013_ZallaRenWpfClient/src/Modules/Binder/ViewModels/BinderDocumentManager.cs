using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.AnalyticsProperties.Analyses.Binder;
using ZallaRen.Common;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Documents;

namespace ZallaRen.WpfClient.Modules.Binder.ViewModels
{
	/// <summary>
	/// Opens the documents of the presentations of a binder: those of the selected item while it is
	/// selected (each presentation shows its document), and any one on request. A document saved
	/// inside the binder file is opened from there.
	/// </summary>
	public sealed class BinderDocumentManager : IBinderDocumentManager
	{
		private readonly IDocumentManager m_documentManager;
		private readonly BinderViewModel m_viewModel;
		private readonly IErrorSink m_errorSink;
		private readonly Dictionary<PresentationViewProperties, IDocumentReference> m_references = new();

		public BinderDocumentManager(IDocumentManager documentManager, BinderViewModel viewModel, IErrorSink errorSink)
		{
			m_documentManager = documentManager;
			m_viewModel = viewModel;
			m_errorSink = errorSink;
		}

		/// <summary>
		/// A reference to the document of the presentation, which the caller disposes.
		/// </summary>
		public Task<IDocumentReference?> LoadDocument(PresentationViewProperties presentation)
		{
			var embedded = m_viewModel.EmbeddedDocuments.FirstOrDefault(d => d.Id == presentation.DocumentInstanceId).Element;
			return m_documentManager.LoadDocument(presentation.ActualDocumentPath, presentation.DocumentInstanceId, embedded, CancellationToken.None);
		}

		public async void AddSelectedItem(BinderItemPropertiesBase item)
		{
			foreach (var presentation in item.Presentations().OfType<PresentationViewProperties>().Where(p => p.DocumentBase == null && !m_references.ContainsKey(p)).ToList())
			{
				try
				{
					var reference = await LoadDocument(presentation).ConfigureAwait(true);
					if (reference == null)
						continue;
					m_references[presentation] = reference;
					presentation.ErrorMessage = null;
					presentation.DocumentBase = reference.Document as DocumentBase;
				}
				catch (System.Exception ex)
				{
					presentation.ErrorMessage = ex.Message;
					m_errorSink.ReportError(ex, "Failed to open the document of " + presentation.Name);
				}
			}
		}

		public void RemoveSelectedItem(BinderItemPropertiesBase item)
		{
			foreach (var presentation in item.Presentations().OfType<PresentationViewProperties>())
			{
				if (m_references.Remove(presentation, out var reference))
				{
					presentation.DocumentBase = null;
					reference.Dispose();
				}
			}
		}
	}
}
