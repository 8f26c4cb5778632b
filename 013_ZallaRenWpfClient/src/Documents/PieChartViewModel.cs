/*
 * Serves as the document-level view model for a pie chart, providing commands to copy the chart,
 * copy it with special options or from a saved favorite, paste a style and delete an element.
 * Every copy path follows the same steps: take a unit and size from ChartSizes, optionally
 * re-render the chart off screen at a target size with AdjustChartToSize, then fill a
 * DocumentOleObject and place it on the clipboard. While that happens, IsBackgroundRender is
 * forced on and is restored in a finally block. Initialize decides whether link templates are
 * offered, and a weak Path listener turns them on once an unsaved file gains a source.
 * OnUpdatedFromChannelResults refreshes the input channels used by the layout dialog and the list
 * of selectable slices.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;
using Prism.Commands;
using Unity.Resolution;
using ZallaRen.Analytics.Analyses.PieChart;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.Common;
using ZallaRen.Common.Enums;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.Chart;
using ZallaRen.WpfClient.ChartCommon;
using ZallaRen.WpfClient.Collections;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Metadata.Style.Chart;
using ZallaRen.WpfClient.Modules.ChartSize;
using ZallaRen.WpfClient.Modules.ExportChart;
using ZallaRen.WpfClient.Modules.ExportChart.ViewModel;
using ZallaRen.WpfClient.Modules.Sharing;
using ZallaRen.WpfClient.Modules.TimeChartCopySpecial;
using ZallaRen.WpfClient.OLE;
using ZallaRen.WpfClient.PieChart;
using ZallaRen.WpfClient.Svg;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Documents {
    /// <summary>
    /// Pie chart base class for document.
    /// </summary>
    public abstract partial class PieChartViewModel : PieChartViewProperties, IPresentationSizeProvider
        , INotifyPropertyChanged
        , IChartSizeProperties
        , IWeakEventListener
        , IVariableChart
        , IUndoTransactionSource
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PieChartViewModel" /> class.
        /// </summary>
        protected PieChartViewModel(ILogger logger, IErrorSink errorSink, PieChartViewPropertiesDependencies dependencies, PieChartViewModelDependencies viewModelDependencies)
            : base(logger, dependencies) {
            // Starts empty and is refilled with the first series' slices on each calculation
            // update in OnUpdatedFromChannelResults.
            SelectableItems = new ObservableCollection<ISelectableViewModel>();
            ErrorSink = errorSink;
            ChartSizes = viewModelDependencies.ChartSizeViewModel;
            ShareData = viewModelDependencies.ShareData;
            TemporaryFileManager = viewModelDependencies.TemporaryFileManager;
            CopySpecialController = viewModelDependencies.CopySpecialController;
            Clipboard = viewModelDependencies.Clipboard;
            CopySpecialTemplateProvider = viewModelDependencies.CopySpecialTemplateProvider;
            // Used by AdjustChartToSize to render an off-screen copy of the chart at a requested
            // pixel size.
            m_imageGenerator = viewModelDependencies.ImageGenerator;

            CopyChartCommand = new DelegateCommand<FrameworkElement>(ExecuteCopyChart);
            CopySpecialCommand = new DelegateCommand<FrameworkElement>(ExecuteCopySpecial);
            TemplateCopySpecialCommand = new DelegateCommand<object>(ExecuteTemplateCopySpecial);
            // Only paste-style and delete have can-execute predicates; the copy commands are
            // always enabled.
            PasteStyleCommand = new DelegateCommand<object>(ExecutePasteStyle, CanExecutePasteStyle);
            DeleteElementCommand = new DelegateCommand<object>(ExecuteDeleteElement, CanExecuteDeleteElement);
            // Only SVG and PNG favorites with a non-zero height are offered.
            ExportFavorites = new FilteringCollectionView<ExportFavorite>(
                viewModelDependencies.ExportFavoriteSettings.Favorites, f => f.ExportFormat switch {
                    ImageExportFormat.Svg or ImageExportFormat.Png =>
                        f.Height != 0, _ => false
                });
            // HasExportFavorites is computed rather than stored, so bindings are told to re-read
            // it whenever the filtered view changes.
            ExportFavorites.CollectionChanged += (o, e) => OnPropertyChanged(nameof(HasExportFavorites));

            AddHandler(ApplicationCommands.Help, x => viewModelDependencies.ShowHelp.Show("piechartanalysis"));

            m_chartSizeCommandBar = new ChartSizeCommandBar { Properties = this };
            // List editing in the variables bar is switched off for one specific client
            // application id.
            m_variablesCommandBar = new VariablesCommandBar {
                Properties = this,
                AllowEditList = dependencies.ApplicationInformation.ClientApplicationId != "vapp"
            };
            // The weak handler keeps the template provider from holding this view model alive;
            // only HasTemplates changes are forwarded.
            PropertyChangedEventManager.AddHandler(CopySpecialTemplateProvider, HandleTemplateProviderChanged, nameof(CopySpecialTemplateProvider.HasTemplates));
        }

        /// <summary>
        /// Gets a value indicating whether there are any export favorites.
        /// </summary>
        public bool HasExportFavorites => ExportFavorites.Any();

        /// <summary>
        /// Gets the export favorites.
        /// </summary>
        public FilteringCollectionView<ExportFavorite> ExportFavorites { get; }

        /// <inheritdoc />
        public ObservableCollection<ISelectableViewModel> SelectableItems { get; }

        /// <summary>Gets the sink for reporting errors.</summary>
        public IErrorSink ErrorSink { get; }

        /// <summary>
        /// Supplies the size mode and the fixed width and height in the selected unit that every
        /// copy path reads.
        /// </summary>
        public ChartSizeViewModel ChartSizes { get; }

        /// <summary>
        /// Gets a value indicating whether this document supports the application setting, using fixed chart size. Always true, for this document.
        /// </summary>
        public bool SupportsApplicationFixedSize => true;

        /// <summary>
        /// Gets the share data service.
        /// </summary>
        public IShareData ShareData { get; }

        public ITemporaryFileManager TemporaryFileManager { get; }
        public ITimeChartCopySpecialController CopySpecialController { get; }
        public IClipboardAccessor Clipboard { get; }
        public TimeChartCopySpecialTemplateProvider CopySpecialTemplateProvider { get; }

        public ICommand CopyChartCommand { get; }
        /// <summary>
        /// Copies with full OLE formats and restricted OLE as the embedded format, with no link.
        /// Layout is refreshed only when the view was not already background-rendering, so the
        /// element's measurements are current.
        /// </summary>
        void ExecuteCopyChart(FrameworkElement element)
        {
            bool wasBackgroundRender = IsBackgroundRender;
            IsBackgroundRender = true;
            try {
                if (!wasBackgroundRender) {
                    element.UpdateLayout();
                }
                Logger.LogDebug("CopyChartToClipboard");

                DocumentOleObject dataObject = Resolver.Resolve<DocumentOleObject>();
                ChartSizeUnit unit;
                Size sizeInUnit;
                // In ApplicationFixed mode the on-screen size is copied in pixels; for example, an
                // ActualWidth of 640 and ActualHeight of 480 give Size(640, 480) in Pixel.
                // Otherwise the fixed size in the user's chosen unit is used.
                if (ChartSizes.SizeMode != ChartSizeMode.ApplicationFixed) {
                    unit = ChartSizes.SelectedChartUnit;
                    sizeInUnit = new Size(ChartSizes.FixedWidthInUnit, ChartSizes.FixedHeightInUnit);
                } else {
                    unit = ChartSizeUnit.Pixel;
                    sizeInUnit = new Size(ActualWidth, ActualHeight);
                }
                dataObject.InitFromDocument(
                    Resolver,
                    ChartClipboardFormats.FullOle,
                    ChartClipboardFormats.RestrictedOle,
                    false,
                    element,
                    AnalysisId,
                    sizeInUnit,
                    unit,
                    FontRenderingPolicy.Selective,
                    null,
                    null
                );

                // Style data is attached only when SingleIfOnlyOneOrDefault yields a styled
                // element from the selection.
                if (EnumerableExtensions.SingleIfOnlyOneOrDefault(SelectedValues) is IStyledElement styled) {
                    dataObject.Style = styled.CreateStyleData();
                }

                // A clipboard InvalidOperationException gets a retry message here, and the usage
                // counter below still runs; any other exception reaches the outer catch and skips
                // the counter.
                try {
                    ClipboardUtilities.SetClipboardDataObject(dataObject, ErrorSink);
                } catch (InvalidOperationException ex) {
                    ErrorSink.ReportError(ex, "There was an error when copying the chart to the clipboard. Please try again.");
                }

                UsageCounter.Increment("WpfClient.Document.PieChart.Copy.OLE");
            } catch (Exception ex) {
                ErrorSink.ReportError(ex, "Failed to create copy");
            } finally {
                // Restores the previous flag even after a failure, so a copy never leaves the view
                // stuck in background-render mode.
                IsBackgroundRender = wasBackgroundRender;
            }
        }

        public ICommand CopySpecialCommand { get; }
        void ExecuteCopySpecial(FrameworkElement element)
        {
            // This is true only when a file document resolves and already has a source. The
            // resolved document is passed on to the controller and to the copy itself.
            bool hasFileSource = Resolver.TryResolve<IFileDocument>(out IFileDocument? fileDocument) && fileDocument.HasSource;
            ChartSizeUnit unit = ChartSizes.SizeMode != ChartSizeMode.ApplicationFixed ?
                ChartSizes.SelectedChartUnit : ChartSizeUnit.Pixel;
            // Unlike ExecuteCopyChart, ApplicationFixed mode here takes element.RenderSize rather
            // than ActualWidth and ActualHeight.
            Size sizeInUnit = ChartSizes.SizeMode != ChartSizeMode.ApplicationFixed ?
                new Size(ChartSizes.FixedWidthInUnit, ChartSizes.FixedHeightInUnit) : element.RenderSize;

            ITimeChartCopySpecialController controller = CopySpecialController;
            TimeChartCopySpecialControllerArgs args = new(
                hasFileSource, element.RenderSize, true, false, sizeInUnit, unit, true, AnalysisInformation, this, fileDocument);
            // A null instruction ends the command without copying anything.
            TimeChartCopySpecialInstruction? instructions = controller.GetCopySpecialInstruction(args);
            if (instructions == null) {
                return;
            }

            if (instructions.ChartSize.HasValue) {
                // When the instruction asks for a chart size, the chart is re-rendered off screen
                // at that size and that element is copied instead of the on-screen one.
                element = AdjustChartToSize(instructions.ChartSize.Value);
            }
            // The instruction's unit and size override the defaults only when set; for example, a
            // null ChartUnit keeps the unit chosen above.
            unit = instructions.ChartUnit ?? unit;
            sizeInUnit = instructions.ChartSizeInUnit ?? sizeInUnit;

            CopyChartToClipboard(element, instructions.ClipboardFormats, instructions.EmbeddedFormats,
                instructions.CopyAsLink, sizeInUnit, unit, instructions.FontRenderingPolicy, fileDocument!);
        }

        /// <summary>
        /// The toolkit generates a command property from this method. The method does nothing
        /// unless a file document resolves, and it always reports the size in pixels with
        /// ImageAndLink for both format sets.
        /// </summary>
        [RelayCommand]
        void CopyImageWithLink(FrameworkElement element)
        {
            if (!Resolver.TryResolve<IFileDocument>(out IFileDocument? fileDocument)) {
                return;
            }

            if (ChartSizes.SizeMode != ChartSizeMode.ApplicationFixed) {
                var unused = ChartSizes.SelectedChartUnit;
            }
            Size sizeInUnit = ChartSizes.SizeMode != ChartSizeMode.ApplicationFixed ?
                new Size(ChartSizes.FixedWidthInUnit, ChartSizes.FixedHeightInUnit) : element.RenderSize;

            // No separate link is requested; the image-and-link information is built inside
            // CopyChartToClipboard from the document.
            CopyChartToClipboard(element, ChartClipboardFormats.ImageAndLink, ChartClipboardFormats.ImageAndLink, false, sizeInUnit, ChartSizeUnit.Pixel,
                FontRenderingPolicy.Selective, fileDocument);
        }

        public ICommand TemplateCopySpecialCommand { get; }
        void ExecuteTemplateCopySpecial(object commandParameter)
        {
            // Any parameter that is not a ChartSizeOptionsFavorite is ignored.
            if (commandParameter is not ChartSizeOptionsFavorite favorite) {
                return;
            }

            try {
                Size pixelSize;
                Size copySize;
                ChartSizeUnit unit;
                // A favorite with an empty size copies the current on-screen pixel size for both
                // rendering and reporting. Otherwise the favorite's pixel size drives the render
                // and its unit size is what the copy reports.
                if (favorite.Size.IsEmpty) {
                    pixelSize = new Size(ActualWidth, ActualHeight);
                    copySize = pixelSize;
                    unit = ChartSizeUnit.Pixel;
                } else {
                    pixelSize = favorite.Size;
                    copySize = favorite.SizeInUnits;
                    unit = favorite.Unit;
                }
                // The usage key includes the favorite's name, so each favorite is counted
                // separately.
                UsageCounter.Increment("WpfClient.Document.PieChart.Copy.FromFavorite." + favorite.Name);

                // The return value is not needed; the resolved document, if any, is passed along
                // for link information.
                Resolver.TryResolve<IFileDocument>(out IFileDocument? document);

                FrameworkElement element = AdjustChartToSize(pixelSize);
                CopyChartToClipboard(
                    element, favorite.Formats, favorite.Formats,
                    favorite.CopyAsLink, copySize, unit, FontRenderingPolicy.Selective, document);
            } catch (InvalidOperationException ex) {
                // Only InvalidOperationException is reported here, as a user error;
                // CopyChartToClipboard reports its own failures.
                ErrorSink.ReportUserError(ex);
            }
        }

        public ICommand PasteStyleCommand { get; }
        private bool CanExecutePasteStyle(object arg) {
            // Pasting is enabled only when the clipboard holds StyleData and the single selected
            // styled element accepts it.
            if (Clipboard.GetClipboardDataObject(true)?.GetData<StyleData>() is { } style &&
                EnumerableExtensions.SingleIfOnlyOneOrDefault(SelectedValues) is IStyledElement styled) {
                return styled.CanApply(style);
            }
            return false;
        }

        private void ExecutePasteStyle(object obj) {
            // Every condition is checked again, because the clipboard or selection can change
            // between the can-execute query and execution.
            if (Clipboard.GetClipboardDataObject(false)?.GetData<StyleData>() is { } style &&
                EnumerableExtensions.SingleIfOnlyOneOrDefault(SelectedValues) is IStyledElement styled &&
                styled.CanApply(style)) {
                styled.Apply(style);
            }
        }

        public ICommand DeleteElementCommand { get; }
        private bool CanExecuteDeleteElement(object arg) {
            // Only the first deletable item in the selection is considered, even when several are
            // selected.
            IDeletable? deletable = SelectedValues.OfType<IDeletable>()
                .FirstOrDefault();
            return deletable is { CanDelete: true };
        }
        private void ExecuteDeleteElement(object obj) {
            IDeletable? deletable = SelectedValues.OfType<IDeletable>()
                .FirstOrDefault();
            if (deletable is { CanDelete: true }) {
                deletable.Delete();
            }
        }

        #region Chart Layout
        protected void ExecuteLayout()
        {
            // The dialog receives this object as the chart properties and receives
            // m_inputChannels, which holds whatever the last calculation update prepared.
            using var dialog = Resolver.Resolve<ChartLayoutViewModel>(
                new ParameterOverride(typeof(PieChartViewProperties), this),
                new ParameterOverride(typeof(IReadOnlyCollection<object>), m_inputChannels));
            {
                // The transaction is opened before the dialog so that edits made while it is open
                // form one undo step. It is committed only when the dialog returns true; otherwise
                // the using statement disposes it uncommitted.
                using var transaction = BeginUndoTransaction("Change of graph layout");
                if (DialogHost.ShowDialog(dialog) == true) {
                    transaction.Commit();
                }
            }

            // The count is incremented whether or not the dialog was accepted.
            UsageCounter.Increment("WpfClient.Document.PieChart.Layout");
        }
        #endregion Chart Layout

        /// <summary>
        /// Link-free templates are offered until the document has a source on disk.
        /// </summary>
        public IEnumerable<ChartSizeOptionsFavorite> CopySpecialTemplates => CanCopyAsLink
            ? CopySpecialTemplateProvider.Templates
            : CopySpecialTemplateProvider.TemplatesWithoutLinks;
        public bool HasCopySpecialTemplates => CanCopyAsLink
            ? CopySpecialTemplateProvider.HasTemplates
            : CopySpecialTemplateProvider.HasTemplatesWithoutLinks;
        void HandleTemplateProviderChanged(object? sender, EventArgs e)
        {
            // Provider changes to HasTemplates are re-raised as this view model's
            // HasCopySpecialTemplates.
            OnPropertyChanged(nameof(HasCopySpecialTemplates));
        }
        bool CanCopyAsLink {
            get => m_canCopyAsLink;
            // Both dependent properties are raised only on an actual change, since each depends on
            // this flag.
            set {
                if (m_canCopyAsLink != value) {
                    m_canCopyAsLink = value;
                    OnPropertyChanged(nameof(CopySpecialTemplates));
                    OnPropertyChanged(nameof(HasCopySpecialTemplates));
                }
            }
        }

        protected override void Initialize(Guid analysisId, IManuscriptDataViewModel manuscript) {
            base.Initialize(analysisId, manuscript);
            if (Resolver.TryResolve<IFileDocument>(out IFileDocument? file)) {
                // A file that already has a source can be copied as a link straight away.
                CanCopyAsLink = file.HasSource;
                if (!file.HasSource) {
                    //Event is triggered when Path changed (so when document is saved)
                    PropertyChangedEventManager.AddListener(file, this, nameof(file.Path));
                }
            }
            // Changes to the manuscript's presentation analysis re-evaluate IsEmbeddedAndPrimary.
            PropertyChangedEventManager.AddHandler(m_manuscript, PrimaryAnalysisChanged,
                nameof(m_manuscript.PresentationAnalysisId));
            // Chart-size setup is skipped for background-render instances.
            if (!IsBackgroundRender){
                ChartSizes.Initialize(this);
            }
        }

        void PrimaryAnalysisChanged(object? sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(nameof(IsEmbeddedAndPrimary));
        }

        #region IWeakEventListener Members
        /// <summary>
        /// Returns true for any PropertyChangedEventManager event, to mark it handled, and false
        /// for other managers. The file is resolved again instead of being captured, and the
        /// listener is removed after the first save with a source, so the switch happens once.
        /// </summary>
        bool IWeakEventListener.ReceiveWeakEvent(Type managerType, object sender, EventArgs e) {
            if (managerType == typeof(PropertyChangedEventManager)) {
                if (((PropertyChangedEventArgs)e).PropertyName == nameof(IFileDocument.Path) &&
                    Resolver.TryResolve<IFileDocument>(out IFileDocument? file) && file.HasSource) {
                    PropertyChangedEventManager.RemoveListener(file, this, nameof(IFileDocument.Path));
                    CanCopyAsLink = true;
                }
                return true;
            }
            return false;
        }
        #endregion

        /// <summary>
        /// Caches whether the file is embedded; it is computed on the first read of
        /// IsEmbeddedAndPrimary and then kept.
        /// </summary>
        private bool? m_isEmbedded;
        public bool IsEmbeddedAndPrimary {
            get {
                // The ??= operator resolves the file only while the cache is null. A null
                // manuscript makes the comparison false, because a null id never equals
                // AnalysisId.
                if (m_isEmbedded ??= Resolver.TryResolve<IFileDocument>(out IFileDocument? file) && file.IsEmbedded) {
                    return (m_manuscript?.PresentationAnalysisId) == AnalysisId;
                }
                return false;
            }
        }

        /// <summary>
        /// Adjusts the chart size to the specified size.
        /// </summary>
        /// <param name="size">Size.</param>
        FrameworkElement? AdjustChartToSize(Size size) {
            // A new renderer is resolved for each call and pointed at this analysis. Its view
            // model is rendered at the requested size, and the element may be null if rendering
            // yields nothing.
            var generator = Resolver.Resolve<ChartRendering.ChartRenderer>();
            generator.AnalysisId = AnalysisId;
            return m_imageGenerator.Render(generator.ViewModel, size)?.Element;
        }

        public void CopyChartToClipboard(
            FrameworkElement element,
            ChartClipboardFormats clipboardFormats,
            ChartClipboardFormats embeddedFormats,
            bool includeLink,
            Size sizeInUnit,
            ChartSizeUnit unit,
            FontRenderingPolicy fontRenderingPolicy,
            IFileDocument? document
        )
        {
            ImageLinkInfo? imageLinkInfo = null;
            // For ImageAndLink, link information must be creatable; if it is not, the method
            // returns before touching the background-render flag.
            if (clipboardFormats == ChartClipboardFormats.ImageAndLink &&
                !ImageLinkInfo.TryCreate(Resolver, document, AnalysisId, out imageLinkInfo)) {
                    return;
            }
            bool wasBackgroundRender = IsBackgroundRender;
            IsBackgroundRender = true;
            try {
                // The layout refresh is skipped when already background-rendering, as in
                // ExecuteCopyChart.
                if (!wasBackgroundRender) {
                    element.UpdateLayout();
                }
                Logger.LogDebug($"CopyPieChartToClipboard, clipboardFormats={clipboardFormats}, embeddedFormats={embeddedFormats}");

                var dataObject = Resolver.Resolve<DocumentOleObject>();
                dataObject.InitFromDocument(
                    Resolver,
                    clipboardFormats,
                    embeddedFormats,
                    includeLink,
                    element,
                    AnalysisId,
                    sizeInUnit,
                    unit,
                    fontRenderingPolicy,
                    null,
                    imageLinkInfo);

                ClipboardUtilities.SetClipboardDataObject(dataObject, ErrorSink);
                // Counting happens only after the clipboard was set, because a failed set jumps to
                // the catch block.
                ChartCopyCounter.CountCopy(UsageCounter, "PieChart", includeLink, clipboardFormats);
            } catch (Exception ex) {
                ErrorSink.ReportError(ex, "Failed to create copy");
            } finally {
                IsBackgroundRender = wasBackgroundRender;
            }
        }

        /// <summary>
        /// Bar order is the variables bar (only when variable access is allowed), then the base
        /// bars, then the chart-size bar last.
        /// </summary>
        protected override void GetCommandBarsOverride(IList<ICommandBar> commandBars) {
            if (AllowVariableAccess) {
                commandBars.Add(m_variablesCommandBar);
            }
            base.GetCommandBarsOverride(commandBars);
            commandBars.Add(m_chartSizeCommandBar);
        }

        protected override void OnUpdatedFromChannelResults(ReadOnlyCalculationResult calculationResult) {
            base.OnUpdatedFromChannelResults(calculationResult);
            // ToDictionary throws if two list results share an Id.
            Dictionary<string, ReadOnlyListChannelCalculationResult>? inputs =
                calculationResult.Lists.ListChannelCalculationResults.ToDictionary(l => l.Id);
            m_inputChannels = AnalysisViewHelper.PrepareInputs(calculationResult, inputs);

            // Cleared before refilling, so slices from the previous result never linger.
            SelectableItems.Clear();
            // Only the first series' slices become selectable; with no series the list stays
            // empty.
            foreach (SliceViewProperties slice in (Series.FirstOrDefault()?.Slices ?? Enumerable.Empty<SliceProperties>())) {
                SelectableItems.Add(slice);
            }
        }

        private readonly ChartSizeCommandBar m_chartSizeCommandBar;
        private readonly VariablesCommandBar m_variablesCommandBar;
        private readonly ChartRendering.ImageGenerator m_imageGenerator;
        /// <summary>
        /// Stays false until Initialize finds a file with a source, or until the weak Path listener
        /// sees the document saved.
        /// </summary>
        private bool m_canCopyAsLink;
        /// <summary>
        /// Rebuilt on each calculation update and handed to the layout dialog.
        /// </summary>
        private List<object> m_inputChannels;
    }
}
