/*
 * Exposes the Periods, PeriodsSource and Method settings of a ScalarOperation to a
 * performance-back view, with each getter and setter passing straight through to BaseOperation so
 * no state is kept here. When the base hook reports a change, the inherited handling runs first,
 * and then a matching name is raised again as this view model's own notification so bindings
 * refresh.
 */
using ZallaRen.AnalyticsProperties.Analyses.Performance;
using ZallaRen.AnalyticsProperties.Analyses.Scalar.Operations;

namespace Belnetor.MainApp.Documents
{
    public sealed class ScalarPerformanceBackOperationViewModel : ScalarOperationViewModel
    {
        public ScalarPerformanceBackOperationViewModel(ScalarOperation baseOperation)
            : base(baseOperation)
        {
        }

        protected override void OnBaseOperationPropertyChanged(string propertyName)
        {
            // The inherited handling is called first so that whatever the base class does for
            // shared members is not skipped by this override.
            base.OnBaseOperationPropertyChanged(propertyName);

            // Only these names are re-raised; other changes on the operation do not
            // refresh the view.
            if ((propertyName == "Periods") || (propertyName == "PeriodsSource") || (propertyName == "Method"))
            {
                OnPropertyChanged(propertyName);
            }
        }

        public int Periods
        {
            get { return BaseOperation.Periods; }
            set { BaseOperation.Periods = value; }
        }

        public string PeriodsSource
        {
            get { return BaseOperation.PeriodsSource; }
            set { BaseOperation.PeriodsSource = value; }
        }

        public PerformanceMethod Method
        {
            get { return BaseOperation.Method; }
            set { BaseOperation.Method = value; }
        }
    }
}
