/*
 * Presents the calculation range of a ScalarOperation as RangeStart and RangeEnd, forwarding each
 * to CalculationRangeStart and CalculationRangeEnd on BaseOperation. The view-model names differ
 * from the operation's, so change notifications are translated rather than passed on unchanged.
 */
using ZallaRen.AnalyticsProperties.Analyses.Scalar.Operations;
using ZallaRen.Common.Entities;

namespace Belnetor.MainApp.Documents
{
    public sealed class ScalarRangeOperationViewModel : ScalarOperationViewModel
    {
        public ScalarRangeOperationViewModel(ScalarOperation baseOperation)
            : base(baseOperation)
        {
        }

        protected override void OnBaseOperationPropertyChanged(string propertyName)
        {
            base.OnBaseOperationPropertyChanged(propertyName);

            // Raising the operation's own name would not reach bindings on RangeStart, so a
            // CalculationRangeStart change is sent on as a RangeStart notification, and the same
            // holds for the end.
            if (propertyName == "CalculationRangeStart")
            {
                OnPropertyChanged("RangeStart");
            }
            else if (propertyName == "CalculationRangeEnd")
            {
                OnPropertyChanged("RangeEnd");
            }
        }

        public PointInTime RangeStart
        {
            get { return BaseOperation.CalculationRangeStart; }
            set { BaseOperation.CalculationRangeStart = value; }
        }

        public PointInTime RangeEnd
        {
            get { return BaseOperation.CalculationRangeEnd; }
            set { BaseOperation.CalculationRangeEnd = value; }
        }
    }
}
