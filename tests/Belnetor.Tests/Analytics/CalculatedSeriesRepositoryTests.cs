/*
 * Round-trips calculated series documents through a CalculatedSeriesRepository backed by the data
 * server of DataServerFixture: each test saves a document, loads it back through a factory and
 * deletes it. The repository sits over a remote storage provider and a Unity container holding the
 * services registered in the constructor. OneSeriesDocument plays the data model. On save it
 * writes fixed XML whose exposed series names carry the prefix the repository passes in. On load
 * it keeps what the repository hands it, so the tests can check how the repository names and keys
 * the series.
 */
using System.Xml.Linq;
using Belnetor.Tests.Communication;
using Unity;
using Xunit;
using ZallaRen;
using ZallaRen.AccountSettings;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.CalculatedSeries;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties.ContainerUtilities;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using ZallaRen.DataSeries;
using ZallaRen.FileStorage;
using ZallaRen.FileStorage.Remote;
using ZallaRen.Utilities;

namespace Belnetor.Tests.Analytics;

/// <summary>
/// A calculated series document stored in the server's file store under its folder's series
/// prefix and read back into a data model through the calculated series load data.
/// </summary>
public sealed class CalculatedSeriesRepositoryTests : IClassFixture<DataServerFixture>
{
    /// <summary>
    /// Taken from the data model and analysis tree types rather than written out, so the XML below
    /// stays in the namespaces those types use.
    /// </summary>
    private static readonly XNamespace Cs = CalculatedSeriesDataModel.CalculatedSeriesXmlNamespace;
    private static readonly XNamespace Tree = AnalysisPropertiesTree.DocumentXmlNamespace;

    private readonly CalculatedSeriesRepository m_repository;

    /// <summary>
    /// One file loader feeds both the provider configuration and the serializer's attribute source.
    /// That one configuration serves both the storage provider and the repository.
    /// </summary>
    public CalculatedSeriesRepositoryTests(DataServerFixture server)
    {
        var connector = DataServerFixture.CreateConnector(server.Configuration());
        var files = DataServerFixture.CreateFileLoader(connector);
        var configuration = new ProviderConfigurationSource(files);
        var container = new UnityContainer();
        container.RegisterInstance<IApplicationInformation>(new ApplicationInformationBase("Belnetor", "belnetor", "help"));
        container.RegisterType<IAccountRoleSource, AllTrueAccountRoleSource>();
        container.RegisterType<IDocumentStringStore, DocumentStringStore>();
        container.RegisterInstance<ILogger>(NullLogger.Instance);
        container.RegisterInstance<IMetaAttributeSerializer>(new MetaAttributeSerializer(new DictionaryAttributeCollectionSource(files), new Converter(NullLogger.Instance), NullLogger.Instance));
        m_repository = new CalculatedSeriesRepository(new StorageRepository(new RemoteStorageProvider(connector, configuration)), configuration, container);
    }

    /// <summary>
    /// Writes what a document of one exposed series writes (or of as many analyses that publish
    /// it under the same name); keeps what it is loaded with.
    /// </summary>
    private sealed class OneSeriesDocument : ICalculatedSeriesDataModel
    {
        /// <summary>
        /// Set by LoadFromData; stays null until the repository loads into this instance.
        /// </summary>
        public CalculatedSeriesDataModel.ManuscriptLoadData? Loaded;
        /// <summary>
        /// How many ExposedSeries entries SaveToXmlDocument writes, all under the same name.
        /// </summary>
        public int Analyses = 1;

        /// <summary>
        /// The prefix reaches the XML only through PrimName, so what the repository passes here
        /// decides the primary name a later load sees. Entry i gets an analysis id whose first
        /// field is i and a Unit meta attribute of USD. The analysis tree holds a single node.
        /// </summary>
        public Task<XDocument> SaveToXmlDocument(string seriesPrefix) => Task.FromResult(new XDocument(
            new XElement(Cs + "CalculatedSeries",
                new XElement(ManuscriptDataModel.DocumentXmlNamespace + "Analyses",
                    new XElement(Tree + "AnalysisSettings"),
                    new XElement(Tree + "AnalysisTree", new XElement(Tree + "Node", new XAttribute(Tree + "Id", Guid.Empty)))),
                new XElement(Cs + "ExposedSeriesList", Enumerable.Range(0, Analyses).Select(i => new XElement(Cs + "ExposedSeries",
                    new XElement(Cs + "AnalysisId", new Guid(i, 0, 0, new byte[8])),
                    new XElement(Cs + "ChannelId", "out"),
                    new XElement(SeriesSerializer.SeriesNamespace + "meta",
                        new XElement(SeriesSerializer.SeriesNamespace + "attr", new XAttribute(SeriesSerializer.SeriesNamespace + "name", "Unit"), "USD")),
                    new XElement(Cs + "PrimName", seriesPrefix + "growth")))))));

        /// <summary>
        /// Records both arguments in one tuple assignment: the load data in Loaded and the name in
        /// DocumentName, where the tests read them.
        /// </summary>
        public void LoadFromData(CalculatedSeriesDataModel.ManuscriptLoadData data, string documentName) => (Loaded, DocumentName) = (data, documentName);

        public string DocumentName { get; set; } = "";
        /// <summary>
        /// These members throw, so any call the repository makes to them during Save or Load comes
        /// out as an exception.
        /// </summary>
        public bool HasAnyCalculatedSeriesInManuscriptProperties() => throw new NotSupportedException();
        public Task WaitForCalculations(CalculationContext calculationContext) => throw new NotSupportedException();
        public (Series? Series, string? UserFriendlyErrorMessage) GetCalculatedSeries(string name, CalculationResultSnapshot snapshot) => throw new NotSupportedException();
        public (IEntity? Entity, string? UserFriendlyErrorMessage) GetEntity(string name, CalculationResultSnapshot snapshot) => throw new NotSupportedException();
        public IEntity GetStoredEntity(string name) => throw new NotSupportedException();
        public void RemoveSeries(string name) => throw new NotSupportedException();
        public int NumberOfSeries => throw new NotSupportedException();
        public ManuscriptDataModel ManuscriptDataModel => throw new NotSupportedException();
        public bool IsManuscriptLoadDataEqual(CalculatedSeriesDataModel.ManuscriptLoadData data) => throw new NotSupportedException();
    }

    [Fact]
    public async Task StoredDocumentIsReadBackWithItsSeriesUnderTheFolderPrefix()
    {
        var path = new Mri("quanovel://remoteprivatefilestore/private/calculatedseries/GDP.mbndcalc");

        await m_repository.Save(path, new OneSeriesDocument(), CancellationToken.None);
        // Exists is checked against the server right after saving, before any load.
        Assert.True(await m_repository.Exists(path, CancellationToken.None));

        // The factory hands the repository a fresh document to fill; the cast holds because this
        // factory is where the loaded document comes from.
        var read = (OneSeriesDocument)await m_repository.Load(path, null, () => new OneSeriesDocument(), CachePreference.DownloadIfExpired, CancellationToken.None);
        Assert.Equal("GDP", read.DocumentName);
        // Exactly one entry, for the one series written under PrimName.
        var info = Assert.Single(read.Loaded!.Info);
        // The key is the name with the prefix taken off, while the entity keeps the full prefixed
        // primary name and the channel id read from the XML.
        Assert.Equal(("growth", "ih:mb:calc:gdp:growth", "out"), (info.Key, info.Value.Entity.PrimaryName, info.Value.ChannelId));
        // The meta element written on save comes back as the entity's meta attributes.
        Assert.Equal("USD", info.Value.Entity.MetaAttributes.GetFirstValue<string>("Unit"));

        // Deleting and checking Exists again shows the file is gone and leaves no file of this
        // test on the server.
        await m_repository.Delete(path, CancellationToken.None);
        Assert.False(await m_repository.Exists(path, CancellationToken.None));
    }

    /// <summary>
    /// Two exposed series share the name growth. The load keeps one entry per name, and the later
    /// entry in the list wins.
    /// </summary>
    [Fact]
    public async Task SeriesPublishedUnderOneNameByTwoAnalysesLoadsAsTheLastOne()
    {
        var path = new Mri("quanovel://remoteprivatefilestore/private/calculatedseries/Twice.mbndcalc");
        await m_repository.Save(path, new OneSeriesDocument { Analyses = 2 }, CancellationToken.None);

        var read = (OneSeriesDocument)await m_repository.Load(path, null, () => new OneSeriesDocument(), CachePreference.DownloadIfExpired, CancellationToken.None);
        // Deleted before the assertions, so the stored file is removed even when an assertion
        // below fails.
        await m_repository.Delete(path, CancellationToken.None);

        var info = Assert.Single(read.Loaded!.Info);
        // The kept entry is the second one written, with i = 1.
        Assert.Equal(("growth", new Guid(1, 0, 0, new byte[8])), (info.Key, info.Value.AnalysisId));
    }
}
