/*
 * Analysis view model that Initialize sets up with an analysis id, its document view model and a
 * background-render flag; it exposes busy and data-loaded states and capability flags.
 */
using System;
using System.Windows;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common;

namespace ZallaRen.WpfClient.ViewModels
{
    public interface IAnalysisViewModel
    {
		void Initialize(Guid analysisId, IManuscriptDataViewModel document, bool isBackgroundRender);
		bool IsBusyDuringCalculate { get; }
		bool IsInitializedWithData { get; }

        AnalysisViewModelCapabilities Capabilities { get; }
    }
}
