/*
 * Binds the Date and Method of a ScalarOperation for a performance-to-date view, forwarding both
 * properties to BaseOperation without caching. Changes reported for Date or Method are raised
 * again under the same names after the inherited handling. The class is left unsealed, and the
 * range variant extends it.
 */
using ZallaRen.AnalyticsProperties.Analyses.Performance;
using ZallaRen.AnalyticsProperties.Analyses.Scalar.Operations;
using ZallaRen.Common.Entities;

namespace Belnetor.MainApp.Documents
{
    public class ScalarPerformanceToDateOperationViewModel : ScalarOperationViewModel
    {
        public ScalarPerformanceToDateOperationViewModel(ScalarOperation baseOperation)
            : base(baseOperation)
        {
        }

        protected override void OnBaseOperationPropertyChanged(string propertyName)
        {
            base.OnBaseOperationPropertyChanged(propertyName);

            // The view-model property names match the operation's names one to one, so no mapping
            // is needed.
            if ((propertyName == "Date") || (propertyName == "Method"))
            {
                OnPropertyChanged(propertyName);
            }
        }

        public PointInTime Date
        {
            get { return BaseOperation.Date; }
            set { BaseOperation.Date = value; }
        }

        public PerformanceMethod Method
        {
            get { return BaseOperation.Method; }
            set { BaseOperation.Method = value; }
        }
    }
}
