using System.Linq;
using ZallaRen.Common.Enums;
using ZallaRen.WpfClient.Modules.ExportChart.ViewModel;

namespace ZallaRen.WpfClient.Modules.ExportChart
{
	/// <summary>
	/// Adds the default export favorites to the stored ones, once: a favorite of the same name that
	/// the user has is kept. With <c>force</c> the defaults are added again even when they were
	/// taken in before (those the user removed come back).
	/// </summary>
	public sealed class DefaultExportFavoritesLoader
	{
		private static readonly ExportFavorite[] Defaults =
		{
			new("Web (800 x 600 pixels)", ImageExportFormat.Png, 800, 600, ChartSizeUnit.Pixel),
			new("Web, scalable (800 x 600 pixels)", ImageExportFormat.Svg, 800, 600, ChartSizeUnit.Pixel),
			new("Document (160 x 100 mm)", ImageExportFormat.Emf, 160, 100, ChartSizeUnit.Millimeter),
		};

		private readonly ExportFavoriteSettings m_settings;

		public DefaultExportFavoritesLoader(ExportFavoriteSettings settings)
		{
			m_settings = settings;
		}

		public void LoadDefaults(bool force)
		{
			if (m_settings.HasImportedDefaultFavorites && !force)
				return;

			foreach (var favorite in Defaults.Where(d => m_settings.Favorites.All(f => f.Name != d.Name)))
				m_settings.Favorites.Add(favorite);
			m_settings.HasImportedDefaultFavorites = true;
		}
	}
}
