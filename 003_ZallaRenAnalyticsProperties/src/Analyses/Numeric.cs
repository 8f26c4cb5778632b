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
            // Keeps the range observation of Min and Max and also observes StepLength.
            base.AddUpdateCallback(action);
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
            // Keeps the range observation of Min and Max and also observes StepLength, as in
            // IntegerRestriction.
            base.AddUpdateCallback(action);
            this.Observe(nameof(this.StepLength), action);
        }
    }
}
