/*
 * Wraps yield curve series definitions in an observable collection. The attribute points
 * RecordPropertyName at Definitions through nameof, where the lag collections use Lags.
 */
using System;
using System.Collections.ObjectModel;
using ZallaRen.Common;
namespace ZallaRen.AnalyticsProperties.Analyses.YieldCurve
{

    [AnalysisIdentity(
        @"YieldCurveSeriesDefinitions",
        "Yield curve series definitions",
        @"Yield curve series definition",
        NamespaceResourceId = @"ZallaRen.AnalyticsProperties.Analyses.YieldCurve.Documentation.YieldCurveSeriesDefinitions.xhtml",
        Version = "1.25.109.0",
        RecordType = typeof(YieldCurveSeriesDefinition),
        RecordSetType = typeof(ObservableCollection<YieldCurveSeriesDefinition>),
        RecordPropertyName = nameof(Definitions))]
    [CreateVariable(0, VariableTypeEnum.Boolean, null)]
    public partial class YieldCurveSeriesDefinitions : PropertyChangedBase
    {
        /// <summary>
        /// Get-only, so the same collection instance lasts as long as the object and is edited in
        /// place.
        /// </summary>
        [ManuscriptChannelsProperty()]
        public ObservableCollection<YieldCurveSeriesDefinition> Definitions { get; } = new ObservableCollection<YieldCurveSeriesDefinition>();
    }
}
