/*
 * Holds the observable list of title components. The property is get-only and initialised once, so
 * callers change the list's contents rather than replacing it.
 */
using System.Collections.ObjectModel;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
#nullable enable
namespace ZallaRen.AnalyticsProperties.Analyses.Scalar;
public partial class ScalarTitleComponents : PropertyChangedBase
{
  [global::ZallaRen.AnalyticsProperties.ManuscriptChannelsProperty]
  public global::System.Collections.ObjectModel.ObservableCollection<global::ZallaRen.AnalyticsProperties.Analyses.Scalar.ScalarTitleComponent> TitleComponents { get; } = new global::System.Collections.ObjectModel.ObservableCollection<global::ZallaRen.AnalyticsProperties.Analyses.Scalar.ScalarTitleComponent>();
}
// ScalarTitleComponents
