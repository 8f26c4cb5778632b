using ZallaRen.AnalyticsProperties.Analyses.PersistenceInfrastructure.Generator;

namespace ZallaRen.AnalyticsProperties.Analyses
{
    [GenerateLoadRecordMethod]
    [GenerateApplyVariablesMethod]
    public sealed partial class RateOfChangeMethodRestriction : EnumRestriction<RateOfChange.RateOfChangeMethod>
    {
    }

    [GenerateLoadRecordMethod]
    [GenerateApplyVariablesMethod]
    public sealed partial class RateOfChangeModeRestriction : EnumRestriction<RateOfChange.RateOfChangeMode>
    {
    }
}
