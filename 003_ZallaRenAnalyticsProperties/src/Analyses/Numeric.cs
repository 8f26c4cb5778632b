using ZallaRen.AnalyticsProperties.Analyses.PersistenceInfrastructure;
using ZallaRen.AnalyticsProperties.Analyses.PersistenceInfrastructure.Generator;
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.Text.Json.Serialization;

namespace ZallaRen.AnalyticsProperties.Analyses
{
    [GenerateLoadRecordMethod]
    [GenerateApplyVariablesMethod]
    public partial class IntegerRestriction : RangeRestriction<int>
    {
        [ObservableProperty]
        [property: ManuscriptProperty(nameof(StepLength), Default = 1)]
        private int stepLength = 1;

        public override void AddUpdateCallback(Action action)
        {
            // Replaces the range override and observes only StepLength, so Min and Max changes no
            // longer trigger the action.
            this.Observe(nameof(this.StepLength), action);
        }
    }

    [GenerateLoadRecordMethod]
    [GenerateApplyVariablesMethod]
    public partial class DecimalRestriction : RangeRestriction<double>
    {
        [ObservableProperty]
        [property: ManuscriptProperty(nameof(StepLength), Default = 0.5)]
        private double stepLength = 0.5;

        public override void AddUpdateCallback(Action action)
        {
            // Observes only StepLength, as in IntegerRestriction; Min and Max changes do not reach
            // the action.
            this.Observe(nameof(this.StepLength), action);
        }
    }
}
