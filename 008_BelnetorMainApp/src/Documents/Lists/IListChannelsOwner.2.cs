using ZallaRen.Analytics;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.Common.Collections;

namespace Belnetor.MainApp.Documents.Lists;

/// <summary>
/// Owns a list's channels; changes are grouped for undo.
/// </summary>
public interface IListChannelsOwner : IUndoTransactionSource
{
    MultipleChangeObservableCollection<ListChannelProperties> Channels { get; }

    /// <summary>
    /// Gets the name of the list type (e.g., "DataLibrary"). For diagnostic logging.
    /// </summary>
    string ListType { get; }

    /// <summary>
    /// Maps an expression to the key used for a list entry.
    /// </summary>
    string GetKeyFromEntity(string expression);
}
