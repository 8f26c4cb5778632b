/*
 * Registers the legacy "Scalar" analysis as a statistical analysis. It takes time series as input,
 * produces ordinal series, and carries no capabilities through from input to output. It describes
 * itself as combining several input series through calculations, with one output series per
 * calculation.
 */
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common.Translations;
using System;

namespace ZallaRen.Analytics.Analyses.Scalar
{
    public class ScalarAnalysisInformation : AnalysisInformationBase
    {
        public override String AnalysisName => "Scalar";
        public override AnalysisGroupKind AnalysisGroup => AnalysisGroupKind.Statistical;
        public override String DisplayName => "Scalar (old)";
        public override String Description => "Combines multiple input series using one or more calculations and produces one output series for each. For new documents that use lists of series, you might want to use the Cross sampling analysis instead.";
        public override AnalysisDataCapabilities InputCapabilities => AnalysisDataCapabilities.TimeSeries;
        public override AnalysisDataCapabilities OutputCapabilities => AnalysisDataCapabilities.OrdinalSeries;
        public override AnalysisDataCapabilities TransitiveCapabilities => AnalysisDataCapabilities.None;

        /// <summary>
        /// When the analysis is added, it stores ShowStrict as false. The cast throws
        /// InvalidCastException if the properties are not a ManuscriptPropertiesBase.
        /// </summary>
        public override void SetupAnalysisProperties(AnalysisAddOperation operation, AnalysisProperties properties, Language language)
        {
            ((ManuscriptPropertiesBase)properties).StoreProperty("ShowStrict", false);
        }
    }
}
