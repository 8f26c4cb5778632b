using Belnetor.Tests.Communication;
using Unity;
using Xunit;
using ZallaRen.AnalyticsProperties.PublishedAssets;
using ZallaRen.Common;
using ZallaRen.Common.Enums;
using ZallaRen.Settings2;
using ZallaRen.WpfClient.Modules.PublishedAsset;
using ZallaRen.WpfClient.Utilities;
using MemoryRegistry = Belnetor.Tests.Core.SettingsTests.MemoryRegistry;

namespace Belnetor.Tests.WpfClient;

/// <summary>
/// The publish profiles that the chart resource dialogs load, registered as the programs register
/// them: the list that callers change in place, saved and read back.
/// </summary>
public sealed class ServiceSettingsTests
{
    private readonly ISettingsRepository m_settings;

    public ServiceSettingsTests()
    {
        m_settings = CommunicationRegistrationTests.CreateContainer(new MemoryRegistry(SettingsUtilities.UserRegistryName)).Resolve<ISettingsRepository>();
        m_settings.RegisterRegistrySetting<IPublishProfileSettings, PublishProfileSettings>(false, RegistryHelper.FormatApplicationStateRegistryKey("Common", "PublishProfiles"));
    }

    [Fact]
    public async Task PublishProfilesChangedInPlaceAreSavedAndReadBack()
    {
        var profile = new PublishProfileSetting("Slides", false, [new PublishProfileSizeItem("Wide", 1280, null, ChartSizeUnit.Pixel)], 1);
        var profiles = await m_settings.Load<IPublishProfileSettings>();
        profiles.Items.Add(profile);
        await m_settings.Save(profiles);

        Assert.Equal([profile], (await m_settings.Load<IPublishProfileSettings>()).Items);
    }
}
