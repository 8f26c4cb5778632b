/*
 * Holds an observable Min and Max bound for a comparable type, both stored as manuscript
 * properties. Derived restrictions call the base AddUpdateCallback so both bounds stay observed.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using ZallaRen.AnalyticsProperties.Analyses.PersistenceInfrastructure;
using ZallaRen.AnalyticsProperties.Analyses.PersistenceInfrastructure.Generator;
using System;

namespace ZallaRen.AnalyticsProperties.Analyses
{
    [GenerateLoadRecordMethod]
    [GenerateApplyVariablesMethod]
    public abstract partial class RangeRestriction<T> : VariableRestriction where T : IComparable<T>
    {
        [ObservableProperty]
        [property: ManuscriptProperty(nameof(Min))]
        private T min;

        [ObservableProperty]
        [property: ManuscriptProperty(nameof(Max))]
        private T max;

        /// <summary>
        /// The callback runs on a change to either bound.
        /// </summary>
        public override void AddUpdateCallback(Action action)
        {
            this.Observe(nameof(this.Min), action);
            this.Observe(nameof(this.Max), action);
        }
    }
}
