using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.Common.Collections;

namespace Belnetor.MainApp.Documents.Lists;

/// <summary>
/// Describes a list of channels where changes in the list 
/// can be wrapped with an undo transaction
/// </summary>
public interface IListChannelsOwner : IUndoTransactionSource
{
	/// <summary>
	/// The observeable channels
	/// </summary>
	MultipleChangeObservableCollection<ListChannelProperties> Channels { get; }

	/// <summary>
	/// Returns the channel key from the supplied entity expression using the rules from the model business logic
	/// </summary>
	/// <param name="expression">An expression as parsed from a formatted channel name</param>
	/// <returns>The channel key</returns>
	string? GetKeyFromEntity(string expression);

    /// <summary>
    /// Returns the immutable list channel type. Returns null if the underlying list document does not support list type.
    /// </summary>
    string? ListType { get; }
}
