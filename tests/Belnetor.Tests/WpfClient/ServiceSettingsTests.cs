using Unity;
using Xunit;
using ZallaRen.AnalyticsProperties.PublishedAssets;
using ZallaRen.Common;
using ZallaRen.Common.Enums;
using ZallaRen.Common.Logging;
using ZallaRen.Settings2;
using ZallaRen.Unity;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.Controls.FontPickerControl;
using ZallaRen.WpfClient.Modules.ExcelProvider;
using ZallaRen.WpfClient.Modules.PublishedAsset;
using ZallaRen.WpfClient.Settings;
using ZallaRen.WpfClient.Utilities;
using MemoryRegistry = Belnetor.Tests.Core.SettingsTests.MemoryRegistry;

namespace Belnetor.Tests.WpfClient;

/// <summary>
/// The settings that the chart resource dialogs, the analytics documents, the font favourites and
/// the Excel add-in load, registered as the programs register them: their defaults, a value that
/// the machine's key fixes, and the lists that callers change in place, saved and read back.
/// </summary>
public sealed class ServiceSettingsTests
{
    private readonly MemoryRegistry m_machine = new(SettingsUtilities.MachineRegistryName);
    private readonly SettingsRepository m_settings;

    public ServiceSettingsTests()
    {
        var container = new UnityContainer();
        container.RegisterInstance<IRegistryAccessor>(SettingsUtilities.UserRegistryName, new MemoryRegistry(SettingsUtilities.UserRegistryName));
        container.RegisterInstance<IRegistryAccessor>(SettingsUtilities.MachineRegistryName, m_machine);
        m_settings = new SettingsRepository(new UnityContainerAdapter(container), NullLogger.Instance);
        m_settings.RegisterRegistrySetting<IAmplifyConfiguration, AmplifyConfiguration>(true, "Amplify");
        m_settings.RegisterRegistrySetting<IAnalyticsSettings, AnalyticsSettings>(true, RegistryHelper.FormatApplicationStateRegistryKey("MainApp", "AnalyticsActivity\\Settings"));
        m_settings.RegisterRegistrySetting<IPublishProfileSettings, PublishProfileSettings>(false, RegistryHelper.FormatApplicationStateRegistryKey("Common", "PublishProfiles"));
        m_settings.RegisterRegistrySetting<IInternationalExcelLetterSettings, InternationalExcelLetterSettings>(false, "InternationalLetters");
        m_settings.RegisterRegistrySetting<IFontFavoriteSettings, FontFavoriteSettings>(false, RegistryHelper.FormatApplicationStateRegistryKey("MainApp", nameof(FontFavoriteSettings)), null);
    }

    [Fact]
    public async Task TheSettingsLoadWithTheirDefaultsAndTheMachinesValues()
    {
        m_machine.Keys["Amplify"] = new() { { "AmplifyUrl", "https://publish.example" } };

        var amplify = await m_settings.Load<IAmplifyConfiguration>();
        var letters = await m_settings.Load<IInternationalExcelLetterSettings>();

        Assert.Equal("https://publish.example", amplify.AmplifyUrl);
        Assert.Equal(SeriesProviderSourceMaskFlags.InternalRestricted, amplify.AmplifyRestrictedDataFlags);
        Assert.True((await m_settings.Load<IAnalyticsSettings>()).ChartWarningEnabled);
        Assert.Equal(("R", "C"), (letters.InternationalRowLetter, letters.InternationalColumnLetter));
    }

    [Fact]
    public async Task PublishProfilesAndFontCountsChangedInPlaceAreSavedAndReadBack()
    {
        var profile = new PublishProfileSetting("Slides", false, [new PublishProfileSizeItem("Wide", 1280, null, ChartSizeUnit.Pixel)], 1);
        var profiles = await m_settings.Load<IPublishProfileSettings>();
        profiles.Items.Add(profile);
        await m_settings.Save(profiles);
        var fonts = await m_settings.Load<IFontFavoriteSettings>();
        fonts.RatedFontFavorites["Georgia"] = 3;
        await m_settings.Save(fonts);

        Assert.Equal([profile], (await m_settings.Load<IPublishProfileSettings>()).Items);
        Assert.Equal(3, (await m_settings.Load<IFontFavoriteSettings>()).RatedFontFavorites["Georgia"]);
    }
}
