using System;
using System.Collections.ObjectModel;
using System.Linq;
using ZallaRen.Settings2;
using ZallaRen.WpfClient.Modules.ExportChart.ViewModel;

namespace ZallaRen.WpfClient.Modules.ExportChart
{
	/// <summary>
	/// The stored export favorites, and whether the default favorites have been taken in. The
	/// settings keep plain values, so each favorite is stored in its written form
	/// (<see cref="ExportFavoriteTypeConverter"/>); a change to the list is stored at once.
	/// </summary>
	public class ExportFavoriteSettings : SettingsBase
	{
		private static readonly ExportFavoriteTypeConverter Converter = new();
		private ObservableCollection<ExportFavorite>? m_favorites;

		[Setting(false)]
		public bool HasImportedDefaultFavorites
		{
			get => GetValue<bool>();
			set => SetValue(value);
		}

		public ObservableCollection<ExportFavorite> Favorites
		{
			get
			{
				if (m_favorites == null)
				{
					m_favorites = new ObservableCollection<ExportFavorite>((StoredFavorites ?? Array.Empty<string>())
						.Select(s => (ExportFavorite)Converter.ConvertFromInvariantString(s)!));
					m_favorites.CollectionChanged += (s, e) => StoredFavorites = m_favorites.Select(f => Converter.ConvertToInvariantString(f)!).ToArray();
				}
				return m_favorites;
			}
		}

		[Setting]
		private string[]? StoredFavorites
		{
			get => GetValue<string[]?>();
			set => SetValue(value);
		}
	}
}
