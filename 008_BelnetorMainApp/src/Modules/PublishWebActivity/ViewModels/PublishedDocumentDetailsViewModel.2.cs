/*
 * Shows the details of one selected publication. Initialize fetches the publication's details,
 * resolves its storage path to an absolute remote path, builds a display name, and then sets
 * Details, DocumentPresentationName and ImageSource for binding. Each Initialize call cancels the
 * previous call's token source, so a slower earlier load that finishes late cannot overwrite the
 * newer selection. ErrorMessage acts as the state flag: OpenDocumentCommand is enabled only when
 * Details is set and ErrorMessage is null. Preview images are cached per URI, and each entry is
 * dropped five minutes after it is added.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Xml.Serialization;
using ZallaRen.Analytics;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.FileStorage;
using ZallaRen.PublishDocument;
using ZallaRen.UsageStatistics;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Modules.Sharing;
using ZallaRen.WpfClient.ViewModels;
using Belnetor.MainApp.Activities;
using Prism.Commands;
using XamlToys.Diagnostics;

namespace Belnetor.MainApp.Modules.PublishWebActivity.ViewModels;

public sealed class PublishedDocumentDetailsViewModel :
	ViewModelBase
{
	/// <summary>
	/// Shown both when path resolution fails during loading and when opening finds no resolved
	/// path.
	/// </summary>
	private const string ResolveErrorMessage = "Source file is not available";

	private readonly IErrorSink m_errorSink;
	private readonly ILogger m_logger;
	private readonly IPublishDocumentCommunicator m_communicator;
	private readonly IActivityManager m_activityManager;
	private readonly IShareData m_shareData;
	private readonly IStorageRepository m_storageRepository;
	private readonly IUsageCounter m_usageCounter;
	/// <summary>
	/// Filled by GetImageFromUri. Entries leave one by one through PruneCache, or all at once
	/// through ClearCache.
	/// </summary>
	private readonly Dictionary<Uri, BitmapImage?> m_cachedImages = new();

	/// <summary>
	/// Belongs to the latest Initialize call. It is never passed to the awaited calls and is only
	/// checked after they return.
	/// </summary>
	private CancellationTokenSource? m_cts;
	private PublishDocumentResponse? m_details;
	private BitmapImage? m_imageSource;
	/// <summary>
	/// Starts non-null, so OpenDocumentCommand is disabled until a load succeeds.
	/// </summary>
	private string m_errorMessage = "Select a publication";
	private string? m_name;
	private string? m_documentPresentationName;

	public PublishedDocumentDetailsViewModel(
		ILogger logger,
		IErrorSink errorSink,
		IPublishDocumentCommunicator communicator,
		IActivityManager activityManager,
		IShareData shareData,
		IStorageRepository storageRepository,
		IUsageCounter usageCounter)
	{
		m_logger = logger;
		m_errorSink = errorSink;
		m_communicator = communicator;
		m_activityManager = activityManager;
		m_shareData = shareData;
		m_storageRepository = storageRepository;
		m_usageCounter = usageCounter;

		CopyUrlCommand = new DelegateCommand<object>(ExecuteCopyUrl);
		ShareCommand = new DelegateCommand<object>(ExecuteShare, CanExecuteShare);

		// ObservesProperty raises CanExecuteChanged whenever ErrorMessage or Details changes, so
		// the button follows each load's outcome.
		OpenDocumentCommand = new DelegateCommand<object>(ExecuteOpenDocument, _ => m_details != null && ErrorMessage == null)
			.ObservesProperty(() => ErrorMessage)
			.ObservesProperty(() => Details);
	}

	public DelegateCommand<object> OpenDocumentCommand { get; }

	private void ExecuteOpenDocument(object? obj)
	{
		m_usageCounter.Increment("MainApp.PublishWeb.OpenDocument");

		// ResolvedPath is filled in by Initialize before the response becomes Details.
		var path = Details.ResolvedPath;

		if (path != null)
		{
			m_activityManager.Open([path], "document");
		}
		else
		{
			m_errorSink.ReportUserError(ResolveErrorMessage);
		}
	}

	public async void Initialize(
		PublishedDocumentDefinitionViewModel? document,
		bool hasMultipleSelection)
	{
		// Must run on the UI thread, because the bound properties and the cancellation bookkeeping
		// are touched without locking.
		TaskUtilities.VerifyAccess();

		// Cancels before the early returns, so choosing several publications or none also discards
		// a pending load.
		m_cts?.Cancel();

		if (hasMultipleSelection)
		{
			ErrorMessage = "Multiple publications selected";
			return;
		}

		if (document == null)
		{
			ErrorMessage = "Select a publication";
			return;
		} 
			
		m_logger.LogDebug($"Loading details for id={document.PublishId} ({document.FileName})");

		// The local copy keeps the checks below tied to this call's source even after a later call
		// replaces m_cts.
		var cts = m_cts = new CancellationTokenSource();

		try
		{	
			// Cleared before awaiting so that the previous publication's details are not shown
			// while the new one loads.
			ErrorMessage = null;
			Details = null;
			Name = document.Title;

			var response = (await m_communicator.GetPublishedDocumentDetails(document.PublishId).ConfigureAwait(true)).Result();
		
			if (response.ErrorMessage != null)
			{
				if (!cts.IsCancellationRequested)
				{
					ErrorMessage = response.ErrorMessage;
				}

				return;
			}

			var path = await m_storageRepository.ResolveAbsoluteRemotePath(response.Path).ConfigureAwait(true);
			if (path == null)
			{
				if (!cts.IsCancellationRequested)
				{
					ErrorMessage = ResolveErrorMessage;
				}

				return;
			}

			response.ResolvedPath = path;

			// FormatPaths takes a sequence, so the single path is wrapped and the first formatted
			// result is taken.
			var mriSymbolicName = (await m_storageRepository.FormatPaths(path.Yield()).ConfigureAwait(true)).First();

			// An unknown type throws here. The catch below reports it unless this load was already
			// superseded.
			var typeString = response.Type switch
			{
				PublishDocumentType.Static => "This is a static image of ",
				PublishDocumentType.Accumulate => "This is a dynamic image of ",
				_ => throw new InvalidOperationException(FormattableString.Invariant($"Unknown type of publication: {response.Type}")),
			};

			// This is the last check after the final await and before any result property is set.
			if (cts.IsCancellationRequested)
			{
				return;
			}

			Details = response;
			DocumentPresentationName = typeString + mriSymbolicName;
			ImageSource = GetImageFromUri(Details.PresentationUri);
			// ShowAnimationSettings is computed from Details, so it needs its own change
			// notification.
			OnPropertyChanged(nameof(ShowAnimationSettings));
		}
		catch (Exception e)
		{
			// Failures from a superseded load are dropped without being reported.
			if (cts.IsCancellationRequested)
			{
				return;
			}

			m_errorSink.ReportError(e, "Failed to initialize published document details.");
		}
	}

	public string? Name
	{
		get => m_name;
		set => UpdateProperty(ref m_name, value);
	}

	public string ErrorMessage
	{
		get => m_errorMessage;
		private set => UpdateProperty(ref m_errorMessage, value);
	}
		
	public string? DocumentPresentationName
	{
		get => m_documentPresentationName;
		private set => UpdateProperty(ref m_documentPresentationName, value);
	}

	public PublishDocumentResponse? Details
	{
		get => m_details;
		private set => UpdateProperty(ref m_details, value);
	}

	public bool ShowAnimationSettings => Details?.ImageFormat == PublishDocumentImageFormat.Motion;

	public BitmapImage? ImageSource
	{
		get => m_imageSource;
		private set => UpdateProperty(ref m_imageSource, value);
	}

	public void ClearCache()
	{
		m_cachedImages.Clear();
	}

	/// <summary>
	/// A cache hit returns the stored image. Otherwise a new BitmapImage is built and stored, and
	/// its removal is scheduled. On failure nothing is stored, so the next call tries again.
	/// </summary>
	private BitmapImage? GetImageFromUri(Uri uri)
	{
		try
		{
			if (m_cachedImages.TryGetValue(uri, out var image))
			{
				return image;
			}

			var bitMapImage = new BitmapImage();
			bitMapImage.BeginInit();
			bitMapImage.UriSource = uri;
			bitMapImage.EndInit();
			PruneCache(uri);

			return m_cachedImages[uri] = bitMapImage;
		}
		catch (Exception e)
		{
			m_errorSink.ReportError(e, "Failed to load image from URI: {0}", uri);
			return null;
		}
	}

	/// <summary>
	/// The delay resumes on the UI thread, so the removal does not race with GetImageFromUri.
	/// </summary>
	private async void PruneCache(Uri uri)
	{
		/* We remove the image from the cache after a certain amount of time.
		 * This is to avoid the cache growing indefinitely. */
		TaskUtilities.VerifyAccess();
		await Task.Delay(TimeSpan.FromMinutes(5)).ConfigureAwait(true);
		m_cachedImages.Remove(uri);
	}

	public ICommand CopyUrlCommand { get; }
	private void ExecuteCopyUrl(object? args)
	{		
		// Any parameter other than a ClipboardLinkType does nothing, and so does calling before
		// details are loaded.
		if (args is ClipboardLinkType clipboardCopyType)
		{
			if (m_details != null)
			{
				var type = clipboardCopyType;
				PublishedDocumentsViewModel.CopyUrl(type, m_errorSink, new List<IPublishableDocument> { m_details });
			}
		}
	}

	public ICommand ShareCommand { get; }
	private bool CanExecuteShare(object? args) => m_shareData.CanShareData;
	private void ExecuteShare(object? args)
	{
		// Checked again at execution time; nothing is shared until details are loaded.
		if (!m_shareData.CanShareData || m_details == null)
		{
			return;
		}
			
		m_shareData.Share(new DataToShare(m_details.Title, m_details.Comment)
		{
			WebLink = m_details.PublishingUri,
			Html = PublishedDocumentsViewModel.GetHtml(m_details),
		});

		// Counted only after a share has actually been issued.
		m_usageCounter.Increment("MainApp.PublishWeb.Share");
	}
}
