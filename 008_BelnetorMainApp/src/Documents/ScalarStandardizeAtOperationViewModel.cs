/*
 * Wraps a ScalarOperation for the standardize-at view, adding no properties or notifications to
 * those inherited.
 */
using ZallaRen.AnalyticsProperties.Analyses.Scalar.Operations;

namespace Belnetor.MainApp.Documents
{
    public sealed class ScalarStandardizeAtOperationViewModel : ScalarOperationViewModel
    {
        public ScalarStandardizeAtOperationViewModel(ScalarOperation baseOperation)
            : base(baseOperation)
        {
        }
    }
}
