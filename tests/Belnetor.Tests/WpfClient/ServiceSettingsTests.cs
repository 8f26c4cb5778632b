using Unity;
using Xunit;
using ZallaRen.AnalyticsProperties.PublishedAssets;
using ZallaRen.Common;
using ZallaRen.Common.Enums;
using ZallaRen.Common.Logging;
using ZallaRen.Settings2;
using ZallaRen.Unity;
using ZallaRen.Utilities;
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
    private readonly SettingsRepository m_settings;

    public ServiceSettingsTests()
    {
        var container = new UnityContainer();
        container.RegisterInstance<IRegistryAccessor>(SettingsUtilities.UserRegistryName, new MemoryRegistry(SettingsUtilities.UserRegistryName));
        container.RegisterInstance<IRegistryAccessor>(SettingsUtilities.MachineRegistryName, new MemoryRegistry(SettingsUtilities.MachineRegistryName));
        m_settings = new SettingsRepository(new UnityContainerAdapter(container), NullLogger.Instance);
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
