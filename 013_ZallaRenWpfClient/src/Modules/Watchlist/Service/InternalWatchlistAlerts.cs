/*
 * Builds the start page's list of alerted items from watchlist item ids. An item shows only when
 * it is alerted and its stored alert actions ask for the start page. Item details and actions are
 * loaded off the foreground thread. Each method then awaits the foreground scheduler before
 * touching Items, and Activate lets bound views know, through IsActive, that the list has been
 * filled.
 */
#nullable enable

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using ZallaRen.Utilities.Async;

namespace ZallaRen.WpfClient.Modules.Watchlist.Service
{
	/// <summary>
	/// The alerted watchlist items whose alert actions ask to be shown on the start page, each with
	/// the id of its watchlist; changed on the foreground thread, as the start page binds to it.
	/// </summary>
	public sealed class InternalWatchlistAlerts : IInternalWatchlistAlerts, IInternalWatchlistAlertsHandler
	{
		private readonly IWatchlistRepositoryService m_repositoryService;
		private readonly IAlertActionsRepository m_actionsRepository;
		private readonly IForeground m_foreground;

		public InternalWatchlistAlerts(IWatchlistRepositoryService repositoryService, IAlertActionsRepository actionsRepository, IForeground foreground)
		{
			m_repositoryService = repositoryService;
			m_actionsRepository = actionsRepository;
			m_foreground = foreground;
		}

		public event PropertyChangedEventHandler? PropertyChanged;

		public ObservableCollection<(IWatchlistItemDetails, string)> Items { get; } = new ObservableCollection<(IWatchlistItemDetails, string)>();

		public bool IsActive { get; private set; }

		/// <summary>
		/// Details load one item at a time. Only after that does the list change, and only the
		/// entries of this watchlist are swapped, so other watchlists' entries stay.
		/// </summary>
		public async Task ReplaceItems(List<string> itemIds, string repositoryId)
		{
			var shown = new List<IWatchlistItemDetails>();
			foreach (var itemId in itemIds)
			{
				if (await LoadIfShown(itemId, repositoryId).ConfigureAwait(false) is { } details)
				{
					shown.Add(details);
				}
			}

			await m_foreground.TaskScheduler;
			// The matches are copied first, because removing from an ObservableCollection while
			// enumerating it would throw.
			foreach (var old in Items.Where(i => i.Item2 == repositoryId).ToList())
			{
				Items.Remove(old);
			}
			foreach (var details in shown)
			{
				Items.Add((details, repositoryId));
			}
		}

		public async Task UpdateItem(string itemId, string repositoryId)
		{
			var details = await LoadIfShown(itemId, repositoryId).ConfigureAwait(false);
			await m_foreground.TaskScheduler;
			// Removal is by item id across all watchlists, so an item that stops being shown
			// disappears, and one that is still shown is added back once.
			RemoveFromItems(itemId);
			if (details != null)
			{
				Items.Add((details, repositoryId));
			}
		}

		public async void RemoveItem(string itemId)
		{
			await m_foreground.TaskScheduler;
			RemoveFromItems(itemId);
		}

		public void Activate()
		{
			IsActive = true;
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsActive)));
		}

		private void RemoveFromItems(string itemId)
		{
			foreach (var old in Items.Where(i => i.Item1.Id == itemId).ToList())
			{
				Items.Remove(old);
			}
		}

		private async Task<IWatchlistItemDetails?> LoadIfShown(string itemId, string repositoryId)
		{
			var details = await m_repositoryService.LoadWatchlistItemDetails(repositoryId, itemId).ConfigureAwait(false);
			// A non-alerted item returns before its actions are read; an item with no stored
			// actions also gives null.
			if (!details.IsAlerted)
			{
				return null;
			}
			var actions = await m_actionsRepository.LoadActions(itemId).ConfigureAwait(false);
			return actions is { ShowOnStartPage: true } ? details : null;
		}
	}
}
