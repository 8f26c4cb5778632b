/*
 * Meets the analysis view model contract with no behaviour: Initialize does nothing, the view
 * always reports itself initialized with data, it is never busy, and it exposes no capabilities.
 */
using ZallaRen.AnalyticsProperties.Analyses.SeriesReportGenerator;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Documents
{
	public sealed class SeriesReportGeneratorViewPropertiesPlaceholder : SeriesReportGeneratorProperties, IAnalysisViewModel
	{
		void IAnalysisViewModel.Initialize(System.Guid analysisId, IManuscriptDataViewModel documentViewModel, bool isBackgroundRender)
		{
		}

		bool IAnalysisViewModel.IsBusyDuringCalculate => false;

		public bool IsInitializedWithData => true;
		public AnalysisViewModelCapabilities Capabilities => AnalysisViewModelCapabilities.None;
	}
}
