using System;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;

namespace ZallaRen.WpfClient.ViewModels
{
	/// <summary>
	/// An analysis dragged from a document's analysis tree: the document (its file and id), the
	/// analysis, its name and the output it gives. Permutation only: the analysis may be moved
	/// within its tree but not copied out (a template, an embedded or a historic document).
	/// </summary>
	public sealed class AnalysisNodeData
	{
		public AnalysisNodeData(Mri? path, string documentId, bool permutationOnly, Guid analysisId, string name, AnalysisDataCapabilities capabilities)
		{
			Path = path;
			DocumentId = documentId;
			PermutationOnly = permutationOnly;
			AnalysisId = analysisId;
			Name = name;
			Capabilities = capabilities;
		}

		public Mri? Path { get; }

		public string DocumentId { get; }

		public bool PermutationOnly { get; }

		public Guid AnalysisId { get; }

		public string Name { get; }

		public AnalysisDataCapabilities Capabilities { get; }
	}
}
