using ZallaRen.AnalyticsProperties.Analyses.Binder;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Utilities;

namespace ZallaRen.WpfClient.Modules.Binder.ViewModels
{
	/// <summary>
	/// A presentation of a binder in the view, with the open document that shows it (set by the
	/// binder's document manager, or repointed when the binder is saved with copies of its
	/// documents).
	/// </summary>
	public sealed class PresentationViewProperties : PresentationProperties, IRequiresObject<BinderViewProperties>
	{
		private DocumentBase? m_documentBase;
		private string? m_errorMessage;

		public PresentationViewProperties(BinderViewProperties binder)
		{
			Requirement = binder;
		}

		public BinderViewProperties Requirement { get; set; }

		/// <summary>
		/// Gets or sets the document that holds the presentation.
		/// </summary>
		public DocumentBase? DocumentBase
		{
			get => m_documentBase;
			set
			{
				if (UpdateProperty(ref m_documentBase, value))
					OnPropertyChanged(nameof(Document));
			}
		}

		/// <summary>
		/// Gets or sets why the document of the presentation could not be opened; none once it is.
		/// </summary>
		public string? ErrorMessage
		{
			get => m_errorMessage;
			set => UpdateProperty(ref m_errorMessage, value);
		}

		/// <summary>
		/// Gets or sets the document that holds the presentation as a file document.
		/// </summary>
		public IFileDocument? Document
		{
			get => m_documentBase as IFileDocument;
			set => DocumentBase = (DocumentBase?)value;
		}
	}
}
