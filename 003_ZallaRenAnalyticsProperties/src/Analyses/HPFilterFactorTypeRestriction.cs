using ZallaRen.AnalyticsProperties.Analyses.PersistenceInfrastructure.Generator;

namespace ZallaRen.AnalyticsProperties.Analyses
{
    [GenerateLoadRecordMethod]
    [GenerateApplyVariablesMethod]
    public sealed partial class HPFilterFactorTypeRestriction : EnumRestriction<Smoothing.HPFilterFactorType>
    {
    }
}
