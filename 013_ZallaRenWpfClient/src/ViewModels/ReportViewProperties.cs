/*
 * Binds report properties to one analysis of a manuscript. Initialize hands this object, along
 * with the converter and record factory given at construction, to a ChartPropertiesConnection for
 * the analysis id. It then marks the view model as holding data.
 */
using System;
using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.Analyses.Report;
using ZallaRen.Common;

namespace ZallaRen.WpfClient.ViewModels
{
	/// <summary>
	/// The view model of a report analysis: the report's properties as the
	/// manuscript holds them.
	/// </summary>
	public sealed class ReportViewProperties : ReportProperties, IAnalysisViewModel
	{
		private readonly IConverter m_converter;
		private readonly RecordFactory m_recordFactory;
		private bool m_isInitializedWithData;

		public ReportViewProperties(IConverter converter, RecordFactory recordFactory)
		{
			m_converter = converter;
			m_recordFactory = recordFactory;
		}

		public bool IsBusyDuringCalculate => false;

		public bool IsInitializedWithData
		{
			get => m_isInitializedWithData;
			private set => UpdateProperty(ref m_isInitializedWithData, value);
		}

		public AnalysisViewModelCapabilities Capabilities => AnalysisViewModelCapabilities.None;

		public void Initialize(Guid analysisId, IManuscriptDataViewModel document, bool isBackgroundRender)
		{
			// A null document throws ArgumentNullException, so IsInitializedWithData stays false;
			// the callback passed last does nothing.
			new Documents.ChartPropertiesConnection(this, m_converter, m_recordFactory).Initialize(analysisId, document ?? throw new ArgumentNullException(nameof(document)), _ => { });
			// Reached only after the connection's Initialize returns without throwing.
			IsInitializedWithData = true;
		}
	}
}
