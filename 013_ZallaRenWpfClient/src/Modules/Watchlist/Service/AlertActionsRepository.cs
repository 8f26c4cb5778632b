/*
 * Keeps alert actions per watchlist item id in one JSON file. Every public call goes through Use,
 * which loads the whole dictionary the first time it is needed, applies a lambda to it and, for
 * the changing calls, rewrites the full file. A one-slot semaphore lets only one call at a time
 * touch the dictionary or the file.
 */
#nullable enable

using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Unity;
using ZallaRen.Utilities;

namespace ZallaRen.WpfClient.Modules.Watchlist.Service
{
	/// <summary>
	/// Keeps the alert actions of the watchlist items of this user in a file beside the other
	/// local data of the application, keyed by item id.
	/// </summary>
	public sealed class AlertActionsRepository : IAlertActionsRepository
	{
		private readonly string m_filePath;
		private readonly SemaphoreSlim m_lock = new SemaphoreSlim(1, 1);
		private Dictionary<string, WatchlistAlertActions>? m_actions;

		/// <summary>
		/// Unity builds the repository through this constructor, which puts the file under the
		/// local application data folder.
		/// </summary>
		[InjectionConstructor]
		public AlertActionsRepository()
			: this(Path.Combine(PathUtilities.ExpandSpecialFolders("${LocalApplicationData}")!, "Quanovel Financial", "WatchlistAlertActions.json"))
		{
		}

		public AlertActionsRepository(string filePath)
		{
			m_filePath = filePath;
		}

		public Task<bool> AnyActions() => Use(actions => actions.Count > 0, false);

		public Task<WatchlistAlertActions?> LoadActions(string id) =>
			Use(actions => actions.TryGetValue(id, out var action) ? action : null, false);

		public Task SaveActions(string id, WatchlistAlertActions action) => Use(actions => actions[id] = action, true);

		/// <summary>
		/// Remove and Clear still rewrite the file, even when the id is absent or the dictionary is
		/// already empty.
		/// </summary>
		public Task RemoveActions(string id) => Use(actions => actions.Remove(id), true);

		public Task CleanActions() => Use(actions => { actions.Clear(); return true; }, true);

		private async Task<T> Use<T>(System.Func<Dictionary<string, WatchlistAlertActions>, T> action, bool save)
		{
			await m_lock.WaitAsync().ConfigureAwait(false);
			try
			{
				// Loaded once and then kept in memory. A missing file or a JSON null gives an
				// empty dictionary. If reading throws, the field stays null, so the next call
				// tries the load again.
				if (m_actions == null)
				{
					m_actions = File.Exists(m_filePath)
						? JsonSerializer.Deserialize<Dictionary<string, WatchlistAlertActions>>(await File.ReadAllTextAsync(m_filePath).ConfigureAwait(false)) ?? new()
						: new();
				}
				var result = action(m_actions);
				if (save)
				{
					// The folder is created before every write, so the first save works even when
					// the folder does not exist yet.
					Directory.CreateDirectory(Path.GetDirectoryName(m_filePath)!);
					await File.WriteAllTextAsync(m_filePath, JsonSerializer.Serialize(m_actions)).ConfigureAwait(false);
				}
				return result;
			}
			finally
			{
				m_lock.Release();
			}
		}
	}
}
