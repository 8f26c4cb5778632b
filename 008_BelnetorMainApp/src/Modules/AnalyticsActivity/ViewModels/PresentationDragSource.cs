/*
 * Builds the payload for dragging an analysis out of a document. The payload is a one-element
 * AnalysisNodeData array holding the document path and id, the analysis id, a display name and the
 * analysis output capabilities. A dragged item that is not an analysis view model with a parent
 * yields null.
 */
using System;
using System.Windows;
using ZallaRen;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels;

public sealed class PresentationDragSource : IDropSource
{
	private IFileDocument m_document;

	private bool m_isMyTemplates;

	public PresentationDragSource(IFileDocument document, bool isMyTemplates = false)
	{
		m_document = document;
		m_isMyTemplates = isMyTemplates;
	}

	public IDataObject CreateDataObject(object draggedItem)
	{
		if (!(draggedItem is AnalysisViewModel analysisViewModel) || analysisViewModel.Parent == null)
		{
			return null;
		}
		Guid id = analysisViewModel.AnalysisId.Value;
		// The payload is marked permutation-only for templates, embedded documents and historic
		// files.
		bool permutationOnly = m_isMyTemplates || m_document.IsEmbedded || (m_document.Path != null && m_document.Path.IsHistoricFile);
		Mri mri = m_document.Path;
		string documentId = m_document.Id;
		AnalysisDataCapabilities analysisDataCapabilities = analysisViewModel.CalculateOutputCapabilities();
		IManuscriptViewModel manuscriptModel = m_document.Resolver.Resolve<IManuscriptViewModel>();
		string analysisDescription = manuscriptModel.GetAnalysisDescription(id);
		// The name falls back in this order: the analysis description, then the file name without
		// extension (not used for templates), then the analysis information's display name. If all
		// three are null, an exception is thrown.
		string displayName = analysisDescription ?? ((!m_isMyTemplates) ? mri?.FileNameWithoutExtension : null) ?? manuscriptModel.GetAnalysisInformation(id)?.DisplayName;
		if (displayName == null)
		{
			throw new InvalidOperationException("Name is null");
		}
		string name = displayName;
		return new DataObject(typeof(AnalysisNodeData[]), new AnalysisNodeData[1]
		{
			new AnalysisNodeData(mri, documentId, permutationOnly, id, name, analysisDataCapabilities)
		});
	}
}
