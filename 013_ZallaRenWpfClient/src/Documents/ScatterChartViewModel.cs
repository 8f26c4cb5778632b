/*
 * Scatter chart view model that only passes its dependencies to the chart base and registers how
 * document variables are applied to it.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.WpfClient.Chart;

namespace ZallaRen.WpfClient.Documents
{
	public class ScatterChartViewModel : ChartViewModel
	{
		public ScatterChartViewModel
		(
			ZallaRen.Common.Logging.ILogger logger,
			IErrorSink errorSink,
			ChartViewPropertiesDependencies baseDependencies,
			CalendarScatterChartViewModelDependencies dependencies
		)
			: base(logger, errorSink, baseDependencies, dependencies)
		{
		}

		/// <summary>
		/// Runs once before the first instance is created, so the registration is in place for
		/// every instance.
		/// </summary>
		static ScatterChartViewModel()
		{
			AnalyticsProperties.ManuscriptUtilities.RegisterApplyVariables<ScatterChartViewModel>(ApplyVariablesGenerated);
		}

		private static void ApplyVariablesGenerated(AnalyticsProperties.ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
		{
			// Passes ChartViewModel's type, so variables are applied as for the base chart.
			AnalyticsProperties.ManuscriptUtilities.ApplyVariables(typeof(ChartViewModel), __store, __variables, __converter);
		}
	}
}
