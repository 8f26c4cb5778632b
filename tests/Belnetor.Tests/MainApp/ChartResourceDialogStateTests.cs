using Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels;
using Belnetor.Tests.Communication;
using Unity;
using Xunit;
using ZallaRen;
using ZallaRen.AnalyticsProperties.PublishedAssets;
using ZallaRen.Common.Enums;
using ZallaRen.Settings2;
using ZallaRen.WpfClient.Modules.PublishedAsset;
using ZallaRen.WpfClient.Utilities;
using MemoryRegistry = Belnetor.Tests.Core.SettingsTests.MemoryRegistry;

namespace Belnetor.Tests.MainApp;

/// <summary>
/// The chart resource dialog keeps the publish profile last chosen in its registry state; the
/// profile is written and read through the converter that the library's module initializer
/// registers (none is registered here).
/// </summary>
public sealed class ChartResourceDialogStateTests
{
    [Fact]
    public async Task TheSelectedPublishProfileIsSavedAndReadBack()
    {
        var user = new MemoryRegistry(SettingsUtilities.UserRegistryName);
        var settings = CommunicationRegistrationTests.CreateContainer(user).Resolve<ISettingsRepository>();
        var key = RegistryHelper.FormatApplicationStateRegistryKey("MainApp", "AnalyticsActivity\\CreatePublishedAssetDialog");
        settings.RegisterRegistrySetting<CreateChartResourceDialogState, CreateChartResourceDialogState>(nameof(CreateChartResourceViewModel), true, key);
        var profile = new PublishProfileSetting("Slides", false, [new PublishProfileSizeItem("Wide", 1280, 720, ChartSizeUnit.Pixel)], 1);

        var state = await settings.Load<CreateChartResourceDialogState>(nameof(CreateChartResourceViewModel));
        state.SelectedProfile = profile;
        await settings.Save(state, nameof(CreateChartResourceViewModel), SaveOptions.None);

        Assert.StartsWith("<pp>", (string)user.Keys[key]["SelectedProfile"]);
        Assert.Equal(profile, (await settings.Load<CreateChartResourceDialogState>(nameof(CreateChartResourceViewModel))).SelectedProfile);
    }
}
