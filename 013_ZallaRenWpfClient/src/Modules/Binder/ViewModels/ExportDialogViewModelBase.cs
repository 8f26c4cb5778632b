/*
 * Abstract view model for chart export dialogs that ties size, width, format, DPI and target
 * directory pickers to a shared export configuration. The constructor seeds the size and width
 * pickers from the first visible binder view or the renderer, then lets a saved explicit size from
 * the configuration override them. Directory, CopyPathToClipboard and FontRenderingPolicy read and
 * write the configuration directly. DoExportCommand writes the remaining choices back and saves
 * the configuration. Subclasses supply validation, CanDoExportCommand, DoBrowse and the page-range
 * and include-all/none hooks.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Analytics;
using ZallaRen.Common;
using ZallaRen.Common.Enums;
using ZallaRen.Common.Extensions;
using ZallaRen.Settings2;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.ChartRendering;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Modules.ChartSize;
using ZallaRen.WpfClient.Modules.ChartWidth;
using ZallaRen.WpfClient.Modules.ChartWidth.ViewModel;
using ZallaRen.WpfClient.Modules.ExportChart;
using ZallaRen.WpfClient.Svg;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using CommunityToolkit.Mvvm.ComponentModel;
using Prism.Commands;

namespace ZallaRen.WpfClient.Modules.Binder.ViewModels
{
	public abstract partial class ExportDialogViewModelBase<T, TState>
		: WindowViewModelBase<T, TState>, IPresentationSizeProvider, INotifyPropertyChanged, IDataErrorInfo, ISelectImageSizeTemplateViewModel
		where T : IWindowView
		where TState : IWindowPositionConfiguration
	{
		/// <summary>
		/// Changes to either favorites flag also raise ShowSaveFavorites, which is the OR of both.
		/// </summary>
		[ObservableProperty]
		[NotifyPropertyChangedFor(nameof(ShowSaveFavorites))]
		bool isSizeFavoritesEnabled;

		[ObservableProperty]
		[NotifyPropertyChangedFor(nameof(ShowSaveFavorites))]
		bool isWidthFavoritesEnabled;

		/// <summary>
		/// The current size of the control.
		/// </summary>
		[ObservableProperty]
		string currentSize;

		readonly ChartRenderer m_renderer;
		/// <summary>
		/// Png is only the initial value; the constructor replaces it with the configured format.
		/// </summary>
		ImageExportFormat m_exportFormat = ImageExportFormat.Png;
		PrintPreviewItemViewModel m_pagePreviewRoot;

		public List<PageRange> PageRanges { get; } = new List<PageRange>();

		public bool IsPageRangesValid { get; set; } = true;

		/// <summary>
		/// Gets a copy of the <see cref="DpiOptions"/> option.
		/// ShownDpiOptions is used to bind to the view.
		/// </summary>
		public ObservableCollection<int> ShownDpiOptions { get; } = new ObservableCollection<int>();

		public ObservableCollection<ValueDescription<ImageExportFormat>> ShownExportFormats { get; } = new ObservableCollection<ValueDescription<ImageExportFormat>>();

		public List<ValueDescription<ImageExportFormat>> ExportImageFormats { get; } = new List<ValueDescription<ImageExportFormat>>(3)
		{
			new ValueDescription<ImageExportFormat>(ImageExportFormat.Png, "PNG", "PNG is a standard bitmap format suitable for publishing on the web or in e-mails"),
			new ValueDescription<ImageExportFormat>(ImageExportFormat.Svg, "SVG", "SVG is a standard vector format that works with many tools"),
			new ValueDescription<ImageExportFormat>(ImageExportFormat.Emf, "EMF", "Enhanced Metafile is a Windows specific vector graphics format suitable for importing into publishing and designer tools"),
		};

		public List<ValueDescription<ImageExportFormat>> ExportVideoFormats { get; } = new List<ValueDescription<ImageExportFormat>>(2)
		{
			new ValueDescription<ImageExportFormat>(ImageExportFormat.Gif, "GIF", "GIF is a bitmap image format widely used for simple graphics, animations, and web images"),
			new ValueDescription<ImageExportFormat>(ImageExportFormat.Mp4, "MP4", "MP4 is a digital multimedia format most used to store video"),
		};

		/// <summary>
		/// Claimed while DoBrowseCommand runs, so a second browse request cannot start until the
		/// first returns.
		/// </summary>
		readonly InProgressFlag m_isBrowsing = new InProgressFlag();
		/// <summary>
		/// The constructor overwrites this with the configured DPI.
		/// </summary>
		int m_selectedDpi = 96;
		string m_pages = string.Empty;

		protected ExportDialogViewModelBase(T view, string configurationName, IShowHelpTopic showHelp, string topic, IExportChartConfiguration exportConfiguration, IErrorSink errorSink, ChartSizeViewModel chartSizeViewModel, ChartWidthViewModel chartWidthViewModel, BinderWindowViewModel binderWindow = null, ChartRenderer renderer = null)
			: base(view, configurationName, showHelp, topic)
		{
			this.ExportConfiguration = exportConfiguration;
			this.ErrorSink = errorSink;
			this.ChartSizes = chartSizeViewModel;
			this.ChartWidths = chartWidthViewModel;
			this.m_renderer = renderer;


			// DpiOptions builds a new list on each access, so this copy can be trimmed without
			// touching the source; IsShowDpiText detects a trimmed copy by comparing counts.
			ShownDpiOptions.AddRange(DpiOptions);

			var currentBinderSize = GetCurrentBinderSize(binderWindow, renderer);
			if (currentBinderSize != null)
			{
				var size = currentBinderSize.Value;
				// The current view size becomes a pixel-based "Current size" entry, and the fixed
				// width and height start at that size.
				ChartSizes.Initialize(this, new ChartSizeItem("Current size", new Size { Width = size.Width, Height = size.Height }, ChartSizeUnit.Pixel, "Application", false, false), false);
				ChartSizes.SelectedChartUnit = ChartSizeUnit.Pixel;
				ChartSizes.FixedWidthInUnit = size.Width;
				ChartSizes.FixedHeightInUnit = size.Height;
				// The width picker is seeded with the same pixel width, so width-only exports
				// default to the on-screen width.
				ChartWidths.Initialize(this, new ChartWidth.ChartWidth(string.Empty, size.Width, PresentationSizeInUnit.Width, Unit, string.Empty, false, false), true);
			}
			else
			{
				ChartSizes.Initialize(this);
			}

			// A height of 0.0 in the configuration means no explicit size was saved, because
			// DoExportCommand writes 0.0 for current-size and width-only exports. In that case the
			// binder-derived size set above is kept.
			if (ExportConfiguration.Height != 0.0)
			{
				ChartSizes.SelectedChartUnit = ExportConfiguration.ChartSizeUnit;
				ChartSizes.FixedWidthInUnit = ExportConfiguration.Width;
				ChartSizes.FixedHeightInUnit = ExportConfiguration.Height;
			}

			// Falls back to the first favorite when initialization selected none; it stays null if
			// there are no favorites.
			if (ChartSizes.SelectedFavorite == null)
				ChartSizes.SelectedFavorite = ChartSizes.Favorites.FirstOrDefault();

			ExportFormat = ExportConfiguration.ExportFormat;
			// Assigns the field rather than SelectedDpi, whose setter calls
			// ExportCommand.RaiseCanExecuteChanged while ExportCommand is still unassigned.
			this.m_selectedDpi = ExportConfiguration.Dpi;

			ExportCommand = new DelegateCommand(DoExportCommand, CanDoExportCommand);
			BrowseCommand = new DelegateCommand(DoBrowseCommand);
			IncludeAllCommand = new DelegateCommand(DoExecuteIncludeAllCommand);
			IncludeNoneCommand = new DelegateCommand(DoExecuteIncludeNoneCommand);

			// ExportFormat has two observers: one refreshes the DPI and font-policy enablement,
			// the other refreshes ShowSvgSettings.
			Observe(nameof(ExportFormat), UpdateFromExportFormat);
			Observe(nameof(SelectedDpi), UpdateDpi);
			Observe(nameof(ExportFormat), () => OnPropertyChanged(nameof(ShowSvgSettings)));
		}

		/// <summary>
		/// Prefers the first visible cached binder view: its ActualWidth/ActualHeight divided by 96
		/// is treated as inches and converted to pixels, then truncated to int. Otherwise it uses
		/// the renderer's actual size, truncated. It returns null when neither source is available.
		/// </summary>
		Size? GetCurrentBinderSize(BinderWindowViewModel binderWindow, ChartRenderer renderer)
		{
			if (binderWindow != null)
			{
				var currentBinderSelection = binderWindow.Selection.CachedViews.FirstOrDefault(item => item.Visibility == Visibility.Visible);
				if (currentBinderSelection != null)
					return new Size((int)ChartSizeUnitConverter.TransformUnitToPixel(currentBinderSelection.ActualWidth / 96, ChartSizeUnit.Inch), (int)ChartSizeUnitConverter.TransformUnitToPixel(currentBinderSelection.ActualHeight / 96, ChartSizeUnit.Inch));
			}
			if (renderer != null)
				return new Size((int)renderer.ActualSize.Width, (int)renderer.ActualSize.Height);
			return null;
		}

		/// <summary>
		/// Runs via the SelectedDpi observer, so a DPI change reaches the configuration immediately
		/// rather than only on export.
		/// </summary>
		public void UpdateDpi()
		{
			ExportConfiguration.Dpi = SelectedDpi;
		}

		/// <summary>
		/// Called to execute the export command.
		/// </summary>
		public DelegateCommand ExportCommand { get; }

		/// <summary>
		/// Called to execute the browse command.
		/// </summary>
		public ICommand BrowseCommand { get; }

		public ICommand IncludeNoneCommand { get; }

		public ICommand IncludeAllCommand { get; }

		public ChartSizeViewModel ChartSizes { get; }

		public ChartWidthViewModel ChartWidths { get; }

		public ChartRenderer Renderer => m_renderer;

		protected IErrorSink ErrorSink { get; }

		/// <summary>
		/// Show settings for SVG.
		/// </summary>
		public bool ShowSvgSettings => ExportFormat == ImageExportFormat.Svg;

		/// <summary>
		/// Shows save favorites checkbox
		/// </summary>
		public bool ShowSaveFavorites => IsWidthFavoritesEnabled || IsSizeFavoritesEnabled;

		#region property Directory

		/// <summary>
		/// Gets and sets the directory to export to.
		/// </summary>
		public string Directory
		{
			// The directory lives only in the configuration. The setter re-queries
			// CanDoExportCommand because whether export is allowed can depend on the directory.
			get => ExportConfiguration.Directory;
			set
			{
				if (ExportConfiguration.Directory != value)
				{
					ExportConfiguration.Directory = value;
					OnPropertyChanged(nameof(Directory));
					ExportCommand.RaiseCanExecuteChanged();
				}
			}
		}

		#endregion

		#region Pages

		public string Pages
		{
			get => m_pages;
			set
			{
				if (m_pages != value)
				{
					m_pages = value;
					// PageRanges is recomputed before Pages is announced, so listeners see ranges
					// that match the new text.
					UpdatePageRangeFromText();
					OnPropertyChanged(nameof(Pages));
				}
			}
		}
		#endregion

		/// <summary>
		/// Per-property validation for IDataErrorInfo comes from subclasses; Error is always empty,
		/// so only per-field messages are shown.
		/// </summary>
		public abstract string this[string columnName] { get; }

		public string Error => string.Empty;

		#region Dpi

		public int SelectedDpi
		{
			get => this.m_selectedDpi;
			set
			{
				if (value != this.m_selectedDpi)
				{
					this.m_selectedDpi = value;
					OnPropertyChanged(nameof(SelectedDpi));
					// CanDoExportCommand is re-evaluated after each DPI change.
					ExportCommand.RaiseCanExecuteChanged();
				}
			}
		}

		#endregion

		#region property PageCount

		/// <summary>
		/// Gets and sets the test page count,
		/// which is the number of pages to render on the PageRange page.
		/// Set to zero to disable.
		/// </summary>
		public int PageCount { get; set;}

		#endregion

		#region property ExportWidth

		/// <summary>
		/// Gets and sets the size of the export.
		/// </summary>
		public int ExportWidth { get; set; }
		#endregion

		#region property ExportHeight

		/// <summary>
		/// Gets and sets the size of the export.
		/// </summary>
		public int ExportHeight { get; set; }
		#endregion

		#region property SelectedHeight

		/// <summary>
		/// Gets and sets the selected size of the export which is used for sanity checking.
		/// </summary>
		public double SelectedHeight { get; set; }
		#endregion

		#region property SelectedWidth

		/// <summary>
		/// Gets and sets the selected size of the export which is used for sanity checking.
		/// </summary>
		public double SelectedWidth { get; set; }
		#endregion

		#region property CopyPathToClipboard
		public bool CopyPathToClipboard
		{
			get => this.ExportConfiguration.CopyPathToClipboard;
			set
			{
				if (ExportConfiguration.CopyPathToClipboard != value)
				{
					ExportConfiguration.CopyPathToClipboard = value;
					OnPropertyChanged(nameof(CopyPathToClipboard));
				}
			}
		}
		#endregion

		/// <summary>
		/// Gets whether to enable the dpi settings.
		/// </summary>
		public bool CanSetDpi => this.ExportFormat == ImageExportFormat.Png || this.ExportFormat == ImageExportFormat.Mp4 || this.ExportFormat == ImageExportFormat.Gif;

		/// <summary>
		/// Gets whether to enable font rendering policy settings.
		/// </summary>
		public bool CanSelectFontRenderingPolicy => this.ExportFormat == ImageExportFormat.Svg;

		public IExportChartConfiguration ExportConfiguration { get; }

		public PrintPreviewItemViewModel PagePreviewRoot
		{
			get => this.m_pagePreviewRoot;
			set => UpdateProperty(ref m_pagePreviewRoot, value);
		}

		/// <summary>
		/// A fresh list per call; callers may modify what they receive without affecting later
		/// calls.
		/// </summary>
		public List<int> DpiOptions => [96, 120, 240, 300, 600, 1200,];

		/// <summary>Gets the list of font rendering policy options.</summary>
		public IEnumerable<ValueDescription<FontRenderingPolicy>> FontRenderingPolicies => SvgRenderer.AllFontRenderingOptions.Wrap();

		/// <summary>
		///  Gets and sets the font rendering policy for SVG exports
		/// </summary>
		public FontRenderingPolicy FontRenderingPolicy
		{
			get => ExportConfiguration.SvgFontRenderingPolicy;
			set
			{
				if (ExportConfiguration.SvgFontRenderingPolicy != value)
				{
					ExportConfiguration.SvgFontRenderingPolicy = value;
					OnPropertyChanged(nameof(FontRenderingPolicy));
				}
			}
		}	

		#region property ExportFormat

		public ImageExportFormat ExportFormat
		{
			get => m_exportFormat;
			set => UpdateProperty(ref m_exportFormat, value);
		}

		#endregion

		/// <summary>
		/// True only for GIF or MP4 when some DPI choices have been removed from ShownDpiOptions.
		/// </summary>
		public bool IsShowDpiText => ShownDpiOptions.Count < DpiOptions.Count && (ExportFormat == ImageExportFormat.Mp4 || ExportFormat == ImageExportFormat.Gif);

		public ChartSizeUnit Unit { get; set; }

		public Size PresentationSizeInUnit { get; set; }

		public bool IsFixedSize { get; set; }

		/// <summary>
		/// Always true for export dialogs.
		/// </summary>
		public bool IsEmbeddedAndPrimary => true;

		public virtual void UpdateFromExportFormat()
		{
			OnPropertyChanged(nameof(CanSetDpi));
			OnPropertyChanged(nameof(CanSelectFontRenderingPolicy));
		}

		public virtual void UpdatePageRangeFromText()
		{ }

		public virtual void UpdatePageRangeFromPages()
		{ }

		public abstract bool CanDoExportCommand();

		/// <summary>
		/// Stores the chosen size first, then a selected width favorite that is not the current
		/// size overrides it. For example, a size of 800x600 px plus a 5-inch width favorite saves
		/// Width 5, Height 0.0 and the width picker's unit. The format, DPI, directory and font
		/// policy follow, and Save persists everything.
		/// </summary>
		public virtual void DoExportCommand()
		{
			var selectedSizeFavorite = ChartSizes.SelectedFavorite;
			if (selectedSizeFavorite != null && selectedSizeFavorite.IsCurrentSize)
			{
				// Only Height is cleared; Width and ChartSizeUnit keep their previous values, and
				// the 0.0 height tells the next constructor not to restore a fixed size.
				ExportConfiguration.Height = 0.0;
			}
			else
			{
				ExportConfiguration.Width = ChartSizes.FixedWidthInUnit;
				ExportConfiguration.Height = ChartSizes.FixedHeightInUnit;
				ExportConfiguration.ChartSizeUnit = ChartSizes.SelectedChartUnit;
			}

			var selectedWidthFavorite = ChartWidths.SelectedFavorite;
			if (selectedWidthFavorite != null && !selectedWidthFavorite.IsCurrentSize)
			{
				ExportConfiguration.Width = selectedWidthFavorite.Width;
				ExportConfiguration.Height = 0.0;
				ExportConfiguration.ChartSizeUnit = ChartWidths.SelectedChartUnit;
			}

			ExportConfiguration.ExportFormat = ExportFormat;
			this.ExportConfiguration.Dpi = this.SelectedDpi;
			this.ExportConfiguration.CopyPathToClipboard = this.CopyPathToClipboard;
			ExportConfiguration.Directory = Directory;
			ExportConfiguration.SvgFontRenderingPolicy = FontRenderingPolicy;

			// Nothing is saved until this call, apart from the fields that properties and the DPI
			// observer already wrote.
			ExportConfiguration.Save();
		}

		/// <summary>
		/// Browse for a directory to export to.
		/// </summary>
		public void DoBrowseCommand()
		{
			// Returns immediately if a browse is already running; disposing the claim releases the
			// flag even when DoBrowse throws.
			if (m_isBrowsing.IsClaimed)
				return;
			using (m_isBrowsing.Claim())
			{
				try
				{
					DoBrowse();
				}
				catch (InvalidOperationException ex)
				{
					ErrorSink.ReportUserError(ex);
				}
				catch (UnauthorizedAccessException ex)
				{
					// Access failures get a specific message; every other exception is reported
					// with its own message and is not rethrown.
					ErrorSink.ReportUserError(ex, "You do not have access to specified directory.");
				}
				catch (Exception ex)
				{
					ErrorSink.ReportUserError(ex);
				}
			}
		}

		public abstract void DoBrowse();

		public virtual void DoExecuteIncludeAllCommand()
		{ }

		public virtual void DoExecuteIncludeNoneCommand()
		{ }

		/// <summary>
		/// Returns the lowercase extension without a dot, e.g. Mp4 gives "mp4"; any other enum
		/// value throws.
		/// </summary>
		public string GetStringExtensionForExportFormat(ImageExportFormat format)
		{
			switch (format)
			{
				case ImageExportFormat.Png:
					return "png";
				case ImageExportFormat.Emf:
					return "emf";
				case ImageExportFormat.Svg:
					return "svg";
				case ImageExportFormat.Gif:
					return "gif";
				case ImageExportFormat.Mp4:
					return "mp4";
			}

			throw new ArgumentOutOfRangeException(nameof(format), format, "Unknown image format.");
		}

		/// <summary>
		/// Expects a leading dot and matches case-insensitively, e.g. ".Svg" becomes "SVG" and then
		/// Svg. Null or empty input returns null, but an unknown extension throws.
		/// </summary>
		public ImageExportFormat? GetExportFormatFromStringExtension(string extension)
		{
			if (string.IsNullOrEmpty(extension))
				return null; // Better to return null than throw exception, else we can't set filename from given filename

			switch (extension.Substring(1).ToUpperInvariant())
			{
				case "EMF":
					return ImageExportFormat.Emf;
				case "PNG":
					return ImageExportFormat.Png;
				case "SVG":
					return ImageExportFormat.Svg;
				case "GIF":
					return ImageExportFormat.Gif;
				case "MP4":
					return ImageExportFormat.Mp4;
			}
			throw new ArgumentOutOfRangeException(extension, "Unknown image format.");
		}

		/// <summary>
		/// No undo support: callers always get null.
		/// </summary>
		public IUndoTransaction BeginUndoTransaction(string description)
		{
			return null;
		}
	}
}
