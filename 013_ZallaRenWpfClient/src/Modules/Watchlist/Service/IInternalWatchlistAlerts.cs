/*
 * Exposes alerted item details, each paired with a string, in an observable collection, together
 * with a change-notifying IsActive flag.
 */
#nullable enable

using System.Collections.ObjectModel;
using System.ComponentModel;

namespace ZallaRen.WpfClient.Modules.Watchlist.Service
{
	public interface IInternalWatchlistAlerts : INotifyPropertyChanged
	{
		ObservableCollection<(IWatchlistItemDetails, string)> Items { get; }
		bool IsActive { get; }
	}
}
