/*
 * Holds an ordered set of simple lag definitions. The AnalysisIdentity attribute names the record
 * type, the collection type and, through nameof, the Lags property that holds the records, so
 * renaming Lags keeps the attribute in step. Its CreateVariable list repeats the element class's
 * list.
 */
using System;
using System.Collections.ObjectModel;
using ZallaRen.Common;
namespace ZallaRen.AnalyticsProperties.Analyses.VectorAutoregression
{

    [AnalysisIdentity(
        @"SimpleVecmLagDefinitions",
        "Simple vecm lag definitions",
        @"Simple vecm lag definition",
        NamespaceResourceId = @"ZallaRen.AnalyticsProperties.Analyses.VectorAutoregression.Documentation.SimpleVecmLagDefinitions.xhtml",
        Version = "1.25.109.0",
        RecordType = typeof(SimpleVecmLagDefinition),
        RecordSetType = typeof(ObservableCollection<SimpleVecmLagDefinition>),
        RecordPropertyName = nameof(Lags))]
    [CreateVariable(0, VariableTypeEnum.Boolean, null)]
    [CreateVariable(1, VariableTypeEnum.Integer, null)]
    public sealed partial class SimpleVecmLagDefinitions : PropertyChangedBase
    {
        /// <summary>
        /// Get-only and created with the object, so callers change its contents in place instead of
        /// replacing it.
        /// </summary>
        [ManuscriptChannelsProperty()]
        public ObservableCollection<SimpleVecmLagDefinition> Lags { get; } = new ObservableCollection<SimpleVecmLagDefinition>();
    }
}
