/*
 * Wraps an observable list of series matrix order definitions, exposed read-only under the
 * ManuscriptChannelsProperty attribute.
 */
using System.Collections.ObjectModel;

namespace ZallaRen.AnalyticsProperties.Analyses.SeriesMatrix;

public partial class SeriesMatrixOrderDefinitions : PropertyChangedBase
{
    [ManuscriptChannelsProperty]
    public ObservableCollection<SeriesMatrixOrderDefinition> Order { get; } = new ObservableCollection<SeriesMatrixOrderDefinition>();
}
