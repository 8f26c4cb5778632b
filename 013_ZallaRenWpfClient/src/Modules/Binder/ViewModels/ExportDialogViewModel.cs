/*
 * Backs the Export to PowerPoint dialog. It collects a directory and file name, slide size,
 * orientation, a link option and the pages to include, then saves the export settings and closes
 * the view with a true result. Initialize must run before anything touches the pages, because it
 * builds PagePreviewRoot by walking the binder's channel tree with a private visitor that numbers
 * every page and presentation. The page selection is held in two forms that are kept in step: the
 * preview items' Include flags and the Pages range text. m_updatingInclude suppresses the feedback
 * between those two forms. The Export command is enabled only when the range is valid, pages
 * exist, and IDataErrorInfo reports no file name or directory errors.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Prism.Commands;
using ZallaRen.FileStorage;
using ZallaRen.Settings2;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.Analyses.Binder;
using ZallaRen.WpfClient.Analyses.Charting;
using ZallaRen.WpfClient.Interactivity.Printing;
using ZallaRen.WpfClient.Modules.ExportChart;
using ZallaRen.WpfClient.ViewModels;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.Common;
using SlideSizeValues = DocumentFormat.OpenXml.Presentation.SlideSizeValues;

namespace ZallaRen.WpfClient.Modules.Binder.ViewModels
{
	public sealed class ExportDialogViewModel : WindowViewModelBase<IDialogView<ExportDialogViewModel>>, IPageSelectorHost, IDataErrorInfo
   {
		private readonly ISaveDialogFacade m_saveDialogFacade;
		private readonly IErrorSink m_errorSink;
        private readonly IExportChartConfiguration m_exportConfiguration;
        private readonly IMessageBoxFacade m_messageBoxFacade;
        private readonly BinderWindowViewModel m_binderWindow;

		/// <summary>
		/// Holds the range text as typed or as rebuilt from the Include flags, for example "1-3,
		/// 5".
		/// </summary>
		private string m_pages;
		/// <summary>
		/// Null means that no explicit subset applies: either every page is included or the text is
		/// blank.
		/// </summary>
		private List<PageRange> m_pageRanges;
		/// <summary>
		/// Set while this class changes Include flags in bulk, so that UpdatePageRange returns
		/// early instead of treating those changes as user edits.
		/// </summary>
		private bool m_updatingInclude;
		/// <summary>
		/// Stops a second save dialog from opening while one is already showing.
		/// </summary>
		private bool m_isBrowsing;
		private string m_fileName;
		private bool m_embedAsLinks;
		private SlideSize m_slideSize;
		private bool m_isLandscape = true;

		public ExportDialogViewModel(
			IDialogView<ExportDialogViewModel> view, 
			ISettingsRepository settingsRepository, 
			IShowHelpTopic showHelp,
            ISaveDialogFacade saveDialogFacade,
            IErrorSink errorSink,
            IExportChartConfiguration exportConfiguration,
            IMessageBoxFacade messageBoxFacade,
            BinderWindowViewModel binderWindow)
			: base(view, typeof(ExportDialogViewModel).FullName, showHelp, "binderexportdialog")
		{
         m_saveDialogFacade = saveDialogFacade;
         m_errorSink = errorSink;
         m_exportConfiguration = exportConfiguration;
         m_messageBoxFacade = messageBoxFacade;
         m_binderWindow = binderWindow;

         m_saveDialogFacade.Title = "Export PowerPoint";
			m_saveDialogFacade.Filter.Add(new DialogFilter("PowerPoint", "*.pptx"));

			// Defaults to the first entry, Widescreen (16:9), which makes the order of SlideSizes
			// significant.
			m_slideSize = SlideSizes.First();

			view.Model = this;

			BrowseCommand = new DelegateCommand<object>(DoBrowseCommand);
			ExportCommand = new DelegateCommand<object>(ExecuteExport,CanExecuteExport);
			IncludeAllCommand = new DelegateCommand<object>(ExecuteIncludeAll);
			IncludeNoneCommand = new DelegateCommand<object>(ExecuteIncludeNone);

			// The three negations reduce to one. Linking is offered only when no presentation view
			// anywhere in the channel tree, found by recursing through group channels, has a
			// document with a null Path or a CloseRequestAction set.
			CanEmbedAsLinks = !!!binderWindow.Properties.Channels
				.SelectRecursive(c => c is BinderItemGroupPropertiesBase ? ((BinderItemGroupPropertiesBase)c).Channels : null)
				.OfType<PresentationViewProperties>()
				.Any(p => p.Document != null && (p.Document.Path == null || p.Document.CloseRequestAction != null));
		}

		public DelegateCommand<object> BrowseCommand { get; }

		private void DoBrowseCommand(object ignoredCommandParameter)
		{
			if (m_isBrowsing)
				return;
			m_isBrowsing = true;

			try
			{
				m_saveDialogFacade.DefaultExtension = "pptx";

				// The indexer returns an empty string when a property is valid, so these flags
				// actually mean "passes validation".
				bool isFileNameEmpty = string.IsNullOrEmpty(this["FileName"]);
				bool isDirectoryEmpty = string.IsNullOrEmpty(this["Directory"]);
				// With both values valid, the dialog is pre-filled with the full path; with only
				// the name valid, it gets just the name; an invalid name leaves the dialog's own
				// value in place.
				if (isFileNameEmpty && isDirectoryEmpty)
					m_saveDialogFacade.FileName = FilePath;
				else if (isFileNameEmpty)
					m_saveDialogFacade.FileName = FileName;

				// The initial directory is set only when the directory passes validation and
				// exists on disk.
				if (isDirectoryEmpty && System.IO.Directory.Exists(Directory))
				    m_saveDialogFacade.InitialDirectory = Directory;

				if (m_saveDialogFacade.ShowDialog())
				{
					// Splits the chosen path back into its two properties; the FileName setter
					// then adds .pptx if the chosen name has no extension.
					Directory = Path.GetDirectoryName(m_saveDialogFacade.FileName);
					FileName = Path.GetFileName(m_saveDialogFacade.FileName);
				}
			}
			catch (InvalidOperationException ex)
			{
            m_errorSink.ReportUserError(ex);
			}
			catch (UnauthorizedAccessException ex)
			{
            // Access failures get a specific message; every other failure is reported to the error
            // sink rather than escaping the command.
            m_errorSink.ReportUserError(ex, "You do not have access to specified directory.");
			}
			catch (Exception ex)
			{
            m_errorSink.ReportUserError(ex);
			}
			finally
			{
				// Resets the guard even when the dialog or reporting throws, so Browse never stays
				// blocked.
				m_isBrowsing = false;
			}
		}

		public string Directory
		{
			get => m_exportConfiguration.Directory;
            // The directory lives in the export configuration, which ExecuteExport persists with
            // Save. A change refreshes the Export command because directory validity gates it.
            set
			{
                if (m_exportConfiguration.Directory != value)
                {
                    m_exportConfiguration.Directory = value;

                    OnPropertyChanged(nameof(Directory));
                    ExportCommand.RaiseCanExecuteChanged();
                }
			}
		}

		public string FileName
		{
			get => m_fileName;
            set
			{
                if (m_fileName != value)
				{
                    // The extension is added only to names without invalid characters. An invalid
                    // name is stored as typed so that the indexer can report it. For example,
                    // "deck" becomes "deck.pptx", while "deck.old" is kept as it is.
                    if (value.IndexOfAny(Path.GetInvalidFileNameChars()) == -1)
					{
						value = String.IsNullOrEmpty(Path.GetExtension(value)) ? Path.ChangeExtension(value, ".pptx") : value;
					}

					m_fileName = value;

					OnPropertyChanged(nameof(FileName));
					ExportCommand.RaiseCanExecuteChanged();
				}
			}
		}


		public string FilePath
		{
			get
			{
				// Appends .pptx if the combined path still lacks an extension.
				var path = Path.Combine(Directory, FileName);
				if (string.IsNullOrEmpty(Path.GetExtension(path)))
                    path += ".pptx";
				return path;
			}
		}

      /// <summary>
      /// Widths and heights are in EMUs, at 914400 per inch, so 12192000 by 6858000 is 13.333 by
      /// 7.5 inches.
      /// </summary>
      public ObservableCollection<SlideSize> SlideSizes { get; } = new ObservableCollection<SlideSize>
      {
         new SlideSize("Widescreen (16:9)", 12192000, 6858000, "Widescreen", SlideSizeValues.Screen16x9), 
         new SlideSize("Standard (4:3)", 9144000, 6858000, "On-screen Show (4:3)", SlideSizeValues.Screen4x3), 
         new SlideSize("Letter paper", 9144000, 6858000, "Letter Paper (8.5x11 in)", SlideSizeValues.Letter), 
         new SlideSize("A4 paper", 9906000, 6858000, "A4 Paper (210x297 mm)", SlideSizeValues.A4) 
      };

      /// <summary>
      /// Starts true and raises no change notification; it is read only through CanExecuteExport.
      /// </summary>
      public bool IsPageRangesValid { get; private set; } = true;

		public SlideSize SlideSize
		{
			get => m_slideSize;
            set => UpdateProperty(ref m_slideSize, value, nameof(SlideSize));
        }

		public bool IsLandscape
		{
			get => m_isLandscape;
            set => UpdateProperty(ref m_isLandscape, value, nameof(IsLandscape));
        }

		public bool IsCopyPathToClipboardEnabled
		{
			get => m_exportConfiguration.CopyPathToClipboard;
            set
			{
				if (m_exportConfiguration.CopyPathToClipboard != value)
				{
                    m_exportConfiguration.CopyPathToClipboard = value;
					OnPropertyChanged(nameof(IsCopyPathToClipboardEnabled));
				}
			}
		}

		public bool OpenExportedFile
		{
			get => m_exportConfiguration.OpenExportedFile;
            set
			{
				if (m_exportConfiguration.OpenExportedFile != value)
				{
                    m_exportConfiguration.OpenExportedFile = value;
					OnPropertyChanged(nameof(OpenExportedFile));
				}
			}
		}

		/// <summary>
		/// Computed once in the constructor and never refreshed.
		/// </summary>
		public bool CanEmbedAsLinks { get; }

		public bool EmbedAsLinks
		{
			get => m_embedAsLinks;
            set => UpdateProperty(ref m_embedAsLinks, value, nameof(EmbedAsLinks));
        }

		public IReadOnlyCollection<PageRange> PageRanges => m_pageRanges;

		/// <summary>
		/// Zero until Initialize runs, which keeps Export disabled.
		/// </summary>
		public int PageCount { get; private set; }

		public DelegateCommand<object> IncludeNoneCommand { get; }

		/// <summary>
		/// Clears every page under the guard, then rebuilds the ranges once; with no pages
		/// included, the range becomes invalid and Export is disabled.
		/// </summary>
		private void ExecuteIncludeNone(object obj)
		{
			m_updatingInclude = true;
			try
			{
				PagePreviewRoot.Children.SelectRecursive(p => p.Children)
										.Where(p => p.IsPage)
					.ForEach(p => p.Include = false);
			}
			finally
			{
				m_updatingInclude = false;
			}
			UpdatePageRangeFromPages();
		}

		public DelegateCommand<object> IncludeAllCommand { get; }

		/// <summary>
		/// Includes every page under the guard; the rebuild then finds one full run and clears the
		/// range text.
		/// </summary>
		private void ExecuteIncludeAll(object obj)
		{
			m_updatingInclude = true;
			try
			{
				PagePreviewRoot.Children.SelectRecursive(p => p.Children)
										.Where(p => p.IsPage)
					.ForEach(p => p.Include = true);
			}
			finally
			{
				m_updatingInclude = false;
			}
			UpdatePageRangeFromPages();
		}

		public DelegateCommand<object> ExportCommand { get; }

		private bool CanExecuteExport(object arg)
		{
			// Export stays disabled while the range text fails to parse, the binder has no
			// pages, or the file name or directory fails validation.
			return IsPageRangesValid && PageCount > 0
				&& string.IsNullOrEmpty(this[nameof(FileName)])
				&& string.IsNullOrEmpty(this[nameof(Directory)]);
		}

		private void ExecuteExport(object obj)
		{
			var filePath = FilePath;
			// Overwriting needs confirmation; choosing Cancel returns and leaves the dialog open.
			if (File.Exists(filePath) && m_messageBoxFacade.ShowDialog(string.Format(CultureInfo.CurrentCulture, "The file '{0}' already exists.\nDo you want to overwrite that file?", filePath), "Overwrite file?", MessageBoxButton.OKCancel, MessageBoxImage.Question) != MessageBoxResult.OK)
				return;

			// A missing directory is reported rather than created.
			if (!System.IO.Directory.Exists(Directory))
			{
				m_messageBoxFacade.ShowDialog(string.Format(CultureInfo.CurrentCulture, "The directory '{0}' does not exist.\nPlease create it or choose an existing directory.", Directory), "Directory does not exist", MessageBoxButton.OK, MessageBoxImage.Asterisk);
				return;
			}

            // Persists the directory and the clipboard and open-file options before the view
            // closes with a true result.
            m_exportConfiguration.Save();
			View.Close(true);
		}

		/// <summary>
		/// Set only by Initialize, without a change notification.
		/// </summary>
		public string DialogTitle { get; private set; }

		public string Pages
		{
			get => m_pages;
            set
			{
				// Stores the text and then parses it; a parse error propagates out of the setter
				// after m_pages has already changed and the range has been marked invalid.
				if (m_pages != value)
				{
					m_pages = value;
					UpdatePageRangeFromText();
					OnPropertyChanged(nameof(Pages));
				}
			}
		}

		/// <summary>
		/// Preview items report Include changes here. When the source item is selected, its new
		/// Include value is copied to every selected page, so a multi-selection toggles together.
		/// </summary>
		public void UpdatePageRange(PrintPreviewItemViewModel source)
		{
			if (m_updatingInclude)
				return;

			m_updatingInclude = true;
			try
			{
				if (source.IsSelected)
				{
					bool newValue = source.Include;
					PagePreviewRoot.Children.SelectRecursive(p => p.Children).Where(p => p.IsPage && p.IsSelected).ForEach(p => p.Include = newValue);
				}
			}
			finally
			{
				m_updatingInclude = false;
			}

			UpdatePageRangeFromPages();
		}

		/// <summary>
		/// Collapses the included page numbers, in enumeration order, into runs; a run breaks
		/// whenever a number is not the previous one plus one. For example, 1, 2, 3, 5, 7, 8 gives
		/// the ranges 1–3, 5–5 and 7–8.
		/// </summary>
		private void UpdatePageRangeFromPages()
		{
			List<PageRange> ranges = new List<PageRange>();

			// Zero means no run has started yet; page numbers start at 1.
			int firstSelected = 0;
			int currentSelected = 0;
			foreach (int pageNumber in PagePreviewRoot
				.Children
				.SelectRecursive(p => p.Children)
				.Where(p => p.IsPage && p.Include)
				.Select(p => p.PageNumber))
			{
				if (firstSelected < 1)
				{
					firstSelected = currentSelected = pageNumber;
				}
				else
				{
					if (currentSelected + 1 == pageNumber)
					{
						currentSelected = pageNumber;
					}
					else
					{
						ranges.Add(new PageRange(firstSelected, currentSelected));
						firstSelected = currentSelected = pageNumber;
					}
				}
			}

			if (firstSelected > 0)
			{
				ranges.Add(new PageRange(firstSelected, currentSelected));
			}

			// No pages makes the range invalid. A single run covering 1 to PageCount, such as 1–4
			// of 4, clears the text and sets the ranges to null, meaning the whole binder. Only a
			// partial selection keeps explicit ranges.
			if (ranges.Count == 0)
			{
				IsPageRangesValid = false;
				m_pageRanges = null;
				m_pages = string.Empty;
                // Writes m_pages directly, bypassing the Pages setter, so the generated text is
                // not parsed again.
                OnPropertyChanged(nameof(Pages));
			}
			else if (ranges.Count == 1 && ranges[0].PageFrom == 1 && ranges[0].PageTo == PageCount)
			{
				IsPageRangesValid = true;
				m_pageRanges = null;
				m_pages = string.Empty;
                OnPropertyChanged(nameof(Pages));
            }
			else
			{
				IsPageRangesValid = true;
				m_pageRanges = ranges;
				m_pages = string.Join(", ", ranges);
                OnPropertyChanged(nameof(Pages));
			}

            ExportCommand.RaiseCanExecuteChanged();
        }

		private void UpdatePageRangeFromText()
		{
			try
			{
				// Blank text, or a binder with no pages, includes every page and clears the
				// explicit ranges.
				if (string.IsNullOrWhiteSpace(m_pages) || PageCount == 0)
				{
					m_updatingInclude = true;
					try
					{
						PagePreviewRoot.Children.SelectRecursive(p => p.Children).Where(p => p.IsPage).ForEach(p => p.Include = true);
					}
					finally
					{
						m_updatingInclude = false;
					}
					IsPageRangesValid = true;
					m_pageRanges = null;
					ExportCommand.RaiseCanExecuteChanged();
					return;
				}

				string rangeExceptionPostfix = PageCount == 1 ? " must empty or 1." : " must be between 1 and " + PageCount;

				List<PageRange> ranges = new List<PageRange>();
				// Empty parts are dropped, so "1,,3" reads as 1 and 3. Each part is then split on
				// the minus separator: one piece is a single page, two pieces form a range, and
				// more pieces throw. "-3" yields an empty first piece, so Int32.Parse throws a
				// FormatException.
				foreach (string part in m_pages.Split(StringUtilities.CommaSeparator, StringSplitOptions.RemoveEmptyEntries))
				{
					string[] spiltted = part.Split(StringUtilities.MinusSeparator);
					if (spiltted != null && spiltted.Length == 1)
					{
						string from = spiltted[0];
						int fromValue = Int32.Parse(from.Trim(), CultureInfo.CurrentCulture);
						if (fromValue <= 0 || fromValue > PageCount)
						{
							throw new ArgumentException(fromValue + rangeExceptionPostfix);
						}
						ranges.Add(new PageRange(fromValue));
					}
					else if (spiltted != null && spiltted.Length == 2)
					{
						string from = spiltted[0];
						string to = spiltted[1];
						int fromValue = Int32.Parse(from.Trim(), CultureInfo.CurrentCulture);
						int toValue = Int32.Parse(to.Trim(), CultureInfo.CurrentCulture);
						if (fromValue <= 0 || fromValue > PageCount)
						{
							throw new ArgumentException(fromValue + rangeExceptionPostfix);
						}
						if (toValue <= 0 || toValue > PageCount)
						{
							throw new ArgumentException(toValue + rangeExceptionPostfix);
						}
						// Reversed bounds are swapped, so "5-2" becomes 2–5.
						if (toValue < fromValue)
						{
							int temp = fromValue;
							fromValue = toValue;
							toValue = temp;
						}
						ranges.Add(new PageRange(fromValue, toValue));
					}
					else
					{
						throw new ArgumentException(part + " is not a valid range.");
					}
				}

				m_updatingInclude = true;
				try
				{
					// A page is included if it falls in any range, so overlapping ranges are
					// harmless.
					PagePreviewRoot.Children.SelectRecursive(p => p.Children)
										.Where(p => p.IsPage)
						.ForEach(p => p.Include = ranges.Any(r => r.PageFrom <= p.PageNumber && p.PageNumber <= r.PageTo));
				}
				finally
				{
					m_updatingInclude = false;
				}
				IsPageRangesValid = true;
				m_pageRanges = ranges;
				ExportCommand.RaiseCanExecuteChanged();
			}
			catch (Exception)
			{
				IsPageRangesValid = false;
				ExportCommand.RaiseCanExecuteChanged();
				throw;
			}
		}

		public PrintPreviewItemViewModel PagePreviewRoot { get; private set; }

		public void Initialize()
		{
			DialogTitle = "Export to PowerPoint";

			// The root is a non-page node with number 0; PagePreviewRoot stays null until this
			// runs.
			PagePreviewRoot = new PrintPreviewItemViewModel(this, false, 0, @"<root>");
			PagePreviewVisitor visitor = new PagePreviewVisitor(this, PagePreviewRoot);
			m_binderWindow.Properties.Channels.Accept(visitor);
			PageCount = visitor.PageCount;
		}

		/// <summary>
		/// Turns the binder's channel tree into preview items by keeping a current parent node and
		/// attaching each visited page or presentation under it.
		/// </summary>
		private sealed class PagePreviewVisitor : ItemPropertiesVisitor
		{
			private readonly ExportDialogViewModel m_model;
			private PrintPreviewItemViewModel m_current;

			public PagePreviewVisitor(ExportDialogViewModel model, PrintPreviewItemViewModel root)
			{
				m_model = model;
				m_current = root;
			}

			public int PageCount { get; private set; }

			public override void Visit(FolderProperties folder)
			{
				// base.Visit runs with the folder's node as current, so anything it visits
				// attaches under that node; afterwards, the node is added to the saved parent,
				// which becomes current again.
				PrintPreviewItemViewModel save = m_current;
				m_current = new PrintPreviewItemViewModel(m_model, false, 0, folder.Name);
				base.Visit(folder);
				save.Children.Add(m_current);
				m_current = save;
			}

			public override void Visit(PageProperties page)
			{
				// Pages and presentations share one counter, so they are numbered 1, 2, 3 and so
				// on in visit order.
				PageCount++;
				m_current.Children.Add(new PrintPreviewItemViewModel(m_model, true, PageCount, page.Name));
			}

			public override void Visit(PresentationProperties presentation)
			{
				PageCount++;
				m_current.Children.Add(new PrintPreviewItemViewModel(m_model, true, PageCount, presentation.Name));
			}
		}

		public string this[string columnName]
		{
			get
			{
				// Returns a message when a property is invalid and an empty string otherwise,
				// including for column names it does not know.
				switch (columnName)
				{
					case nameof(FileName):
						if (string.IsNullOrWhiteSpace(m_fileName))
						{
							return "You must specify a file name";
						}
						if (m_fileName.IndexOfAny(Path.GetInvalidFileNameChars()) != -1)
						{
							return "The file name contains invalid characters";
						}
						break;
					case nameof(Directory):
						if (string.IsNullOrWhiteSpace(Directory))
						{
							return "You must specify a directory";
						}
						if (Directory.IndexOfAny(Path.GetInvalidPathChars()) != -1)
						{
							return "The directory contains invalid characters";
						}
						break;
				}
				return string.Empty;
			}
		}

		/// <summary>
		/// No object-level error is ever reported; validation is per property only.
		/// </summary>
		public string Error => string.Empty;
	}
}
