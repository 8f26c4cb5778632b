/*
 * Turns a spreadsheet formula into a series name and resolves that name through the provider as
 * the program's container registers it. CreateProvider fills a container with settings, fixed
 * cache policies, a clock and a logger. It lets the default registration add the provider,
 * resolves it by the storage descriptor's provider name and configures it with the same
 * descriptor. One test follows a formula to the name, to the entity's meta attributes, and to a
 * value download that fails without a terminal session. The other checks that an unknown trailing
 * part is reported by name.
 */
using ZallaRen;
using ZallaRen.Analytics;
using ZallaRen.Analytics.Providers.Talrotro;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Communication.Cache;
using ZallaRen.DataSeries;
using ZallaRen.Settings2;
using ZallaRen.Utilities;
using Unity;
using Xunit;

namespace Belnetor.Tests.Providers;

// A Talrotro formula of an Excel sheet made into a series name, and that name read by the provider.
public sealed class TalrotroSeriesProviderTests
{
    /// <summary>
    /// Every policy name gets a policy of that name with the fixed value 15, synchronously and
    /// asynchronously alike, so no policy settings have to be stored.
    /// </summary>
    private sealed class FixedPolicies : ICachePolicyManager
    {
        public CachePolicy FindCachePolicy(string cachePolicyName) => new(cachePolicyName, 15);
        public Task<CachePolicy> FindCachePolicyAsync(string cachePolicyName) => Task.FromResult(FindCachePolicy(cachePolicyName));
    }

    // Resolved as the programs register it, with its named metadata cache.
    private static ISeriesProvider CreateProvider()
    {
        // The item memory cache settings are registered before the provider is registered and
        // resolved, so its named metadata cache finds them.
        var settings = new SettingsRepository(null, NullLogger.Instance);
        settings.RegisterSetting<IItemMemoryCacheConfiguration, ItemMemoryCacheConfiguration>(null, [],
            new Dictionary<string, object> { { "MaxCacheItems", 10 }, { "RetainWeakReferences", false } });
        var container = new UnityContainer();
        container.RegisterInstance<ISettingsRepository>(settings);
        container.RegisterInstance<ICachePolicyManager>(new FixedPolicies());
        container.RegisterInstance<IClock>(new Clock());
        container.RegisterInstance<ILogger>(NullLogger.Instance);
        DefaultTalrotroSeriesProviderRegistration.Register(container);
        // Configure must follow Resolve before any load, and it takes the same descriptor whose
        // provider name chose the registration.
        var provider = container.Resolve<ISeriesProvider>(ClientSeriesProviderManager.TalrotroStorageDescriptor.ProviderName);
        provider.Configure(ClientSeriesProviderManager.TalrotroStorageDescriptor);
        return provider;
    }

    [Fact]
    public async Task AFormulaBecomesASeriesNameWhoseSecurityFieldAndOverridesTheProviderReads()
    {
        // Only the security, the field and PER=w reach the name: the colon inside the security
        // comes out doubled, while the start date, the empty end date and DAYS=a are left out.
        string name = TalrotroExcelParser.Assemble(TalrotroExcelParser.ParseAndProcess("=BDH(\"IBM:US Equity\",\"PX_OPEN\",\"1/1/2020\",\"\",\"PER=w\",\"DAYS=a\")"));
        Assert.Equal("ih:bl:IBM::US Equity:PX_OPEN:PER=w", name);

        var provider = CreateProvider();
        var request = new[] { new ItemRequest(new ItemIdentifier(name)) };
        var meta = (await Assert.Single(provider.LoadEntitiesAsync(request, CalculationContext.RootInstance, CancellationToken.None))).Result().MetaAttributes;
        // The doubled colon is read back as a single one, and the override follows the field after
        // a comma.
        Assert.Equal("IBM:US Equity PX_OPEN, PER=w", meta.GetFirstValue<string>("Description"));
        Assert.True(meta.GetFirstValue<bool>("TalrotroDisableCopy"));

        // The values need a terminal session, which this machine has not.
        Assert.NotNull((await Assert.Single(provider.LoadSeriesAsync(request, CalculationContext.RootInstance, CancellationToken.None))).DownloadError);
    }

    [Fact]
    public async Task APartAfterTheFieldThatIsNoOverrideIsAnError()
    {
        // "weekly" stands after the field without the KEY=value form of PER=w, so loading the
        // entity fails and the error message quotes that part.
        var request = new[] { new ItemRequest(new ItemIdentifier("ih:bl:IBM US Equity:PX_OPEN:weekly")) };

        var result = await Assert.Single(CreateProvider().LoadEntitiesAsync(request, CalculationContext.RootInstance, CancellationToken.None));

        Assert.Contains("weekly", result.DownloadError.Message);
    }
}
