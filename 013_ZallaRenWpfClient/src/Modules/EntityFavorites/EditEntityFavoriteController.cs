using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ZallaRen.Collections;
using ZallaRen.Common;
using ZallaRen.FileStorage;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Modules.CommonDialogs;
using ZallaRen.WpfClient.Infrastructure;

namespace ZallaRen.WpfClient.Modules.EntityFavorites
{
	/// <summary>
	/// Adds entities to the favourites at a location that the user picks in a small code-built
	/// dialog: the top of a settings location of the favourites repository or one of its favourite
	/// folders, the given repository and folder first. The entities are kept under the key of
	/// their entity type, TimeSeries, in the folder picked (none at the top).
	/// </summary>
	public sealed class EditEntityFavoriteController : IEditEntityFavoriteController
	{
		private const string FavoritesKey = "TimeSeries";

		private readonly IRemoteSettingsRepository<IFavoriteSettings> m_repository;
		private readonly IProgressTrackerController m_progressTracker;
		private readonly IModalDialogHost m_dialogHost;
		private readonly IErrorSink m_errorSink;

		public EditEntityFavoriteController(IRemoteSettingsRepository<IFavoriteSettings> repository, IProgressTrackerController progressTracker, IModalDialogHost dialogHost, IErrorSink errorSink)
		{
			m_repository = repository;
			m_progressTracker = progressTracker;
			m_dialogHost = dialogHost;
			m_errorSink = errorSink;
		}

		public void ShowDialog(IReadOnlyCollection<string> entities, string repositoryId, string locationId)
		{
			m_errorSink.TryCatch(() =>
			{
				var settings = m_progressTracker.Await(m_repository.LoadSettings(), null, "Loading favorites");
				var locations = settings.SelectMany(s => s.Second.Folders.Values.OrderBy(f => f.Name)
					.Select(f => new Location(s.First, f.Id, s.First.Description + " / " + f.Name))
					.Prepend(new Location(s.First, null, s.First.Description))).ToList();

				var list = new ComboBox { ItemsSource = locations, DisplayMemberPath = nameof(Location.Text), Margin = new Thickness(8), MinWidth = 300 };
				list.SelectedItem = locations.FirstOrDefault(l => l.Directory.Id == repositoryId && l.FolderId == locationId) ?? locations.FirstOrDefault();
				var buttons = CommonDialogController.Buttons(out var ok);
				var panel = new StackPanel();
				panel.Children.Add(new TextBlock { Text = "Add " + entities.Count + " series to the favorites in:", Margin = new Thickness(8, 8, 8, 0) });
				panel.Children.Add(list);
				panel.Children.Add(buttons);
				var dialog = new Dialog { Title = "Add to favorites", Content = panel, SizeToContent = SizeToContent.WidthAndHeight, ResizeMode = ResizeMode.NoResize };
				ok.Click += (sender, args) => dialog.DialogResult = list.SelectedItem != null;

				if (m_dialogHost.ShowDialog(dialog) == true && list.SelectedItem is Location location)
					m_progressTracker.Await(m_repository.PerformRepositoryAction(location.Directory, s => Add(s.Second, entities, location.FolderId)), null, "Saving favorites");
			});
		}

		/// <summary>
		/// Puts each entity in the folder (an entity already a favourite moves there).
		/// </summary>
		private static bool Add(IFavoriteSettings settings, IEnumerable<string> entities, string folderId)
		{
			var favorites = settings.Favorites.TryGetValue(FavoritesKey, out var map) ? map : ImmutableMap<string, EntityFavorite>.Empty;
			foreach (var entity in entities)
				favorites = favorites.AddOrReplace(entity, new EntityFavorite(entity, folderId));
			settings.Favorites = settings.Favorites.AddOrReplace(FavoritesKey, favorites);
			return true;
		}

		private sealed record Location(IDirectoryItem Directory, string FolderId, string Text);
	}
}
