/*
 * Extends the performance-to-date view model with the end of the calculation range and a flag for
 * the rate-of-change function. Date and Method notifications still come from the parent class, and
 * a CalculationRangeEnd change is raised as RangeEnd.
 */
using ZallaRen.AnalyticsProperties.Analyses.Scalar.Operations;
using ZallaRen.Common.Entities;

namespace Belnetor.MainApp.Documents
{
    public sealed class ScalarRangePerformanceToDateOperationViewModel : ScalarPerformanceToDateOperationViewModel
    {
        public ScalarRangePerformanceToDateOperationViewModel(ScalarOperation baseOperation)
            : base(baseOperation)
        {
        }

        protected override void OnBaseOperationPropertyChanged(string propertyName)
        {
            base.OnBaseOperationPropertyChanged(propertyName);

            if (propertyName == "CalculationRangeEnd")
            {
                OnPropertyChanged("RangeEnd");
            }
        }

        public bool IsRateOfChange
        {
            get { return BaseOperation.Function == ScalarFunction.RateOfChangeSince; }
        }

        public PointInTime RangeEnd
        {
            get { return BaseOperation.CalculationRangeEnd; }
            // The value is written only when it compares unequal with the current end, so setting
            // the same end again leaves the operation untouched.
            set { if (value != RangeEnd) BaseOperation.CalculationRangeEnd = value; }
        }
    }
}
