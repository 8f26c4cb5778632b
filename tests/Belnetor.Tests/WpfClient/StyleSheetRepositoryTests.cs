/*
 * Tests the style sheet repository against the data server supplied by DataServerFixture. The
 * constructor builds remote storage, a settings repository with the style sheet settings
 * registered, and a document upgrade over an empty Unity container. One converter and one
 * application information object are shared by the repository and by every style sheet built here.
 * One test saves a sheet, makes it the default and reads it back. The other saves chart properties
 * through StyleSheetController, applies the saved file to a chart, and checks the undo commit and
 * the recently used list.
 */
using Belnetor.Tests.Communication;
using Unity;
using Xunit;
using ZallaRen;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Stylesheet;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Logging;
using ZallaRen.FileStorage;
using ZallaRen.FileStorage.Remote;
using ZallaRen.Settings2;
using ZallaRen.Unity;
using ZallaRen.WpfClient.Modules.StyleSheet;
using ZallaRen.WpfClient.ViewModels;
using StyleSheetTarget = ZallaRen.AnalyticsProperties.Stylesheet.StyleSheetTarget;

namespace Belnetor.Tests.WpfClient;

/// <summary>
/// A style sheet saved in the user's style sheet folder on the server and made the default is the
/// one that new charts get.
/// </summary>
public sealed class StyleSheetRepositoryTests : IClassFixture<DataServerFixture>
{
    private readonly StyleSheetRepository m_repository;
    /// <summary>
    /// This single converter goes to the repository, the upgrade, the controller and each style
    /// sheet, so all of them read and write with the same instance.
    /// </summary>
    private readonly IConverter m_converter = new Converter(NullLogger.Instance);
    private readonly IApplicationInformation m_applicationInformation = new ApplicationInformationBase("Belnetor", "belnetor", "help");
    private readonly DocumentUpgrade m_upgrade;

    public StyleSheetRepositoryTests(DataServerFixture server)
    {
        var connector = DataServerFixture.CreateConnector(server.Configuration());
        var storage = new StorageRepository(new RemoteStorageProvider(connector, new ProviderConfigurationSource(DataServerFixture.CreateFileLoader(connector))));
        var settings = new SettingsRepository(null, NullLogger.Instance);
        settings.RegisterSetting<IStyleSheetRepositorySettings, StyleSheetRepositorySettings>(null, [], null);
        m_upgrade = new DocumentUpgrade(new UnityContainerAdapter(new UnityContainer()), m_converter);
        m_repository = new StyleSheetRepository(storage, settings, m_converter, m_upgrade, m_applicationInformation, () => new DocumentStringStore());
    }

    [Fact]
    public async Task TheStyleSheetSavedAndMadeDefaultIsLoadedAsTheDefault()
    {
        // A fresh store is expected to have no default style sheet yet.
        Assert.Null(await m_repository.LoadDefaultStyleSheet(CancellationToken.None));

        // The chart is a TimeChart; the loaded sheet is expected to return its properties under
        // the SeriesChart target.
        var chart = new AnalysisProperties(Guid.Empty, ImmutableSearchTree<string, object>.Empty.Add("Analysis", "TimeChart").Add("DefaultFontFamily", "Georgia"));
        var styleSheet = new AnalysisStyleSheet(new[] { chart }, m_converter, m_upgrade, m_applicationInformation, () => new DocumentStringStore());
        // The test expects exactly one directory, the user's folder, and names the file after the
        // font, with the style sheet extension.
        var path = (await m_repository.ListDirectories(false)).Single().Path.Combine("Georgia" + WellKnownFileExtensions.StyleSheet);
        await m_repository.Save(path, styleSheet, CancellationToken.None);
        // Setting the path as DefaultStyleSheet is what LoadDefaultStyleSheet is expected to
        // follow when it reads the sheet back.
        m_repository.DefaultStyleSheet = path;

        var loaded = await m_repository.LoadDefaultStyleSheet(CancellationToken.None);
        Assert.True(loaded.GetProperties(StyleSheetTarget.SeriesChart).Properties.TryGetValue("DefaultFontFamily", out var font));
        Assert.Equal("Georgia", font);
    }

    /// <summary>
    /// Records the applied sheet and whether an undo transaction was committed; the explicit
    /// interface BeginUndoTransaction returns this object itself as the transaction, so Commit sets
    /// Committed.
    /// </summary>
    private sealed class Chart : IStyleSheetTarget, IUndoTransactionTarget, IUndoTransaction
    {
        public AnalysisStyleSheet? Applied { get; private set; }
        public bool Committed { get; private set; }
        public void ApplyAnalysisStyleSheet(AnalysisStyleSheet styleSheet, bool unpinProperties, bool excludeVariables) => Applied = styleSheet;
        public void ApplyAnalysisStyleSheetToAllChartsInDocument(AnalysisStyleSheet styleSheet, bool unpinProperties, bool excludeVariables, IEnumerable<Guid>? excludeCharts = null) => Applied = styleSheet;
        public bool SupportsPinnedProperties => false;
        public ManuscriptViewModelUndoTransaction BeginUndoTransaction(string? description = null) => new(this, description);
        public bool IsUpdatingFromCalculationResult => false;
        IUndoTransaction IUndoTransactionSource.BeginUndoTransaction(string description) => this;
        public void Commit() => Committed = true;
        public void Dispose() { }
    }

    /// <summary>
    /// Keeps state and settings in memory only: Save and ResetDefaultStyleSheet do nothing, and the
    /// list limit is fixed at 10.
    /// </summary>
    private sealed class State : IStyleSheetState, IStyleSheetSettings
    {
        public string DefaultStyleSheet { get; set; } = null!;
        public IList<Mri> MostRecentlyUsedStyleSheets { get; } = new List<Mri>();
        public int SelectedStyleSheetDirectoryIndex { get; set; }
        public int MaxNumberOfStyleSheetsInList => 10;
        public void ResetDefaultStyleSheet() { }
        public void Save() { }
    }

    [Fact]
    public async Task TheChartStylesSavedAsAStyleSheetAreAppliedFromItsFile()
    {
        var state = new State();
        // The same object serves as both the state and the settings of the recently used service.
        var recent = new MostRecentlyUsedStyleSheetService(state, state);
        var controller = new StyleSheetController(m_repository, recent, null!, m_converter, m_upgrade, m_applicationInformation, () => new DocumentStringStore());
        var chart = new AnalysisProperties(Guid.Empty, ImmutableSearchTree<string, object>.Empty.Add("Analysis", "TimeChart").Add("DefaultFontFamily", "Verdana"));
        var path = (await m_repository.ListDirectories(false)).Single().Path.Combine("Verdana" + WellKnownFileExtensions.StyleSheet);

        await controller.SaveStyleSheet(path, new[] { chart }, CancellationToken.None);
        var target = new Chart();
        // The sheet is applied from the file just saved, so the font checked below has been
        // written to storage and read back.
        await controller.ApplyStyleSheetFromUri(target, path, CancellationToken.None);

        Assert.True(target.Applied!.GetProperties(StyleSheetTarget.SeriesChart).Properties.TryGetValue("DefaultFontFamily", out var font));
        Assert.Equal("Verdana", font);
        // Applying is expected to run inside a committed undo transaction and to put the path
        // first in the recently used list.
        Assert.True(target.Committed);
        Assert.Equal(path, recent.StyleSheets.First().Value);
    }
}
