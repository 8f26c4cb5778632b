using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ZallaRen.Settings2;

namespace ZallaRen.WpfClient.Modules.ChartSize
{
	/// <summary>
	/// The stored copy-special favorites, and whether the default favorites have been taken in. The
	/// settings keep plain values, so each favorite is stored in its written form
	/// (<see cref="ChartSizeOptionFavoriteTypeConverter"/>); a change to the list is stored at once.
	/// </summary>
	public class ChartSizeOptionFavoriteSettings : SettingsBase, IChartSizeOptionFavoriteSettings
	{
		private static readonly ChartSizeOptionFavoriteTypeConverter Converter = new();
		private ObservableCollection<ChartSizeOptionsFavorite>? m_options;

		[Setting(false)]
		public bool HasImportedDefaultFavorites
		{
			get => GetValue<bool>();
			set => SetValue(value);
		}

		public IList<ChartSizeOptionsFavorite> Options
		{
			get
			{
				if (m_options == null)
				{
					m_options = new ObservableCollection<ChartSizeOptionsFavorite>((StoredOptions ?? Array.Empty<string>()).Select(s => (ChartSizeOptionsFavorite)Converter.ConvertFromInvariantString(s)!));
					m_options.CollectionChanged += (s, e) => StoredOptions = m_options.Select(f => Converter.ConvertToInvariantString(f)!).ToArray();
				}
				return m_options;
			}
		}

		[Setting]
		private string[]? StoredOptions
		{
			get => GetValue<string[]?>();
			set => SetValue(value);
		}
	}
}
