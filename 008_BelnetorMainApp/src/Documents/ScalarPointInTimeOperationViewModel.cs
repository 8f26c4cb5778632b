/*
 * Exposes only the Date of a ScalarOperation for a single point-in-time view, reading and writing
 * BaseOperation directly. A reported Date change is raised again under the same name after the
 * inherited handling.
 */
using ZallaRen.AnalyticsProperties.Analyses.Scalar.Operations;
using ZallaRen.Common.Entities;

namespace Belnetor.MainApp.Documents
{
    public sealed class ScalarPointInTimeOperationViewModel : ScalarOperationViewModel
    {
        public ScalarPointInTimeOperationViewModel(ScalarOperation baseOperation)
            : base(baseOperation)
        {
        }

        protected override void OnBaseOperationPropertyChanged(string propertyName)
        {
            base.OnBaseOperationPropertyChanged(propertyName);

            if (propertyName == "Date")
            {
                OnPropertyChanged(propertyName);
            }
        }

        public PointInTime Date
        {
            get { return BaseOperation.Date; }
            set { BaseOperation.Date = value; }
        }
    }
}
