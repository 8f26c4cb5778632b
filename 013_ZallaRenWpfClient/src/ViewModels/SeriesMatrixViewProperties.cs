using System;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties.Analyses.SeriesMatrix;
using ZallaRen.Common;
using ZallaRen.WpfClient.Documents;

namespace ZallaRen.WpfClient.ViewModels
{
	/// <summary>
	/// The view model of a matrix table analysis: the matrix' properties as the manuscript holds
	/// them.
	/// </summary>
	public sealed class SeriesMatrixViewProperties : SeriesMatrixProperties, IAnalysisViewModel
	{
		private readonly ChartPropertiesConnection m_connection;
		private bool m_isInitializedWithData;

		public SeriesMatrixViewProperties(IConverter converter, RecordFactory recordFactory)
		{
			m_connection = new ChartPropertiesConnection(this, converter, recordFactory);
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
			m_connection.Initialize(analysisId, document, _ => { });
			IsInitializedWithData = true;
		}
	}
}
