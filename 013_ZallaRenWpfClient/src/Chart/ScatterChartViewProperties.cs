/*
 * Scatter chart view properties that reuse the base chart setup and register a routine that
 * applies document variables to a properties store as the base chart type.
 */
#nullable enable

using System.Collections.Generic;
using System.Windows;
using ZallaRen.Common.Logging;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;
using ZallaRen.AnalyticsProperties.Analyses;

namespace ZallaRen.WpfClient.Chart
{
    public class ScatterChartViewProperties : ChartViewProperties {
        public ScatterChartViewProperties(ILogger logger, ChartViewPropertiesDependencies dependencies)
            : base(logger, dependencies) {}

        /// <summary>
        /// Runs once, before the first instance or static member use, so the routine is registered
        /// ahead of any use.
        /// </summary>
        static ScatterChartViewProperties() {
            ManuscriptUtilities.RegisterApplyVariables<ScatterChartViewProperties>(ApplyVariablesGenerated);
        }

        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            // Passes the base type rather than this class, so variables are applied by the base
            // chart's rules.
            ManuscriptUtilities.ApplyVariables(typeof(ChartViewProperties), __store, __variables, __converter);
        }
    }
}
