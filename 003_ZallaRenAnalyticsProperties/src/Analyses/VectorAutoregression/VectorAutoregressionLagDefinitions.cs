/*
 * Collects vector autoregression lag definitions in one observable list. The attribute ties
 * together the record type, the ObservableCollection record-set type and the Lags property through
 * typeof and nameof. Its four CreateVariable entries mirror the element class's entries. The class
 * is not sealed, unlike the simple lag collection.
 */
using System;
using System.Collections.ObjectModel;
using ZallaRen.Common;
namespace ZallaRen.AnalyticsProperties.Analyses.VectorAutoregression
{

    [AnalysisIdentity(
        @"VectorAutoregressionLagDefinitions",
        "Vector autoregression lag definitions",
        @"Vector autoregression lag definition",
        NamespaceResourceId = @"ZallaRen.AnalyticsProperties.Analyses.VectorAutoregression.Documentation.VectorAutoregressionLagDefinitions.xhtml",
        Version = "1.25.109.0",
        RecordType = typeof(VectorAutoregressionLagDefinition),
        RecordSetType = typeof(ObservableCollection<VectorAutoregressionLagDefinition>),
        RecordPropertyName = nameof(Lags))]
    [CreateVariable(0, VariableTypeEnum.String, null)]
    [CreateVariable(1, VariableTypeEnum.Boolean, null)]
    [CreateVariable(2, VariableTypeEnum.Boolean, null)]
    [CreateVariable(3, VariableTypeEnum.Integer, null)]
    public partial class VectorAutoregressionLagDefinitions : PropertyChangedBase
    {
        /// <summary>
        /// The reference is read-only and created once, so add and remove items rather than
        /// assigning a new list.
        /// </summary>
        [ManuscriptChannelsProperty()]
        public ObservableCollection<VectorAutoregressionLagDefinition> Lags { get; } = new ObservableCollection<VectorAutoregressionLagDefinition>();
    }
}
