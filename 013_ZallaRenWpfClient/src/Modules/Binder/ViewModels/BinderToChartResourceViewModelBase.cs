/*
 * Backs a dialog that saves charts as chart resource files. It loads publish size and width
 * profiles from settings, lists writable storage directories and their .mbndc files, works out
 * publish restrictions from the calculation result's source mask and the series identifiers, and
 * validates the title and save folder through IDataErrorInfo. Load fills the profile lists before
 * it applies the selections saved in State and lists directories. OnStateSet applies those
 * selections again, turns on writing later profile changes back into State, and expands the stored
 * directory path. Creating, editing or deleting a profile saves the settings, rebuilds both lists
 * and then restores the selections.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.PublishedAssets;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Enums;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Common.Utilities;
using ZallaRen.Communication;
using ZallaRen.Communication.Cache;
using ZallaRen.Communication.Download;
using ZallaRen.FileStorage;
using ZallaRen.Settings2;
using ZallaRen.Utilities;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.ChartSize;
using ZallaRen.WpfClient.Modules.ChartWidth;
using ZallaRen.WpfClient.Modules.ChartWidth.ViewModel;
using ZallaRen.WpfClient.Modules.FileStore.ViewModels;
using ZallaRen.WpfClient.Modules.PublishedAsset;
using ZallaRen.WpfClient.Settings;
using ZallaRen.WpfClient.Utilities;
using Belnetor.MainApp.Modules.AnalyticsActivity;
using Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels;
using ZallaRen.WpfClient.ViewModels;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace ZallaRen.WpfClient.Modules.Binder.ViewModels;

public partial class BinderToChartResourceViewModelBase : WindowViewModelBase<IDialogView<BinderToChartResourceViewModelBase>,
    BinderToChartResourceDialogState>, IDataErrorInfo
{
    /// <summary>
    /// Rebuilt by LoadProfiles: a leading "No profile" entry, then version 1 profiles whose first
    /// size has a height, plus profiles with no sizes.
    /// </summary>
    public ObservableCollection<PublishProfileSetting> SizeProfiles { get; } = new();

    /// <summary>
    /// Rebuilt by LoadProfiles: a leading "No profile" entry, then version 1 profiles whose first
    /// size has no height, plus profiles with no sizes.
    /// </summary>
    public ObservableCollection<PublishProfileSetting> WidthProfiles { get; } = new();
    private readonly IModalDialogHost m_modalDialogHost;
    private readonly IResolver m_resolver;
    private readonly IStorageRepository m_storageRepository;
    private readonly ISettingsRepository m_settings;
    private readonly IProgressTrackerController m_progressTracker;
    private readonly ILogger m_logger;
    private readonly Func<ChartSizeViewModel> m_chartSizeViewModelFactory;
    private readonly Func<ChartWidthViewModel> m_chartWidthViewModelFactory;
    private readonly IDefaultBrowser m_defaultBrowser;
    private readonly IAmplifyConfiguration m_amplifyConfig;
    private readonly IDownloadAndDeserialize m_downloadAndDeserialize;
    /// <summary>
    /// Stays false until OnStateSet has run. Until then, changes to either profile selection are
    /// not copied into State.
    /// </summary>
    private bool m_hasSetSelectedProfileFromState;
    /// <summary>
    /// Runs the file listing for the selected directory, and is cancelled when the selection is
    /// cleared.
    /// </summary>
    private readonly SingleTaskRunner m_singleTaskRunner = new();
    /// <summary>
    /// Names of the properties whose last validation returned an error. IsDataValid is true only
    /// while this set is empty.
    /// </summary>
    private readonly HashSet<string> m_validationErrors = new();
    /// <summary>
    /// Document references that are disposed when the dialog closes.
    /// </summary>
    private readonly ConcurrentBag<IDocumentReference> m_references = new();
    [ObservableProperty] private bool showSizeProfiles;

    [ObservableProperty] private bool showWidthProfiles;

    public BinderToChartResourceViewModelBase(
        IDialogView<BinderToChartResourceViewModelBase> view,
        IModalDialogHost modalDialogHost,
        IResolver resolver,
        IStorageRepository storageRepository,
        ISettingsRepository settings,
        IDownloadAndDeserialize downloadAndDeserialize,
        IProgressTrackerController progressTracker,
        IErrorSink errorSink,
        ILogger logger,
        DocumentKeepAlive documentKeepAlive,
        Func<ChartSizeViewModel> chartSizeViewModelFactory,
        Func<ChartWidthViewModel> chartWidthViewModelFactory,
        IShowHelpTopic showHelp,
        IDefaultBrowser defaultBrowser,
        IAmplifyConfiguration amplifyConfig,
        bool shouldHaveTitle,
        string? helpTopic = null)
        : base(view, "BinderToChartResourceViewModel", showHelp, helpTopic)
    {
        m_modalDialogHost = modalDialogHost;
        m_resolver = resolver;
        m_storageRepository = storageRepository;
        m_settings = settings;
        m_progressTracker = progressTracker;
        ErrorSink = errorSink;
        m_downloadAndDeserialize = downloadAndDeserialize;
        m_logger = logger;
        DocumentKeepAlive = documentKeepAlive;
        m_chartSizeViewModelFactory = chartSizeViewModelFactory;
        m_chartWidthViewModelFactory = chartWidthViewModelFactory;
        m_defaultBrowser = defaultBrowser;
        m_amplifyConfig = amplifyConfig;
        ShouldHaveTitle = shouldHaveTitle;
        // The view gets its model only after every field and property is assigned.
        view.Model = this;
    }

    /// <summary>
    /// Must run on the UI thread: VerifyAccess checks this, and ConfigureAwait(true) keeps the
    /// later steps on that thread.
    /// </summary>
    protected async Task Load()
    {
        TaskUtilities.VerifyAccess();

        // Profiles must be loaded first, because the select helpers only pick from the loaded
        // lists and fall back to the first entry when nothing matches.
        await LoadProfiles().ConfigureAwait(true);
        var selectedSizeProfile = State?.SelectedSizeProfile;
        if (selectedSizeProfile is not null)
        {
            SelectSizeProfile(selectedSizeProfile);
        }

        var selectedWidthProfile = State?.SelectedWidthProfile;
        if (selectedWidthProfile is not null)
        {
            SelectWidthProfile(selectedWidthProfile);
        }

        // Read-only directories are dropped, and each remaining one is wrapped with
        // DownloadIfExpired caching for its own listings.
        var directories = await m_storageRepository.ListDirectories(StorageGroup.ChartResource, CachePreference.DownloadIfOlder).ConfigureAwait(true);
        Directories = directories
            .Where(d => !d.IsReadOnly)
            .Select(d => new DirectoryViewModel(CachePreference.DownloadIfExpired, ErrorSink, true, m_resolver, d, m_progressTracker))
            .ToList();
        // A new array instance is never reference-equal to the old one, so the property change is
        // raised even though the segments are unchanged.
        ExpandPath = ExpandPath.ToArray(); // Reset the initial selection
    }

    /// <summary>
    /// Builds a size view model that offers one default item at currentSize. It is backed by a
    /// DummyPresentationSizeProvider rather than a presentation.
    /// </summary>
    protected ChartSizeViewModel CreateChartSizeViewModel(Size currentSize)
    {
        var vm = m_chartSizeViewModelFactory();
        vm.Initialize(
            new DummyPresentationSizeProvider(),
            new ChartSizeItem(
                "Default size",
                currentSize,
                "Application",
                true, true), false);
        return vm;
    }

    /// <summary>
    /// Builds a width view model that offers one default width of 1000 by 1000 millimetres, backed
    /// by a DummyPresentationSizeProvider.
    /// </summary>
    protected ChartWidthViewModel CreateChartWidthViewModel()
    {
        var vm = m_chartWidthViewModelFactory();
        vm.Initialize(
            new DummyPresentationSizeProvider(),
            new ChartWidth.ChartWidth(
                "Default width",
                1000, 1000,
                ChartSizeUnit.Millimeter,
                "Application",
                true, true), false);
        return vm;
    }

    /// <summary>
    /// Sources are tried in a fixed order. First come fixed-size time chart settings, converted
    /// from their unit to pixels, then fixed-size pie chart settings. Next is the active
    /// presentation's actual size, used only when both dimensions are positive, and last is 800 by
    /// 600. For example, a presentation that reports a width of 500 and a height of 0 falls through
    /// to 800 by 600.
    /// </summary>
    protected static Size GetCurrentSize(DataDocumentBase document, FullReadOnlyCalculationResult result)
    {
        if (result.InternalSettings is ChartPresentationSettings { Properties: TimeChartProperties { IsFixedSize: true } props })
        {
            return ChartSizeUnitConverter.TransformUnitToPixel(props.PresentationSizeInUnit, props.Unit);
        }

        if (result.InternalSettings is PieChartPresentationSettings { Properties: PieChartProperties { IsFixedSize: true } pieProps })
        {
            return ChartSizeUnitConverter.TransformUnitToPixel(pieProps.PresentationSizeInUnit, pieProps.Unit);
        }

        if (document.ManuscriptView.ActivePresentationViewModel is IPresentationViewModel ipvm &&
            ipvm.ActualHeight > 0 && ipvm.ActualWidth > 0)
        {
            return new Size(ipvm.ActualWidth, ipvm.ActualHeight);
        }

        return new Size(800, 600);
    }

    public override void OnClosing(CancelEventArgs e)
    {
        base.OnClosing(e);
        // Runs after the base closing logic and disposes every stored document reference.
        m_references.ForEach(r => r.Dispose());
    }

    /// <summary>
    /// True when any series name yields a provider, through TryGetCentralDatabaseProvider, that is
    /// neither "com" nor "doc", compared ignoring case. A null or empty collection gives false.
    /// </summary>
    public static bool AnyPrivateSeries(IReadOnlyCollection<string>? usedSeriesNames)
    {
        if (usedSeriesNames is not null)
        {
            return usedSeriesNames.Any(x => TryGetCentralDatabaseProvider(x, out var provider) &&
                                            !provider.Equals("com", StringComparison.OrdinalIgnoreCase) &&
                                            !provider.Equals("doc", StringComparison.OrdinalIgnoreCase));
        }

        return false;
    }

    /// <summary>
    /// For an in-house list identifier, the parsed prefix itself is the provider. For a plain
    /// in-house identifier, the prefix must be "mb", and the database part must split on
    /// ColonSeparator into at least two pieces with a non-empty first piece, which becomes the
    /// provider. For example, pieces ["abc", "s1"] give "abc", and ["", "s1"] give false. Any other
    /// identifier returns false with storage left null.
    /// </summary>
    private static bool TryGetCentralDatabaseProvider(string identifier, [NotNullWhen(true)] out string? storage)
    {
        storage = null;
        var inIdList = Identifier.IsInHouseList(identifier);
        if (Identifier.IsInHouse(identifier) || inIdList)
        {
            Identifier.ParsePrefix(identifier, out var prefix, out var databasePart);
            if (inIdList)
            {
                storage = prefix;
                return true;
            }

            if (!string.Equals(prefix, "mb", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            var database = databasePart.Split(StringConstants.ColonSeparator);
            if (database.Length < 2)
            {
                return false;
            }

            var databaseProvider = database[0];
            if (string.IsNullOrEmpty(databaseProvider))
            {
                return false;
            }

            storage = databaseProvider;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Only series that are not in-house are checked; if there are none, the result is true with no
    /// download. Otherwise their escaped identifiers are joined with semicolons into one
    /// GetEntityRestrictions query. The series are compliant only when no returned term has
    /// ShowWarning set.
    /// </summary>
    private async Task<bool> IsCompliant(IReadOnlyCollection<string> usedSeries)
    {
        var nonInHouseSeries = usedSeries.Where(n => !Identifier.IsAnyInHouse(n)).ToList();
        if (nonInHouseSeries.Count == 0)
        {
            return true;
        }

        var result = await m_downloadAndDeserialize.Download<DataTermsCollection>(
                "GetEntityRestrictions" + "?" + "ids" + '=' + nonInHouseSeries.Select(Uri.EscapeDataString).JoinStrings(";"),
                null, null, null, WellKnownCachePolicyNames.Config, CachePreference.DownloadIfExpired, CancellationToken.None)
            .ConfigureAwait(false);
        // A failed download is reported to ErrorSink and counted as not compliant, so the caller
        // shows the licensed-data banner.
        if (result.Result(out var dataTerms, out var downloadError))
        {
            return dataTerms.All(x => !x.ShowWarning);
        }

        ErrorSink.ReportError(downloadError, "Failed to download data terms");
        return false;
    }

    /// <summary>
    /// Runs when State is assigned. Only the path lookup is wrapped in try, and its failure is
    /// logged, not shown to the user.
    /// </summary>
    protected override async void OnStateSet()
    {
        TaskUtilities.VerifyAccess();
        var selectedSizeProfile = State.SelectedSizeProfile;
        if (selectedSizeProfile is not null)
        {
            SelectSizeProfile(selectedSizeProfile);
        }

        var selectedWidthProfile = State.SelectedWidthProfile;
        if (selectedWidthProfile is not null)
        {
            SelectWidthProfile(selectedWidthProfile);
        }

        // Set after the two reselections above, so those reselections are not written back. Every
        // later selection change is.
        m_hasSetSelectedProfileFromState = true;
        var directories = State.SelectedDirectory;
        if (directories is null)
        {
            return;
        }

        try
        {
            // Turns the stored directory path into the segment strings that ExpandPath holds for
            // the directory tree.
            var expandPath = await m_storageRepository.GetFormattedSegments(directories).ConfigureAwait(true);
            ExpandPath = expandPath;
        }
        catch (Exception e)
        {
            m_logger.LogError(e, "Failed to select stored path");
        }
    }

    /// <summary>
    /// Set by CreateChartResource just before the dialog closes, so the caller can read it after
    /// the dialog returns.
    /// </summary>
    public bool ShouldOpenChartResourceInAmplify { get; private set; }

    [RelayCommand(CanExecute = nameof(CanSaveToAmplify))]
    private void CreateChartResource(bool openChartResource)
    {
        // Checked again inside the command, so it does nothing unless the data is valid and every
        // chart has loaded.
        if (!CanSaveToAmplify)
        {
            return;
        }

        ShouldOpenChartResourceInAmplify = openChartResource;
        // Closing with true marks the dialog as confirmed.
        View.Close(true);
    }

    private bool CanDeleteFolder() => SelectedDirectory?.CanDelete == true;

    [RelayCommand(CanExecute = nameof(CanDeleteFolder))]
    private async Task DeleteFolder()
    {
        TaskUtilities.VerifyAccess();
        try
        {
            // Captured before the selection moves to the parent, so the folder to delete stays
            // known.
            var directory = SelectedDirectory!;

            if (m_resolver.Resolve<IMessageBoxFacade>().ShowDialog(
                    "Deleting a folder with will also delete all its content.\n\rAre you sure?", "Delete directory",
                    MessageBoxButton.YesNo,
                    MessageBoxImage.Warning) != MessageBoxResult.Yes)
            {
                return;
            }

            // The selection moves to the parent before the delete. That stores the parent's path
            // in State and starts listing its files; the parent's children are then reloaded.
            SelectedDirectory = (DirectoryViewModel?)SelectedDirectory!.Parent;

            await directory.DirectoryItem.Delete(CancellationToken.None).ConfigureAwait(true);
            await SelectedDirectory.ResetChildren().ConfigureAwait(true);
        }
        catch (Exception e)
        {
            // I/O and permission failures are reported as user errors. Any other exception is
            // reported as a general error.
            if (e is IOException or UnauthorizedAccessException)
            {
                ErrorSink.ReportUserError(e, "Failed to delete directory.");
                return;
            }

            ErrorSink.ReportError(e, "Failed to delete directory.");
        }
    }

    [RelayCommand(CanExecute = nameof(CanCreateNewFolder))]
    private async Task CreateNewFolder()
    {
        TaskUtilities.VerifyAccess();
        try
        {
            // The prompt yields a task that completes with the new folder's name.
            var folderNameTask = SelectedDirectory!.CreateNewFolderWithPrompt();
            if (folderNameTask is null)
            {
                return; // User aborted process.
            }

            var newFolderName = await folderNameTask.ConfigureAwait(true);
            // Reloading replaces the child view models, so the new folder can only be found among
            // the fresh Children.
            await SelectedDirectory.ResetChildren().ConfigureAwait(true);

            SelectedDirectory.IsExpanded = true;

            // Need to do the select again, since the ChildrenList have changed from all. Use name as select key.
            SelectedDirectory = (DirectoryViewModel)SelectedDirectory.Children.First(d => d.Name == newFolderName);
        }
        catch(Exception e)
        {
            if (e is IOException or UnauthorizedAccessException)
            {
                ErrorSink.ReportUserError(e, "Failed to create directory.");
                return;
            }

            ErrorSink.ReportError(e, "Failed to create directory.");
        }
    }

    private bool CanCreateNewFolder()
    {
        // Also false when nothing is selected, because a null result does not equal false.
        return SelectedDirectory?.IsReadOnly == false;
    }

    /// <summary>
    /// Each read builds a new path: a fresh GUID file name with the .mbndc extension under the
    /// selected directory, so two reads never return the same path. Throws when no directory is
    /// selected, and ValidatePath turns that into a message.
    /// </summary>
    public Mri ChartResourcePath
    {
        get
        {
            var path = SelectedDirectory?.DirectoryItem.Path ??
                throw new InvalidOperationException("No directory selected");
            return path.Combine($"{Guid.NewGuid()}.mbndc");
        }
    }

    /// <summary>
    /// The checks run from most to least severe, and the first match wins. Restricted source flags
    /// force image export. Warning flags or a failed data-terms check show the licensed-data
    /// banner. Private series alone show only the information banner. The restricted case leaves
    /// AllSourcesAvailableToQuanovel unset.
    /// </summary>
    protected async Task<PublishInfoRestrictions> LoadRestrictions(DataDocumentBase document, FullReadOnlyCalculationResult result)
    {
        var currentManuscript = document.ManuscriptData!;
        // Computed once for the branches that are not restricted. It is true only when the source
        // mask shares no bit with the no-live-data flags and no series is private. For example, a
        // mask whose only bit is a warning flag that is not among the no-live-data flags still
        // gives true.
        var allSourcesAvailableToQuanovel =
            (result.GlobalState.SeriesProviderSourceMask & m_amplifyConfig.AmplifyNoLiveDataFlags) == SeriesProviderSourceMaskFlags.None &&
            !AnyPrivateSeries(currentManuscript.UsedSeriesNames);
        // A single shared bit with the restricted flags is enough, and the warning and compliance
        // checks are skipped.
        if ((result.GlobalState.SeriesProviderSourceMask & m_amplifyConfig.AmplifyRestrictedDataFlags) != SeriesProviderSourceMaskFlags.None)
        {
            return new PublishInfoRestrictions
            {
                ShowLicensedDataBanner = true,
                ShowInformationBanner = true,
                MustExportAsImage = true,
                ExportAsImage = true,
            };
        }

        if ((result.GlobalState.SeriesProviderSourceMask & m_amplifyConfig.AmplifyWarningDataFlags) != SeriesProviderSourceMaskFlags.None)
        {
            return new PublishInfoRestrictions
            {
                ShowLicensedDataBanner = true,
                ShowInformationBanner = true,
                AllSourcesAvailableToQuanovel = allSourcesAvailableToQuanovel,
            };
        }

        // Reached only when neither restricted nor warning bits are set, so the compliance
        // download runs only then. Missing series names count as an empty list, which is
        // compliant.
        if (!await IsCompliant(currentManuscript?.UsedSeriesNames ?? Array.Empty<string>()).ConfigureAwait(false))
        {
            return new PublishInfoRestrictions
            {
                ShowLicensedDataBanner = true,
                ShowInformationBanner = true,
                AllSourcesAvailableToQuanovel = allSourcesAvailableToQuanovel,
            };
        }

        if (AnyPrivateSeries(currentManuscript?.UsedSeriesNames))
        {
            return new PublishInfoRestrictions
            {
                ShowInformationBanner = true,
                AllSourcesAvailableToQuanovel = allSourcesAvailableToQuanovel,
            };
        }

        return new PublishInfoRestrictions
        {
            AllSourcesAvailableToQuanovel = allSourcesAvailableToQuanovel,
        };
    }

    /// <summary>
    /// Renders the analysis at 300 by 240 with a factor of 1.5. Any rendering exception gives null
    /// instead of a thumbnail.
    /// </summary>
    protected static async Task<BitmapSource?> LoadThumbnail(DataDocumentBase document, Guid presentationId)
    {
        TaskUtilities.VerifyAccess();
        try
        {
            return document.CreateImageForAnalysis(presentationId, document.ManuscriptData!.GetAnalysisInformation(presentationId), new Size(300, 240), 1.5, true, out _);
        }
        catch (Exception)
        {
            return null;
        }
    }

    private async Task LoadProfiles()
    {
        TaskUtilities.VerifyAccess();

        var settings = await m_settings.Load<IPublishProfileSettings>().ConfigureAwait(true);

        // A deferred query, so it is enumerated once by each AddRange below.
        var profiles = settings.Items.Where(p => p.Version == 1);
        // Both lists are rebuilt from scratch on every call, each with a new "No profile" entry at
        // index 0.
        SizeProfiles.Clear();
        SizeProfiles.Add(new PublishProfileSetting(
            "No profile",
            false,
            Array.Empty<PublishProfileSizeItem>(),
            1));
        // A profile with no sizes passes both filters, so it appears in the size list and in the
        // width list.
        SizeProfiles.AddRange(profiles.Where(p => p.Sizes is { Length: 0 } || p.Sizes[0].Height != null));

        WidthProfiles.Clear();
        WidthProfiles.Add(new PublishProfileSetting(
            "No profile",
            false,
            Array.Empty<PublishProfileSizeItem>(),
            1));
        WidthProfiles.AddRange(profiles.Where(p => p.Sizes is { Length: 0 } || p.Sizes[0].Height == null));
    }

    /// <summary>
    /// Picks the entry that equals profile under ==. If none matches, it takes the first entry,
    /// which after LoadProfiles is "No profile"; an empty list gives null.
    /// </summary>
    private void SelectSizeProfile(PublishProfileSetting profile)
    {
        SelectedSizeProfile =
            SizeProfiles.FirstOrDefault(p => p == profile) ?? SizeProfiles.FirstOrDefault();
    }

    /// <summary>
    /// Same rule as SelectSizeProfile, applied to the width list.
    /// </summary>
    private void SelectWidthProfile(PublishProfileSetting profile)
    {
        SelectedWidthProfile =
            WidthProfiles.FirstOrDefault(p => p == profile) ?? WidthProfiles.FirstOrDefault();
    }

    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(EditProfileCommand))]
    [NotifyCanExecuteChangedFor(nameof(DeleteProfileCommand))]
    private PublishProfileSetting selectedSizeProfile;

    /// <summary>
    /// A null value is ignored. Otherwise the profile is pushed to every nested publish item that
    /// accepts a size profile, then recorded in State once OnStateSet has run.
    /// </summary>
    partial void OnSelectedSizeProfileChanged(PublishProfileSetting value)
    {
        if (value is null)
        {
            return;
        }

        foreach (var item in PublishInformations.SelectRecursive(c => c.Children).Where(i => i.CanSetSizeProfile))
        {
            item.PublishProfile = value;
        }

        if (m_hasSetSelectedProfileFromState)
        {
            State.SelectedSizeProfile = value;
        }
    }

    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(EditProfileCommand))]
    [NotifyCanExecuteChangedFor(nameof(DeleteProfileCommand))]
    private PublishProfileSetting selectedWidthProfile;

    /// <summary>
    /// Mirrors the size handler, but only for items that accept a width profile, and records the
    /// width selection in State.
    /// </summary>
    partial void OnSelectedWidthProfileChanged(PublishProfileSetting value)
    {
        if (value is null)
        {
            return;
        }

        foreach (var item in PublishInformations.SelectRecursive(c => c.Children).Where(i => i.CanSetWidthProfile))
        {
            item.PublishProfile = value;
        }

        if (m_hasSetSelectedProfileFromState)
        {
            State.SelectedWidthProfile = value;
        }
    }

    /// <summary>
    /// Null or IsEmpty profiles cannot be edited or deleted.
    /// </summary>
    public static bool CanModifyProfile(PublishProfileSetting p) => p != null && !p.IsEmpty();

    [RelayCommand(CanExecute = nameof(CanModifyProfile))]
    public async Task EditProfile(PublishProfileSetting p)
    {
        TaskUtilities.VerifyAccess();
        if (p is null)
        {
            return;
        }

        // Width mode is inferred from the profile: if its first size has no height, or it has no
        // sizes, it opens as a width profile.
        await CreateOrEditProfile(p, p.Sizes.FirstOrDefault()?.Height is null).ConfigureAwait(true);
    }

    [RelayCommand(CanExecute = nameof(CanModifyProfile))]
    public async Task DeleteProfile(PublishProfileSetting p)
    {
        TaskUtilities.VerifyAccess();
        try
        {
            if (p is null)
            {
                return;
            }

            // Settings are loaded fresh, and the profile is removed and saved before the lists are
            // rebuilt.
            var settings = await m_settings.Load<IPublishProfileSettings>().ConfigureAwait(true);
            settings.Items.Remove(p);
            await m_settings.Save(settings).ConfigureAwait(true);

            // Current selections are kept for after the rebuild. A selection that was just deleted
            // falls back to the first entry.
            var selectedSize = SelectedSizeProfile;
            var selectedWidth = SelectedWidthProfile;

            await LoadProfiles().ConfigureAwait(true);

            SelectSizeProfile(selectedSize);
            SelectWidthProfile(selectedWidth);
        }
        catch (Exception e)
        {
            ErrorSink.ReportError(e, "Failed to delete publish profile");
        }
    }

    [RelayCommand]
    public Task CreateNewProfile(bool isWidthMode) => CreateOrEditProfile(null, isWidthMode);

    /// <summary>
    /// With editSource null, a new profile is added; otherwise the dialog's result replaces
    /// editSource in the stored settings. Nothing is saved if the dialog is not confirmed or
    /// returns no profile.
    /// </summary>
    private async Task CreateOrEditProfile(PublishProfileSetting? editSource, bool isWidthMode)
    {
        TaskUtilities.VerifyAccess();
        try
        {
            var viewModel = m_resolver.Resolve<CreatePublishProfileViewModel>(isWidthMode);
            viewModel.Init(editSource);

            if (m_modalDialogHost.ShowDialog(viewModel) != true || viewModel.Profile is not { } p)
            {
                return;
            }

            var settings = await m_settings.Load<IPublishProfileSettings>().ConfigureAwait(true);
            if (editSource != null)
            {
                settings.Items.Remove(editSource);
            }

            settings.Items.Add(p);
            await m_settings.Save(settings).ConfigureAwait(true);

            // The saved profile becomes the selection of its own kind, width or size, and the
            // other selection stays as it was.
            var selectedSize = p.IsWidth ? SelectedSizeProfile : p;
            var selectedWidth = p.IsWidth ? p : SelectedWidthProfile;

            await LoadProfiles().ConfigureAwait(true);

            // Assigned directly, without the fallback used by the select helpers.
            SelectedSizeProfile = selectedSize;
            SelectedWidthProfile = selectedWidth;
        }
        catch (Exception e)
        {
            var operationName = editSource is not null ? "edit" : "create";
            ErrorSink.ReportError(e, $"Failed to {operationName} new publish profile");
        }
    }

    protected IErrorSink ErrorSink { get; }

    /// <summary>
    /// Path segments that the directory tree expands along. They are set from State, or reassigned
    /// by Load.
    /// </summary>
    [ObservableProperty]
    private string[] expandPath = Array.Empty<string>();

    [ObservableProperty]
    private IReadOnlyCollection<DirectoryViewModel> directories = Array.Empty<DirectoryViewModel>();

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(Title))]
    [NotifyCanExecuteChangedFor(nameof(CreateNewFolderCommand))]
    [NotifyCanExecuteChangedFor(nameof(DeleteFolderCommand))]
    private DirectoryViewModel? selectedDirectory;

    /// <summary>
    /// Clearing the selection cancels any pending listing and empties the files. Otherwise the path
    /// is stored in State and only the directory's .mbndc files are listed, sorted by title. A
    /// cancelled listing is not reported; any other failure goes to ErrorSink.
    /// </summary>
    partial void OnSelectedDirectoryChanged(DirectoryViewModel? value)
    {
        if (value is null)
        {
            m_singleTaskRunner.Cancel();
            State.SelectedDirectory = null;
            SelectedFile = null;
            Files = Array.Empty<FileViewModel>();
            return;
        }

        State.SelectedDirectory = value.DirectoryItem.Path;

        m_singleTaskRunner.Run(async token =>
        {
            try
            {
                var files = await value.DirectoryItem.ListFiles(true, CachePreference.DownloadIfOlder, token).ConfigureAwait(true);
                Files = files
                    .Where(f => f.Path.FileExtension == ".mbndc")
                    .OrderBy(f => f.Title)
                    .Select(f => new FileViewModel(ErrorSink, f, f.Title, m_progressTracker))
                    .ToList();
            }
            catch (Exception eUI) when (eUI is not OperationCanceledException)
            {
                ErrorSink.ReportError(eUI, "Unable to list directory content.");
            }
        }).IgnoreExceptions();
    }

    [ObservableProperty]
    private IReadOnlyCollection<FileViewModel> files = Array.Empty<FileViewModel>();

    [ObservableProperty]
    private FileViewModel? selectedFile;

    /// <summary>
    /// Choosing a file copies its name into Title. Clearing the selection leaves Title unchanged.
    /// </summary>
    partial void OnSelectedFileChanged(FileViewModel? value)
    {
        if (value != null)
        {
            Title = value.Name;
        }
    }

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(CanSaveToAmplify))]
    [NotifyCanExecuteChangedFor(nameof(CreateChartResourceCommand))]
    private bool isDataValid;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(CanSaveToAmplify))]
    [NotifyPropertyChangedFor(nameof(Error))]
    [NotifyCanExecuteChangedFor(nameof(CreateChartResourceCommand))]
    private bool areChartsLoaded = true;

    /// <summary>
    /// Both conditions must hold. For example, a valid form with a chart that failed to load still
    /// disables CreateChartResource.
    /// </summary>
    public bool CanSaveToAmplify => IsDataValid && AreChartsLoaded;

    [ObservableProperty]
    private string title = string.Empty;

    public bool ShouldHaveTitle { get; }

    [ObservableProperty]
    private List<PublishInformation> publishInformations = new();

    /// <summary>
    /// Cases are tried in order. An empty Title is an error only when a title is required;
    /// otherwise, once a directory is chosen, Title is checked through ValidatePath.
    /// SelectedDirectory fails only when it is null, and every other column is valid.
    /// </summary>
    private string Validate(string columnName) => columnName switch
    {
        nameof(Title) when ShouldHaveTitle && string.IsNullOrWhiteSpace(Title) => "Title cannot be empty",
        nameof(Title) when SelectedDirectory is not null => ValidatePath(),
        nameof(SelectedDirectory) when SelectedDirectory is null => "Must choose a save location",
        _ => string.Empty
    };

    /// <summary>
    /// Each lookup records or clears that column's error and recomputes IsDataValid. Validity
    /// therefore reflects only the columns the bindings have asked about so far.
    /// </summary>
    public string this[string columnName]
    {
        get
        {
            var error = Validate(columnName);
            if (string.IsNullOrEmpty(error))
            {
                m_validationErrors.Remove(columnName);
            }
            else
            {
                m_validationErrors.Add(columnName);
            }

            IsDataValid = m_validationErrors.Count == 0;
            return error;
        }
    }

    /// <summary>
    /// Form-level error, shown until every chart has loaded.
    /// </summary>
    public string Error => AreChartsLoaded ? string.Empty : "All charts must load successfully before saving to Amplify.";

    /// <summary>
    /// Reads ChartResourcePath only to see whether it throws. The exception message becomes the
    /// error text, and the generated path is thrown away.
    /// </summary>
    private string ValidatePath()
    {
        try
        {
            _ = this.ChartResourcePath;
            return string.Empty;
        }
        catch (Exception ex)
        {
            return ex.Message;
        }
    }

    [RelayCommand]
    private void OpenLicensedDataBannerUrl() =>
        m_defaultBrowser.BrowseTo(new Uri(m_amplifyConfig.LicensedDataInformationUrl));

    protected DocumentKeepAlive DocumentKeepAlive { get; }

    private partial class DummyPresentationSizeProvider : ObservableObject, IPresentationSizeProvider
    {
        /// <summary>
        /// Unit and size live only in these fields, and isFixedSize starts as true.
        /// </summary>
        [ObservableProperty] private ChartSizeUnit unit;
        [ObservableProperty] private Size presentationSizeInUnit;

        [ObservableProperty]
        private bool isFixedSize = true;

        public bool IsEmbeddedAndPrimary => false;

        /// <summary>
        /// Offers no undo transaction, so edits made through this provider cannot be undone.
        /// </summary>
        public IUndoTransaction? BeginUndoTransaction(string description)
        {
            return null;
        }
    }
}
