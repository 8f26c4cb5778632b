using ZallaRen.AnalyticsProperties.PublishedAssets;
using ZallaRen.Common.Enums;
using ZallaRen.WpfClient.Modules.PublishedAsset;
using Xunit;

namespace Belnetor.Tests.WpfClient;

public class PublishProfileSettingTests
{
    // A selection stored in the dialog state comes back as a new instance; the profile lists find
    // it again by value, sizes compared item by item.
    [Fact]
    public void AStoredProfileEqualsItsReloadedCopyAndWidthProfilesHaveNoHeight()
    {
        PublishProfileSetting Load(bool useCurrentSize) =>
            new("Slides", useCurrentSize, new[] { new PublishProfileSizeItem("Wide", 1280, null, ChartSizeUnit.Pixel) }, 1);

        var profiles = new List<PublishProfileSetting> { Load(false) };

        Assert.Equal(Load(false), profiles.FirstOrDefault(p => p == Load(false)));
        Assert.NotEqual(Load(false), Load(true));
        Assert.True(Load(false).IsWidth);
        Assert.False(new PublishProfileSetting("None", false, Array.Empty<PublishProfileSizeItem>(), 1).IsWidth);
    }
}
