/*
 * Registers an empty property class for vector autoregression channels under AnalysisIdentity.
 */
using ZallaRen.Common;
namespace ZallaRen.AnalyticsProperties.Analyses.VectorAutoregression
{

    /// <summary>
    /// Unlike the lag definition attributes here, this one gives no Version and no CreateVariable
    /// entries.
    /// </summary>
    [AnalysisIdentity(
        @"VectorAutoregressionChannelProperties",
        "Vector autoregression channel properties",
        @"This class contains properties that identify a series as a lag in a vector autoregression",
        NamespaceResourceId = @"ZallaRen.AnalyticsProperties.Analyses.VectorAutoregression.Documentation.VectorAutoregressionChannelProperties.xhtml")]
    public class VectorAutoregressionChannelProperties : PropertyChangedBase
    {
    }
}
