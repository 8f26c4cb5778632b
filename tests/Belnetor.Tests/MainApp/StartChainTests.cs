using System.Collections.Generic;
using System.Linq;
using Xunit;
using ZallaRen.Common.Enums;
using ZallaRen.Common.Logging;
using ZallaRen.Settings2;
using ZallaRen.WpfClient.Modules.ExportChart;
using ZallaRen.WpfClient.Modules.ExportChart.ViewModel;

namespace Belnetor.Tests.MainApp;

/// <summary>
/// What the main application's start does after sign-in: the default export favorites are taken
/// in once (the user's own and those the user removed stay as they are), and again only when forced.
/// </summary>
public sealed class StartChainTests
{
    [Fact]
    public void DefaultExportFavoritesAreTakenInOnce()
    {
        var settingsRepository = new SettingsRepository(null, NullLogger.Instance);
        settingsRepository.RegisterSetting<ExportFavoriteSettings, ExportFavoriteSettings>(null, [], null);
        var settings = settingsRepository.Load<ExportFavoriteSettings>().Result;
        var loader = new DefaultExportFavoritesLoader(settings);

        loader.LoadDefaults(false);
        var defaults = settings.Favorites.ToList();
        settings.Favorites.RemoveAt(0);
        settings.Favorites.Add(new ExportFavorite("Mine", ImageExportFormat.Png, 100, 50, ChartSizeUnit.Pixel));
        loader.LoadDefaults(false);

        Assert.NotEmpty(defaults);
        Assert.Equal(defaults.Skip(1).Append(settings.Favorites.Last()), settings.Favorites);

        loader.LoadDefaults(true);

        Assert.Equal(defaults.Count + 1, settings.Favorites.Count);
        Assert.Contains(defaults[0], settings.Favorites);
    }
}
