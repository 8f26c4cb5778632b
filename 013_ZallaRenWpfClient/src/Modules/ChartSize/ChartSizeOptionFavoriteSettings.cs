using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using ZallaRen.Common.Enums;
using ZallaRen.Settings2;
using ZallaRen.WpfClient.Chart;

namespace ZallaRen.WpfClient.Modules.ChartSize
{
	/// <summary>
	/// The stored copy-special favorites, and whether the default favorites have been taken in. The
	/// settings keep plain values, so each favorite is stored as one line; a change to the list is
	/// stored at once.
	/// </summary>
	public class ChartSizeOptionFavoriteSettings : SettingsBase, IChartSizeOptionFavoriteSettings
	{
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
					m_options = new ObservableCollection<ChartSizeOptionsFavorite>((StoredOptions ?? Array.Empty<string>()).Select(Parse));
					m_options.CollectionChanged += (s, e) => StoredOptions = m_options.Select(Format).ToArray();
				}
				return m_options;
			}
		}

		/// <summary>
		/// Per favorite, tab separated: name, size, size in its unit, unit, clipboard formats, copy as link.
		/// </summary>
		[Setting]
		private string[]? StoredOptions
		{
			get => GetValue<string[]?>();
			set => SetValue(value);
		}

		private static string Format(ChartSizeOptionsFavorite favorite)
			=> string.Join('\t', favorite.Name, FormatSize(favorite.Size), FormatSize(favorite.SizeInUnits), favorite.Unit, favorite.Formats, favorite.CopyAsLink);

		private static ChartSizeOptionsFavorite Parse(string line)
		{
			var parts = line.Split('\t');
			return new ChartSizeOptionsFavorite
			{
				Name = parts[0],
				Size = ParseSize(parts[1]),
				SizeInUnits = ParseSize(parts[2]),
				Unit = Enum.Parse<ChartSizeUnit>(parts[3]),
				Formats = Enum.Parse<ChartClipboardFormats>(parts[4]),
				CopyAsLink = bool.Parse(parts[5]),
			};
		}

		private static string FormatSize(Size size) => size.IsEmpty ? string.Empty : string.Create(CultureInfo.InvariantCulture, $"{size.Width}x{size.Height}");

		private static Size ParseSize(string text)
		{
			if (text.Length == 0)
				return Size.Empty;
			var values = text.Split('x');
			return new Size(double.Parse(values[0], CultureInfo.InvariantCulture), double.Parse(values[1], CultureInfo.InvariantCulture));
		}
	}
}
