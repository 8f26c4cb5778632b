/*
 * Backs the dialog that saves the active chart as a chart resource, where the user picks a storage
 * folder, a title, an optional publish profile and, when the data requires it, export as an image
 * at a chosen size or width. The constructor forces the presentation's size mode to
 * ApplicationFixed inside an undo transaction; OnClosing restores the mode and disposes the
 * transaction. The constructor also sets the licensing banners from the calculation's source mask
 * and, when needed, from downloaded entity terms. Load then fills the profiles and writable
 * folders, OnStateSet reapplies the stored profile and folder, and the IDataErrorInfo indexer
 * keeps IsDataValid current.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

using ZallaRen;
using ZallaRen.Analytics;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.PublishedAssets;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Enums;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Common.Utilities;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.FileStorage;
using ZallaRen.Settings2;
using ZallaRen.Utilities;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.BarChart;
using ZallaRen.WpfClient.ChartRendering;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules;
using ZallaRen.WpfClient.Modules.Binder.ViewModels;
using ZallaRen.WpfClient.Modules.ChartSize;
using ZallaRen.WpfClient.Modules.ChartWidth;
using ZallaRen.WpfClient.Modules.ChartWidth.ViewModel;
using ZallaRen.WpfClient.Modules.FileStore.ViewModels;
using ZallaRen.WpfClient.Modules.PublishedAsset;
using ZallaRen.WpfClient.Modules.StyleSheet;
using ZallaRen.WpfClient.Settings;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels {
	public partial class CreateChartResourceViewModel: WindowViewModelBase<IDialogView<CreateChartResourceViewModel>, CreateChartResourceDialogState>, IDataErrorInfo, ISelectImageSizeTemplateViewModel {
		private readonly IModalDialogHost m_modalDialogHost;
		private readonly IResolver m_resolver;
		private readonly IStorageRepository m_storageRepository;
		private readonly ISettingsRepository m_settings;
		private readonly IProgressTrackerController m_progressTracker;
		private readonly IErrorSink m_errorSink;
		private readonly IDownloadAndDeserialize m_downloadAndDeserialize;
		private readonly ILogger m_logger;
		private readonly IDefaultBrowser m_defaultBrowser;
		private readonly IAmplifyConfiguration m_amplifyConfig;

		/// <summary>
		/// Taken from the presentation info; None skips profile loading and hides the size
		/// settings, and Width limits the profiles to width-only ones.
		/// </summary>
		private readonly FavoriteSizeMode m_sizeMode;
		/// <summary>
		/// The size mode the presentation had before the constructor forced ApplicationFixed;
		/// OnClosing writes it back.
		/// </summary>
		private readonly ChartSizeMode m_originalSizeMode;

		/// <summary>
		/// Null when the presentation does not implement IChartSizeProperties, in which case no
		/// size mode is changed either.
		/// </summary>
		private readonly ManuscriptViewModelUndoTransaction? m_transaction;

		/// <summary>
		/// The renderer's pixel size when the dialog opened; Sizes and GetPickedProfile append it
		/// to profiles that have UseCurrentSize set.
		/// </summary>
		private readonly PublishProfileSizeItem m_currentSize;
		/// <summary>
		/// Stays false until OnStateSet has applied the stored profile, so selections made during
		/// setup are not written back over the stored one.
		/// </summary>
		private bool m_hasSetSelectedProfileFromState = false;

		public CreateChartResourceViewModel(
			IDialogView<CreateChartResourceViewModel> view,
			IModalDialogHost modalDialogHost,
			IResolver resolver,
			IStorageRepository storageRepository,
			ISettingsRepository settings,
			IDownloadAndDeserialize downloadAndDeserialize,
			IProgressTrackerController progressTracker,
			IErrorSink errorSink,
			ILogger logger,
			PresentationInformation info,
			AnalyticsDocument document,
			ChartSizeViewModel chartSizeViewModel,
			ChartWidthViewModel chartWidthViewModel,
			IShowHelpTopic showHelp,
			ChartRenderer renderer,
			IDefaultBrowser defaultBrowser,
			IAmplifyConfiguration amplifyConfig) :
			base(view, "CreateChartResourceViewModel", showHelp, "createpublishedassetdialog") {
			Title = info.Title;
			PresentationId = info.PresentationId;

			m_modalDialogHost = modalDialogHost;
			m_resolver = resolver;
			m_storageRepository = storageRepository;
			m_settings = settings;
			m_progressTracker = progressTracker;
			m_errorSink = errorSink;
			m_downloadAndDeserialize = downloadAndDeserialize;
			m_logger = logger;

			Document = document;
			Presentation = Document.ManuscriptView.ActivePresentationViewModel;
			if (Presentation is IChartSizeProperties chartSize) {
				// The transaction is opened before the size mode is overwritten, and OnClosing
				// restores the mode before disposing it.
				m_transaction = ((IStyleSheetTarget)Document.ManuscriptView).BeginUndoTransaction(null);
				m_originalSizeMode = chartSize.ChartSizes.SizeMode;
				chartSize.ChartSizes.SizeMode = ChartSizeMode.ApplicationFixed;
			}

			ChartSizes = chartSizeViewModel;
			ChartWidths = chartWidthViewModel;

			m_defaultBrowser = defaultBrowser;
			m_amplifyConfig = amplifyConfig;

			ChartSizes = chartSizeViewModel;
			ChartWidths = chartWidthViewModel;

			// ActualSize is read only once, so the current-size text and item stay fixed even if
			// the chart is later resized.
			var currentSize = renderer.ActualSize;
			m_currentSize = new PublishProfileSizeItem("Current size", currentSize.Width, currentSize.Height, ChartSizeUnit.Pixel);
			CurrentSize = $"Current chart size: {new ChartSizeItem(string.Empty, currentSize, string.Empty, true, false)}";

			m_sizeMode = info.SizeMode;
#pragma warning disable CA1508
			// ImagePublishProfileSize is computed from these two child view models, so any change
			// in either must raise its notification.
			ChartSizes.PropertyChanged += (_, e) => OnPropertyChanged(nameof(ImagePublishProfileSize));
			ChartWidths.PropertyChanged += (_, e) => OnPropertyChanged(nameof(ImagePublishProfileSize));
#pragma warning restore CA1508
			// Size favorites apply to every renderer except bar charts, and width favorites only
			// to bar charts whose WidthMode is Auto. At most one is true, and both are false for a
			// bar chart with a fixed width.
			IsSizeFavoritesEnabled = renderer.ViewModel is not BarChartViewProperties;
			IsWidthFavoritesEnabled = (renderer.ViewModel is BarChartViewProperties barChart) && barChart.WidthMode == WidthMode.Auto;
			if (IsSizeFavoritesEnabled) {
				// The dummy provider reports the current size as a fixed presentation size. The
				// favorites list starts with a pixel "Current size" entry, and the favorite that
				// matches that size is then selected.
				ChartSizes.Initialize(new DummyPresentationSizeProvider { PresentationSizeInUnit = currentSize }, new ChartSizeItem("Current size", new Size { Width = currentSize.Width, Height = currentSize.Height }, ChartSizeUnit.Pixel, "Application"), false);
				ChartSizes.UpdateSelectedFavorite(currentSize, ChartSizeUnit.Pixel);
			} else if (IsWidthFavoritesEnabled) {
				ChartWidths.Initialize(new DummyPresentationSizeProvider { PresentationSizeInUnit = currentSize }, new ChartWidth("Current width", currentSize.Width, currentSize.Width, ChartSizeUnit.Pixel, "Application"), false);
				ChartWidths.UpdateSelectedChartSize(currentSize.Width, ChartSizeUnit.Pixel);
			}

			// With no calculation result, every banner flag stays false and
			// AllSourcesAvailableToQuanovel keeps its default of false.
			var calculationResult = Document.ManuscriptData.GetCalculationResult(PresentationId);
			if (calculationResult is not null) {
				// True only if the source mask shares no bit with the no-live-data flags and no
				// used series is private; for example, mask 0b0110 with flags 0b0001 gives 0, so
				// the mask test passes.
				AllSourcesAvailableToQuanovel = ((calculationResult.GlobalState.SeriesProviderSourceMask & m_amplifyConfig.AmplifyNoLiveDataFlags) == 0) && !AnyPrivateSeries(Document.ManuscriptData.UsedSeriesNames);

				// Restricted flags win over warning flags: they force image export and lock it on,
				// while warning flags only show the banner and leave image export off.
				if ((calculationResult.GlobalState.SeriesProviderSourceMask & m_amplifyConfig.AmplifyRestrictedDataFlags) != 0) {
					MustExportAsImage = true;
					ExportAsImage = true;
					ShowLicensedDataBanner = true;
				} else if ((calculationResult.GlobalState.SeriesProviderSourceMask & m_amplifyConfig.AmplifyWarningDataFlags) != 0) {
					MustExportAsImage = false;
					ExportAsImage = false;
					ShowLicensedDataBanner = true;
				} else {
					// Only when neither flag group matches are the series' terms downloaded.
					// Result is read only when the task has not faulted, and the flags stay off
					// when the check returns false.
					if (Document.ManuscriptData.UsedSeriesNames is not null) {
						var nonCompliance = CheckNonCompliance(Document.ManuscriptData.UsedSeriesNames);
						m_progressTracker.Await(nonCompliance, null, "Downloading terms...");

						if (!nonCompliance.IsFaulted && nonCompliance.Result) {
							MustExportAsImage = false;
							ExportAsImage = false;
							ShowLicensedDataBanner = true;
						}
					}
				}

				// The information banner shows when some source is not available or when either
				// licensing case applied.
				ShowInformationBanner = !AllSourcesAvailableToQuanovel || ShowLicensedDataBanner;
			}

			// Load is async void, so the view gets its model before profiles and folders have
			// arrived.
			Load();
			view.Model = this;
		}

		/// <summary>
		/// True if any name resolves to a provider other than "com" or "doc", compared
		/// case-insensitively; a null list gives false.
		/// </summary>
		public static bool AnyPrivateSeries(IReadOnlyCollection<string>? usedSeriesNames) {
			return usedSeriesNames?.Any(x => TryGetCentralDatabaseProvider(x, out string? provider) && !provider.Equals("com", StringComparison.OrdinalIgnoreCase) && !provider.Equals("doc", StringComparison.OrdinalIgnoreCase)) ?? false;
		}

		/// <summary>
		/// In-house list identifiers return their prefix group as the provider. Plain in-house
		/// identifiers count only in group "mb", and their provider is the inner id's first
		/// separator-delimited part. For example, "abc" then "xyz" gives "abc", while an inner id
		/// with one part or an empty first part gives false.
		/// </summary>
		private static bool TryGetCentralDatabaseProvider(string identifier, [System.Diagnostics.CodeAnalysis.NotNullWhen(true)] out string? storage) {
			storage = null;

			bool inHouse = Identifier.IsInHouse(identifier);
			bool inHouseList = Identifier.IsInHouseList(identifier);
			if (inHouse || inHouseList) {
				Identifier.ParsePrefix(identifier, out string storageGroup, out string innerId);

				if (inHouseList) {
					storage = storageGroup;
					return true;
				}

				if (!string.Equals(storageGroup, "mb", StringComparison.OrdinalIgnoreCase)) {
					return false;
				}

				var comp = innerId.Split(StringConstants.ColonSeparator);
				if (comp.Length < 2) {
					return false;
				}

				string provider = comp[0];

				if (string.IsNullOrEmpty(provider)) {
					return false;
				}

				storage = provider;
				return true;
			}
			return false;

		}

		/// <summary>
		/// In-house names are excluded, and if none remain the result is false without any
		/// download. The ids are URI-escaped and joined with ";". A download error is reported and
		/// treated as compliant; otherwise any term with ShowWarning makes the result true.
		/// </summary>
		private async Task<bool> CheckNonCompliance(IReadOnlyCollection<string> usedSeries) {
			var entities = usedSeries.Where(n => !Identifier.IsAnyInHouse(n)).ToList();

			if (entities.Count == 0) {
				return false;
			}

			var dataTermsResult = await m_downloadAndDeserialize.Download<DataTermsCollection>($"GetEntityRestrictions?ids={entities.Select(Uri.EscapeDataString).JoinStrings(";")}", null, null, null, "config.general", CachePreference.DownloadIfExpired, CancellationToken.None).ConfigureAwait(false);
			if (dataTermsResult.DownloadError != null) {
				m_errorSink.ReportError(dataTermsResult.DownloadError, "Failed to download data terms");
				return false;
			}

			return dataTermsResult.Data!.Any(x => x.ShowWarning);
		}

		/// <summary>
		/// Runs on every close, whether or not a resource was created, so the size mode is always
		/// restored.
		/// </summary>
		public override void OnClosing(System.ComponentModel.CancelEventArgs e) {
			if (Presentation is IChartSizeProperties chartSizeProperties) {
				chartSizeProperties.ChartSizes.SizeMode = m_originalSizeMode;
			}

			m_transaction?.Dispose();
			base.OnClosing(e);
		}

		/// <summary>
		/// async void, so folder-lookup failures are only logged. Load repeats the profile
		/// selection once profiles are loaded, so the stored profile is applied whichever of the
		/// two runs first.
		/// </summary>
		protected override async void OnStateSet() {
			TaskUtilities.VerifyAccess();
			if (State.SelectedProfile is { } profile) {
				SelectProfile(profile);
			}

			// From here on, profile changes are persisted to State by OnSelectedProfileChanged.
			m_hasSetSelectedProfileFromState = true;

			if (State.SelectedDirectory is { } path) {
				try {
					var segments = await m_storageRepository.GetFormattedSegments(path).ConfigureAwait(true);
					// Assigning the resolved segments raises ExpandPath's change notification so
					// the view can expand to the stored folder.
					ExpandPath = segments;
				} catch (Exception ex) {
					m_logger.LogError(ex, "Failed to select stored path");
				}
			}
		}

		public bool ShouldOpenChartResourceInAmplify { get; private set; }

		[RelayCommand]
		private void CreateChartResource(bool openChartResource) {
			// The flag is kept on the view model so it can be read after the view has closed with
			// a true result.
			ShouldOpenChartResourceInAmplify = openChartResource;
			View.Close(true);
		}

		private bool CanDeleteFolder() => SelectedDirectory is { CanDelete: true };

		[RelayCommand(CanExecute = nameof(CanDeleteFolder))]
		private async Task DeleteFolder() {
			TaskUtilities.VerifyAccess();
			try {
				var folderViewModel = SelectedDirectory;

				if (m_resolver.Resolve<IMessageBoxFacade>().ShowDialog("Deleting a folder with will also delete all its content.\n\rAre you sure?", "Delete directory", MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.Yes) {
					return;
				}

				// The selection moves to the parent before the delete, so the deleted folder is
				// never left selected; the parent's children are then reloaded.
				SelectedDirectory = (DirectoryViewModel?)folderViewModel!.Parent;
				await folderViewModel.DirectoryItem.Delete(CancellationToken.None).ConfigureAwait(true);
				await SelectedDirectory!.ResetChildren().ConfigureAwait(true);
			} catch (Exception e) {
				if (e is System.IO.IOException || e is UnauthorizedAccessException) {
					m_errorSink.ReportUserError(e, "Failed to delete directory.");
				} else {
					m_errorSink.ReportError(e, "Failed to delete directory.");
				}
			}
		}

		[RelayCommand(CanExecute = nameof(CanCreateNewFolder))]
		private async Task CreateNewFolder() {
			TaskUtilities.VerifyAccess();
			try {
				// A null task means the name prompt was cancelled, and nothing changes.
				var createTask = SelectedDirectory!.CreateNewFolderWithPrompt(); //Guaranteed to be non-null by CanExecute
				if (createTask is null) {
					return;    //Cancelled
				}

				string newFolderName = await createTask.ConfigureAwait(true);
				await SelectedDirectory.ResetChildren().ConfigureAwait(true);
				SelectedDirectory.IsExpanded = true;
				// After the reload, the parent is expanded and the new folder is found by name and
				// selected.
				SelectedDirectory = (DirectoryViewModel)SelectedDirectory.Children.First(d => d.Name == newFolderName); //Guaranteed to be non-null by createTask
			} catch (Exception e) {
				if (e is System.IO.IOException || e is UnauthorizedAccessException) {
					m_errorSink.ReportUserError(e, "Failed to create directory.");
				} else {
					m_errorSink.ReportError(e, "Failed to create directory.");
				}
			}
		}

		private bool CanCreateNewFolder() => SelectedDirectory is { IsReadOnly: false };

		public Mri ChartResourcePath {
			get {
				// Each read builds a new GUID-based file name, so two reads give different paths.
				// With no folder selected it throws, which Validate turns into a message.
				var mri = SelectedDirectory?.DirectoryItem.Path.Combine($"{Guid.NewGuid()}.mbndc") ?? throw new InvalidOperationException("No directory selected");
				return mri;
			}
		}

		public AnalyticsDocument Document { get; }

		[ObservableProperty]
		private string[] m_expandPath = Array.Empty<string>();
		[ObservableProperty]
		private IReadOnlyCollection<DirectoryViewModel> m_directories = Array.Empty<DirectoryViewModel>();
		/// <summary>
		/// A directory change notifies Title so the title is validated again, and re-evaluates
		/// whether the folder commands can run.
		/// </summary>
		[ObservableProperty]
		[NotifyPropertyChangedFor(nameof(Title))]
		[NotifyCanExecuteChangedFor(nameof(CreateNewFolderCommand), nameof(DeleteFolderCommand))]
		private DirectoryViewModel? m_selectedDirectory;
		[ObservableProperty]
		private IReadOnlyCollection<FileViewModel> m_files = Array.Empty<FileViewModel>();
		[ObservableProperty]
		private FileViewModel? m_selectedFile;

		[ObservableProperty]
		private string m_title = string.Empty;

		public Guid PresentationId { get; }

		[ObservableProperty]
		private bool m_isDataValid = false;
		/// <summary>
		/// Always empty; errors are reported only per column through the indexer.
		/// </summary>
		public string Error { get; } = string.Empty;

		[ObservableProperty]
		private object? m_presentation;

		public bool ShowLicensedDataBanner { get; set; }

		public bool ShowInformationBanner { get; set; }

		public bool MustExportAsImage { get; set; }

		[RelayCommand]
		private void OpenLicensedDataBannerUrl() {
			m_defaultBrowser.BrowseTo(new Uri(m_amplifyConfig.LicensedDataInformationUrl));
		}

		public string CurrentSize { get; }

		public bool ShowSaveFavorites => IsWidthFavoritesEnabled || IsSizeFavoritesEnabled;

		public ObservableCollection<PublishProfileSetting> Profiles { get; } = new();

		private async void Load() {
			TaskUtilities.VerifyAccess();
			try {
				await LoadProfiles().ConfigureAwait(true);
				if (State?.SelectedProfile is { } selected) {
					SelectProfile(selected);
				}
				var directories = await m_storageRepository.ListDirectories(StorageGroup.ChartResource, CachePreference.DownloadIfOlder).ConfigureAwait(true);
				// Read-only folders are dropped, so only writable locations are offered.
				Directories = directories.Where(d => !d.IsReadOnly).Select(d => new DirectoryViewModel(CachePreference.DownloadIfExpired, m_errorSink, true, m_resolver, d, m_progressTracker, null)).ToList();
				// Assigning a copy gives ExpandPath a new array reference, which the generated
				// setter treats as a change, so the view re-applies the expansion to the new tree.
				ExpandPath = ExpandPath.ToArray();
			} catch (Exception e) {
				m_errorSink.ReportError(e, "Failed to load templates");
			}
		}

		/// <summary>
		/// Mode None leaves Profiles untouched. Otherwise the list is rebuilt with a "No profile"
		/// placeholder first, followed by version-1 profiles: width mode keeps those whose first
		/// size has no height, and other modes keep those with a height. Profiles with no sizes
		/// appear in both.
		/// </summary>
		private async Task LoadProfiles() {
			TaskUtilities.VerifyAccess();
			if (m_sizeMode == FavoriteSizeMode.None) {
				return;
			}

			Profiles.Clear();

			Profiles.Add(new PublishProfileSetting("No profile", false, Array.Empty<PublishProfileSizeItem>(), 1));

			var settings = await m_settings.Load<IPublishProfileSettings>().ConfigureAwait(true);
			var versionedSettings = settings.Items.Where(p => p.Version == 1);
			if (m_sizeMode == FavoriteSizeMode.Width) {
				var widthProfiles = versionedSettings.Where(p => p.Sizes is { Length: 0 } || p.Sizes[0].Height is null);
				Profiles.AddRange(widthProfiles);
			} else {
				var heightProfiles = versionedSettings.Where(p => p.Sizes is { Length: 0 } || p.Sizes[0].Height is not null);
				Profiles.AddRange(heightProfiles);
			}
		}

		private void SelectProfile(PublishProfileSetting profile) {
			// Matching uses ==, so an equal stored profile selects the loaded entry. Without a
			// match it falls back to the first entry, which is the placeholder after loading, or
			// to null when the list is empty.
			SelectedProfile = Profiles.FirstOrDefault(p => p == profile) ?? Profiles.FirstOrDefault();
		}

		[ObservableProperty]
#pragma warning disable IDE0079,CA1822 // Used in xaml
		[NotifyPropertyChangedFor(nameof(ShowProfiles), nameof(ShowImageSizeSettings), nameof(ImagePublishProfileSize))]
#pragma warning restore CA1822 // Mark members as static
		private bool m_exportAsImage;

		[ObservableProperty]
#pragma warning disable IDE0079,CA1822 // Used in xaml
		[NotifyPropertyChangedFor(nameof(Sizes), nameof(ShowPreviews))]
		[NotifyCanExecuteChangedFor(nameof(EditProfileCommand), nameof(DeleteProfileCommand))]
#pragma warning restore CA1822 // Mark members as static
		private PublishProfileSetting? m_selectedProfile;

		/// <summary>
		/// A profile with UseCurrentSize lists its sizes plus the opening size; with no profile the
		/// list is empty.
		/// </summary>
		public IEnumerable<PublishProfileSizeItem> Sizes =>
			SelectedProfile is not null
			? SelectedProfile.UseCurrentSize
			  ? SelectedProfile.Sizes.Append(m_currentSize)
			  : SelectedProfile.Sizes
			: [];

		/// <summary>
		/// Size favorites give width and height, and width favorites give a width with a null
		/// height. When neither is enabled it throws, so bindings must not read it in that case.
		/// </summary>
		public PublishProfileSizeItem ImagePublishProfileSize {
			get {
				if (!this.IsSizeFavoritesEnabled) {
					if (!this.IsWidthFavoritesEnabled) {
						throw new InvalidOperationException("Neither size nor width is enabled");
					}

					return new PublishProfileSizeItem("Image export width", this.ChartWidths.FixedWidthInUnit, null, this.ChartWidths.SelectedChartUnit);
				}

				return new PublishProfileSizeItem("Image export size", this.ChartSizes.FixedWidthInUnit, this.ChartSizes.FixedHeightInUnit, this.ChartSizes.SelectedChartUnit);
			}
		}

		/// <summary>
		/// Converts the selected favorite to pixels. With neither kind enabled both values are NaN,
		/// and in width mode the height is NaN.
		/// </summary>
		public Size ImageSize {
			get {
				Size GetSizeInPixel(double width, double height, ChartSizeUnit unit) {
					return new Size(ChartSizeUnitConverterBase.TransformUnitToPixel(width, unit), ChartSizeUnitConverterBase.TransformUnitToPixel(height, unit));
				}

				if (!IsWidthFavoritesEnabled && !IsSizeFavoritesEnabled) {
#pragma warning disable RS0030
					return new Size(double.NaN, double.NaN);
#pragma warning restore RS0030
				} else if (IsSizeFavoritesEnabled && !IsWidthFavoritesEnabled) {
					return GetSizeInPixel((ChartSizes.SelectedFavorite ?? throw new InvalidOperationException("no size selected favorite")).Size.Width, ChartSizes.SelectedFavorite.Size.Height, ChartSizes.SelectedFavorite.Unit);
				} else if (IsWidthFavoritesEnabled && !IsSizeFavoritesEnabled) {
					return GetSizeInPixel((ChartWidths.SelectedFavorite ?? throw new InvalidOperationException("no size selected favorite")).WidthInUnits, double.NaN, ChartWidths.SelectedChartUnit);
				} else {
					throw new InvalidOperationException("both size and width enabled");
				}
			}
		}

		private string Validate(string columnName) {
			string ValidatePath() {
				try {
					var _ = ChartResourcePath;
					return string.Empty;
				} catch (Exception e) {
					return e.Message;
				}
			}

			// An empty Title is reported before the path check. For example, Title "  " gives
			// "Title cannot be empty" even when a folder is selected.
			return columnName switch
			{
				nameof(Title) when string.IsNullOrWhiteSpace(Title) => "Title cannot be empty",
				nameof(Title) when SelectedDirectory is not null => ValidatePath(),
				nameof(SelectedDirectory) when SelectedDirectory is null => "Must choose a save location",
				_ => string.Empty,
			};
		}

		/// <summary>
		/// Failing columns are kept in a set. IsDataValid is true only when no column queried so
		/// far is failing; columns that have never been queried do not count.
		/// </summary>
		public string this[string columnName] {
			get {
				string result = Validate(columnName);
				if (string.IsNullOrEmpty(result)) {
					m_validationErrors.Remove(columnName);
				} else {
					m_validationErrors.Add(columnName);
				}

				IsDataValid = m_validationErrors.Count == 0;
				return result;
			}
		}

		/// <summary>
		/// Profiles are hidden during image export, when the image size settings are shown instead.
		/// </summary>
		public bool ShowProfiles => ShowSizeSettings && !ExportAsImage;
		public bool ShowSizeSettings => m_sizeMode != FavoriteSizeMode.None;
		public bool ShowImageSizeSettings => ExportAsImage && ShowSizeSettings;

		public bool ShowPreviews => SelectedProfile is not null && !SelectedProfile.IsEmpty();

		public ChartSizeViewModel ChartSizes { get; }
		public ChartWidthViewModel ChartWidths { get; }

		///<summary>Types of favorites</summary>
		[ObservableProperty]
		[NotifyPropertyChangedFor(nameof(ShowSaveFavorites))]
		private bool m_isSizeFavoritesEnabled;

		[ObservableProperty]
		[NotifyPropertyChangedFor(nameof(ShowSaveFavorites))]
		private bool m_isWidthFavoritesEnabled;

		private readonly SingleTaskRunner m_singleTaskRunner = new();
		private readonly HashSet<string> m_validationErrors = new();

		public bool AllSourcesAvailableToQuanovel { get; }

		/// <summary>
		/// With UseCurrentSize set, a with-copy carrying the appended opening size is returned, so
		/// the selected profile itself is not changed. Otherwise the selection is returned as is,
		/// which may be null.
		/// </summary>
		public PublishProfile? GetPickedProfile() {
			if (SelectedProfile is { UseCurrentSize: true }) {
				var sizes = new List<PublishProfileSizeItem>();
				sizes.AddRange(SelectedProfile.Sizes);
				sizes.Add(m_currentSize);

				var copy = (PublishProfileSetting)SelectedProfile with { Sizes = sizes.ToArray() };
				return copy;
			}

			return SelectedProfile;
		}

		/// <summary>
		/// The path is stored in State, and the folder's files ending in ".mbndc" are listed by
		/// title through the single-task runner. Listing exceptions are ignored, and a null
		/// selection leaves Files as it was.
		/// </summary>
		partial void OnSelectedDirectoryChanged(DirectoryViewModel? value) {
			if (value is not null) {
				State.SelectedDirectory = value.DirectoryItem.Path;

				_ = m_singleTaskRunner
					.Run(async token => {
						var entries = await value.DirectoryItem.ListFiles(CachePreference.DownloadIfOlder, token).ConfigureAwait(false);
						Files = entries.Where(f => f.Path.FileExtension == ".mbndc")
										.OrderBy(f => f.Title)
							.Select(f => new FileViewModel(m_errorSink, f, f.Title, m_progressTracker))
										.ToList();
					}).IgnoreExceptions();
			}
		}

		partial void OnSelectedFileChanged(FileViewModel? value) {
			if (value is not null) {
				// Picking an existing file copies its name into Title.
				Title = value.Name;
			}
		}

		/// <summary>
		/// False for no selection or an empty profile, so those cannot be edited or deleted.
		/// </summary>
		public bool CanModifyProfile => SelectedProfile is { } && !SelectedProfile.IsEmpty();

		[RelayCommand(CanExecute = nameof(CanModifyProfile))]
		public async Task EditProfile() {
			TaskUtilities.VerifyAccess();
			if (SelectedProfile is null) {
				return;
			}

			await CreateOrEditProfile(SelectedProfile).ConfigureAwait(true);
		}

		partial void OnSelectedProfileChanged(PublishProfileSetting? value) {
			// A null selection is not stored, so State keeps the last real profile.
			if (value is null) {
				return;
			}
			if (m_hasSetSelectedProfileFromState) {
				State.SelectedProfile = value;
			}
		}

		[RelayCommand(CanExecute = nameof(CanModifyProfile))]
		public async Task DeleteProfile() {
			TaskUtilities.VerifyAccess();
			try {
				if (SelectedProfile is null) {
					return;
				}

				var profiles = await m_settings.Load<IPublishProfileSettings>().ConfigureAwait(true);
				profiles.Items.Remove(SelectedProfile);
				await m_settings.Save(profiles).ConfigureAwait(true);
				await LoadProfiles().ConfigureAwait(true);
			} catch (Exception e) {
				m_errorSink.ReportError(e, "Failed to delete publish profile");
			}
		}

		[RelayCommand]
		public async Task CreateNewProfile() {
			TaskUtilities.VerifyAccess();
			await CreateOrEditProfile().ConfigureAwait(true);
		}

		/// <summary>
		/// Cancelling the dialog, or getting no profile back, leaves settings unchanged. An edit
		/// removes the source profile before adding the result, then saves, reloads and selects the
		/// new profile.
		/// </summary>
		private async Task CreateOrEditProfile(PublishProfileSetting? editSource = null) {
			TaskUtilities.VerifyAccess();
			try {
				// The flag tells the profile dialog to work in width-only mode.
				var vm = m_resolver.Resolve<CreatePublishProfileViewModel>(m_sizeMode == FavoriteSizeMode.Width);
				vm.Init(editSource);

				var success = m_modalDialogHost.ShowDialog(vm);
				if (success is not true || vm.Profile is not { } profile) {
					return;
				}

				var profiles = await m_settings.Load<IPublishProfileSettings>().ConfigureAwait(true);
				if (editSource is not null) {
					profiles.Items.Remove(editSource);
				}

				profiles.Items.Add(profile);
				await m_settings.Save(profiles).ConfigureAwait(true);
				await LoadProfiles().ConfigureAwait(true);

				SelectProfile(profile);
			} catch (Exception e) {
				var action = editSource is not null ? "edit" : "create";
				m_errorSink.ReportError(e, $"Failed to {action} new publish profile");
			}
		}

		private partial class DummyPresentationSizeProvider: ObservableObject, IPresentationSizeProvider {
			[ObservableProperty]
			private ChartSizeUnit m_unit;

			[ObservableProperty]
			private Size m_presentationSizeInUnit;

			[ObservableProperty]
			private bool m_isFixedSize = true;

			public bool IsEmbeddedAndPrimary => false;

			public IUndoTransaction? BeginUndoTransaction(string? description) => null;
		}
	}
}
