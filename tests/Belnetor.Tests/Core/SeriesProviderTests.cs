/*
 * Runs the series provider manager and series catalog against a Unity container that registers one
 * test provider. The manager takes its built-in and default descriptors from the Manager subclass
 * and resolves provider types by the name a descriptor gives. It saves the user's descriptors to a
 * file in a temporary folder through a byte-inverting protector. Each test builds fresh managers
 * over that same file, so a later manager reads what an earlier one saved.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Unity;
using Unity.Lifetime;
using ZallaRen;
using ZallaRen.Browse.TreeModel;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.DataSeries;
using ZallaRen.Providers;
using ZallaRen.Settings2;
using ZallaRen.Unity;
using ZallaRen.Utilities;
using Xunit;

namespace Belnetor.Tests.Core;

// The series providers as a client registers them: the manager resolves them by descriptor, keeps
// the user's ones in its file, and the series catalog sends prefixed names to them.
public sealed class SeriesProviderTests : IDisposable
{
    /// <summary>
    /// xUnit makes a new instance per test, so each test gets its own folder, and Dispose removes
    /// it with its contents.
    /// </summary>
    private readonly string m_directory = Directory.CreateTempSubdirectory("providers").FullName;

    private readonly IUnityContainer m_container = new UnityContainer();

    public SeriesProviderTests()
    {
        // One adapter for the container serves every resolve of IResolver.
        m_container.RegisterType<IResolver, UnityContainerAdapter>(new ContainerControlledLifetimeManager());
        m_container.RegisterInstance<ILogger>(NullLogger.Instance);
        // The name matches the type name in the "mo" descriptor; "NotInstalledProvider" has no
        // registration at all.
        m_container.RegisterType<ISeriesProvider, MonthlyProvider>("MonthlyProvider");
    }

    public void Dispose() => Directory.Delete(m_directory, true);

    /// <summary>
    /// Every manager points at the same providers.config in this test's folder.
    /// </summary>
    private Manager CreateManager() => new(m_container.Resolve<IResolver>(), Path.Combine(m_directory, "providers.config"));

    [Fact]
    public async Task A_prefixed_name_loads_from_its_provider_and_the_others_stay_with_the_server()
    {
        // No entity loader is given, so only names that carry a provider prefix are requested
        // here.
        var catalog = new SeriesCatalog(null!, new EntityDataToSeriesConverter()) { Providers = CreateManager() };

        // The "mo" part of the name picks the provider registered under that prefix.
        var series = await Assert.Single(catalog.LoadSeriesAsync(new[] { new ItemRequest("ih:mo:abc") }, CalculationContext.RootInstance, CancellationToken.None));
        // The same catalog also serves revision histories through ISeriesWithRevisionsCatalog.
        var history = await Assert.Single(((ISeriesWithRevisionsCatalog)catalog).LoadSeriesAsync(new[] { new ItemRequest("ih:mo:abc") }, CalculationContext.RootInstance, CancellationToken.None));

        Assert.Equal("ih:mo:abc", series.Result().PrimaryName);
        Assert.Equal(new[] { 1.0, 2.0, 3.0 }, series.Result().Observations.Select(v => v.Value));
        // The history's head holds the same three observations the provider returns.
        Assert.Equal(3, (await history.Result().GetHead())!.Observations.Count);
        // "MO" in capitals finds the "mo" provider, and the description comes from its descriptor.
        Assert.True(catalog.Providers!.TryGetBrowseProvider("MO", out var browse));
        Assert.Equal("Monthly", browse.Description);
        // No descriptor has the prefix "nn".
        Assert.False(catalog.Providers.TryGetSeriesProvider("nn", out _));
    }

    [Fact]
    public void The_users_providers_are_saved_and_a_provider_that_is_not_registered_is_disabled()
    {
        var manager = CreateManager();
        // The plain list leaves out "xx", whose provider type is not registered; passing true
        // includes it.
        Assert.Equal(new[] { "mo" }, manager.GetDescriptors().Select(d => d.Prefix));
        Assert.Equal(new[] { "mo", "xx" }, manager.GetDescriptors(true).Select(d => d.Prefix));

        // The update's list takes the place of the defaults: "xx" is gone after reloading and the
        // built-in "mo" stays.
        manager.Update(new[] { new SeriesProviderDescriptor("MonthlyProvider", "m2", "Second", false, "second.xml") });

        var reloaded = CreateManager().GetDescriptors(true);
        Assert.Equal(new[] { "mo", "m2" }, reloaded.Select(d => d.Prefix));
        Assert.Equal("second.xml", reloaded.Last().ConfigurationPath);
        // The saved file does not begin with '<', so it is not written as plain XML text.
        Assert.NotEqual("<", File.ReadAllText(Path.Combine(m_directory, "providers.config"))[..1]);
    }

    /// <summary>
    /// Adds "mo" as a built-in provider and "xx" as a default whose type nothing registers.
    /// </summary>
    private sealed class Manager(IResolver resolver, string path) : SeriesProviderManager(NullLogger.Instance, resolver, new Configuration(path),
        new ZallaRen.AnalyticsProperties.Services.ErrorSink(), new FileOnDisk(), new ReversingProtector())
    {
        protected override void AddAdditionalBuiltInProviders(IDictionary<string, SeriesProviderDescriptor> descriptors) =>
            descriptors.Add("mo", new SeriesProviderDescriptor("MonthlyProvider", "mo", "Monthly", true));

        protected override void PopulateDefaultProviders(IDictionary<string, SeriesProviderDescriptor> descriptors) =>
            descriptors.Add("xx", new SeriesProviderDescriptor("NotInstalledProvider", "xx", "Not installed", false));
    }

    private sealed record Configuration(string ConfigPath) : ISeriesProviderManagerConfiguration;

    /// <summary>
    /// Inverting every bit twice gives back the input, so Unprotect only has to call Protect again.
    /// </summary>
    private sealed class ReversingProtector : IDataProtector
    {
        public byte[] Protect(byte[] value) => value.Select(b => (byte)~b).ToArray();

        public byte[] Unprotect(byte[] value) => Protect(value);
    }

    /// <summary>
    /// Returns three monthly values from January to March 2024 for any name; entities and trees
    /// throw because the tests never ask for them.
    /// </summary>
    private sealed class MonthlyProvider(ILogger logger) : BrowseProviderBase(logger)
    {
        protected override IEnumerable<Task<DownloadResult<Series>>> LoadSeriesAsyncOverride(IEnumerable<ItemRequest> names, CalculationContext calculationContext, CancellationToken cancellationToken) =>
            names.Select(n => Task.FromResult(DownloadResult.Create(new Series(n.Name.Name, SeriesCatalog.MakeSeriesNameWithPrefix(n.Name.NameWithoutPrefix, this),
                new[] { 1.0, 2.0, 3.0 }.Select((v, i) => (new DateTime(2024, i + 1, 1), new ObservationValue(v))), new MetaAttributeCollection().MakeReadOnly()), DownloadItemCacheStatus.Miss)));

        protected override IEnumerable<Task<DownloadResult<IEntity>>> LoadEntitiesAsyncOverride(IEnumerable<ItemRequest> names, CalculationContext calculationContext, CancellationToken cancellationToken) =>
            throw new NotSupportedException();

        protected override Task<INavigationTree> LoadTreeOverride(string name, CachePreference cachePreference, WebRequestContext requestContext, CancellationToken cancellationToken) =>
            throw new NotSupportedException();
    }
}
