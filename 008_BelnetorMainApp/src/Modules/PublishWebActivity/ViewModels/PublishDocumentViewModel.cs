/*
 * Drives the dialog that publishes a chart from an analytics document as a web image and fills a
 * publish definition for the caller. One Initialize overload opens a document from a URL through
 * the Analytics activity's document factory and owns it; the other takes an already open, saved
 * document and leaves it to its owner. Both end in LoadDocumentData, which reads the comment,
 * thumbnail, presentation and SVG capability flags that the other members depend on. Property
 * setters write straight into Document, and Ok copies the size and, for static publishing, renders
 * PNG and SVG bytes before closing the view with true.
 */
using ZallaRen;
using BCDev.XamlToys;
using ZallaRen.AnalyticsProperties;
using System.Diagnostics.CodeAnalysis;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Enums;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.PublishDocument;
using ZallaRen.Utilities;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.ChartRendering;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Svg;
using ZallaRen.WpfClient.Svg.Interactive;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using Belnetor.MainApp.Activities;
using Belnetor.MainApp.Modules.AnalyticsActivity;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Imaging;

namespace Belnetor.MainApp.Modules.PublishWebActivity.ViewModels
{
    public sealed partial class PublishDocumentViewModel : WindowViewModelBase<IDialogView<PublishDocumentViewModel>>, IPresentationSizeProvider, IDisposable
    {
        private const int DefaultHeight = 600;
        private const int DefaultWidth = 800;
        /// <summary>
        /// Starting size for the URL path, 800 wide by 600 high, taken in whatever Unit is current
        /// at that time.
        /// </summary>
        private readonly Size m_defaultSize = new Size(DefaultWidth, DefaultHeight);
        private readonly IActivityManager m_activityManager;
        private readonly ImageGenerator m_imageGenerator;
        private readonly Func<SvgTransformer?> m_svgTransformerFunc;
        private readonly ILogger m_logger;
        private readonly IErrorSink m_errorSink;
        private AnalyticsDocument? m_document;
        private IPresentationViewModel? m_presentation;
        /// <summary>
        /// Set only by the URL overload, where this class created the document, so Dispose releases
        /// only documents it opened itself.
        /// </summary>
        private bool m_shouldDisposeDocument;
        /// <summary>
        /// Filled from the analysis information in LoadDocumentData and combined with the SVG
        /// format check in UseAnimationEnabled and UseHoverPopupEnabled.
        /// </summary>
        private bool m_useAnimationSupported;
        private bool m_useHoverPopupSupported;
        /// <summary>
        /// Result of GetHasInhouseSeries; false until LoadDocumentData finishes or when the series
        /// lookup failed.
        /// </summary>
        private bool m_hasInhouseSeries;

        public PublishDocumentViewModel(
            Func<SvgTransformer?> svgTransformerFunc,
            ILogger logger,
            IErrorSink errorSink,
            IDialogView<PublishDocumentViewModel> view,
            ChartSizeViewModel chartSizeViewModel,
            IActivityManager activityManager,
            IPublishWebDocumentsState state,
            IShowHelpTopic showHelpTopic,
            ImageGenerator imageGenerator)
            : base(view, typeof(PublishDocumentViewModel).Name, showHelpTopic, "webpublishdocumentdialog")
        {
            m_svgTransformerFunc = svgTransformerFunc;
            m_logger = logger;
            ChartSizes = chartSizeViewModel;
            ChartSizes.Initialize(this);
            m_errorSink = errorSink;
            View.Model = this;
            m_activityManager = activityManager;
            m_imageGenerator = imageGenerator;
            // Built over the shared publish state, so Type and ImageFormat start from the stored
            // choices and later changes are written back to that state.
            Document = new PublishedDocumentDefinitionViewModel(state);
        }

        public IUndoTransaction? BeginUndoTransaction(string description)
        {
            // Returns null on every call, so no undo transaction is opened for changes made in
            // this dialog.
            return null;
        }

        public bool IsEmbeddedAndPrimary => true;
        public ChartSizeViewModel ChartSizes { get; }

        /// <summary>
        /// The warning shows only when in-house series were found and Dynamic publishing is chosen,
        /// so a Static choice hides it.
        /// </summary>
        public bool WarnForInHouseSeries => m_hasInhouseSeries && PublishingType == PublishDocumentType.Dynamic;

        public ZallaRen.PublishDocument.PublishDocumentType PublishingType
        {
            get => Document.Type;
            set
            {
                // WarnForInHouseSeries depends on the type, so it is raised together with
                // PublishingType.
                if (value != PublishingType)
                {
                    Document.Type = value;
                    OnPropertyChanged(nameof(PublishingType));
                    OnPropertyChanged(nameof(WarnForInHouseSeries));
                }
            }
        }

        public PublishDocumentImageFormat PublishingFormat
        {
            get => Document.ImageFormat;
            set
            {
                if (value != PublishingFormat)
                {
                    Document.ImageFormat = value;
                    OnPropertyChanged(nameof(PublishingFormat));
                    // Both Enabled flags depend on the format, so they must be re-read whenever it
                    // changes.
                    OnPropertyChanged(nameof(UseAnimationEnabled));
                    OnPropertyChanged(nameof(UseHoverPopupEnabled));
                }
            }
        }

        public bool UseAnimation
        {
            get => Document.UseAnimation;
            set
            {
                if (value != UseAnimation)
                {
                    Document.UseAnimation = value;
                    OnPropertyChanged(nameof(UseAnimation));
                }
            }
        }

        public bool UseHoverPopup
        {
            get => Document.UseHoverPopup;
            set
            {
                if (value != UseHoverPopup)
                {
                    Document.UseHoverPopup = value;
                    OnPropertyChanged(nameof(UseHoverPopup));
                }
            }
        }

        /// <summary>
        /// With PNG both options are disabled; with SVG each one also needs the analysis to support
        /// it.
        /// </summary>
        public bool UseAnimationEnabled => PublishingFormat == PublishDocumentImageFormat.Svg && m_useAnimationSupported;

        public bool UseHoverPopupEnabled => PublishingFormat == PublishDocumentImageFormat.Svg && m_useHoverPopupSupported;

        private static readonly IEnumerable<ValueDescription<PublishDocumentType>> PublishingTypes = new[]
        {
            new ValueDescription<PublishDocumentType>(PublishDocumentType.Static, "Static", "Create a static image as a snapshot of the current chart"),
            new ValueDescription<PublishDocumentType>(PublishDocumentType.Dynamic, "Dynamic", "Create a dynamic image that will change when the referenced data or document is changed")
        };

        public IEnumerable<ValueDescription<PublishDocumentType>> AvailablePublishingTypes => PublishingTypes.Wrap();

        private static readonly IEnumerable<ValueDescription<PublishDocumentImageFormat>> PublishingFormats = new[]
        {
            new ValueDescription<PublishDocumentImageFormat>(PublishDocumentImageFormat.Png, "PNG", "PNG is a bitmap format that works well in most cases, but cannot be scaled"),
            new ValueDescription<PublishDocumentImageFormat>(PublishDocumentImageFormat.Svg, "SVG", "SVG is a vector format that works well in most browsers and can be scaled without loss of quality")
        };

        public IEnumerable<ValueDescription<PublishDocumentImageFormat>> AvailablePublishingFormats => PublishingFormats.Wrap();

        /// <summary>
        /// Each change re-runs the OkCommand CanExecute check and raises IsValid, which reads this
        /// size.
        /// </summary>
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(OkCommand))]
        [NotifyPropertyChangedFor(nameof(IsValid))]
        private Size presentationSizeInUnit;


        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(HasThumbnail))]
        private BitmapSource? thumbnail;

        [ObservableProperty]
        private bool isSizeReadOnly;

        [ObservableProperty]
        private ChartSizeUnit unit;

        [ObservableProperty]
        private bool isFixedSize;

        /// <summary>
        /// Ok can run only while IsValid holds. It needs LoadDocumentData to have set the
        /// presentation first.
        /// </summary>
        [RelayCommand(CanExecute = nameof(IsValid))]
        private void Ok()
        {
            Document.DisplayWidth = PresentationSizeInUnit.Width;
            Document.DisplayHeight = PresentationSizeInUnit.Height;
            Document.Unit = Unit;
            // The fixed-size flag comes from IsSizeReadOnly, which the analysis decides, not from
            // the IsFixedSize property.
            Document.IsFixedSize = IsSizeReadOnly;
            // Only Static documents get image bytes; a Dynamic definition carries the size and
            // references only.
            if (Document.Type == PublishDocumentType.Static)
            {
                 // When the analysis supplies its own size, NaN by NaN is passed instead of the
                 // dialog size; otherwise the size is converted from Unit to pixels.
                 var size = IsSizeReadOnly ? new Size(double.NaN, double.NaN) :  PresentationSizeInUnit.ToPixel(Unit);
                 Document.Image = m_imageGenerator.CreateImageAsBytes(m_presentation!, size, false, 96);
                 // Rendered with the same size as the PNG; can be null when rendering fails or the
                 // size is zero.
                 Document.SvgImage = CreateSvgImage(size);
            }
            View.Close(true);
        }

        public bool IsValid
        {
            get
            {
                // Converts both sides to pixels and multiplies them; 10,000 by 10,000 pixels gives
                // exactly 100,000,000 and is valid, and any larger area disables Ok.
                var size = ChartSizeUnitConverter.TransformUnitToPixel(PresentationSizeInUnit.Width, Unit) *
                           ChartSizeUnitConverter.TransformUnitToPixel(PresentationSizeInUnit.Height,  Unit);
                return size <= 100000000;
            }
        }

        public PublishedDocumentDefinitionViewModel Document { get; }

        /// <summary>
        /// Must be called on the UI thread. Throws when no Analytics activity exists, because the
        /// document cannot be opened without its factory.
        /// </summary>
        public Task Initialize(Mri documentUrl, CancellationToken cancellationToken)
        {
            TaskUtilities.VerifyAccess();
            var sourceUri = documentUrl ?? throw new ArgumentNullException(nameof(documentUrl));
            Document.SourcePath = sourceUri.LocalPath;
            Document.FileName = documentUrl.FileName;
            Document.Title = sourceUri.FileNameWithoutExtension;
            PresentationSizeInUnit = m_defaultSize;
            var documentFactory = GetDocumentFactoryFromAnalyticsActivity() ?? throw new InvalidOperationException("Unable to refresh charts");
            // Set before loading starts, so a document that was created but then failed to open is
            // still disposed by Dispose.
            m_shouldDisposeDocument = true;
            return LoadDocument(documentUrl, documentFactory, cancellationToken);
        }

        /// <summary>
        /// The caller keeps ownership of the document, so m_shouldDisposeDocument stays false and
        /// Dispose leaves it open. An unsaved document is rejected, because its source path is
        /// needed.
        /// </summary>
        public Task Initialize([DisallowNull] AnalyticsDocument document, Guid analysisId, IAnalysisInformation information, IPresentationViewModel presentation, CancellationToken cancellationToken)
        {
            TaskUtilities.VerifyAccess();
            m_document = document ?? throw new ArgumentNullException(nameof(document));
            if (!document.HasSource)
                throw new ArgumentException("Document must be saved", nameof(document));
            var sourceUri = document.Path ?? throw new NullReferenceException(nameof(document.Path));
            Document.SourcePath = sourceUri.LocalPath;
            Document.FileName = sourceUri.FileName;
            Document.Title = sourceUri.FileNameWithoutExtension;
            // The size comes from the presentation's actual size, converted into the
            // presentation's own unit, which also becomes the dialog unit.
            PresentationSizeInUnit = new Size(presentation.ActualWidth, presentation.ActualHeight).ToUnit(presentation.PresentationViewModelUnit);
            Unit = presentation.PresentationViewModelUnit;
            return LoadDocumentData(analysisId, information, cancellationToken);
        }

        public bool HasThumbnail => Thumbnail is not null;

        /// <summary>
        /// Creates and opens the document, then picks the best presentation analysis. Input-output,
        /// data and user errors during opening are all rethrown as one UserErrorException naming
        /// the source.
        /// </summary>
        private async Task LoadDocument(Mri sourceUri, IDocumentFactory factory,  CancellationToken cancellationToken)
        {
            TaskUtilities.VerifyAccess();
            m_document = factory.Create<AnalyticsDocument>();
            try
            {
                await m_document.Open(sourceUri, cancellationToken).ConfigureAwait(true);
            }
            catch (Exception ex) when (ex is IOException or InvalidDataException or UserErrorException)
            {
                throw new UserErrorException(FormattableString.Invariant($"Failed to open {sourceUri}"), ex);
            }

            // A document with no presentation analysis cannot be published, so the user gets an
            // error instead of an empty dialog.
            if (!m_document.ManuscriptData.TryFindBestPresentationAnalysisId(out var analysisId, out var information))
            {
                throw new UserErrorException("There is no chart to publish in the selected document");
            }
            // The manuscript data is calculated before LoadDocumentData reads comments, series and
            // the thumbnail from it.
            await m_document.ManuscriptData.CalculateAsync(null, cancellationToken).ConfigureAwait(true);
            await LoadDocumentData(analysisId, information, cancellationToken).ConfigureAwait(true);

        }

        /// <summary>
        /// Relies on m_document already being set by one of the Initialize paths. Runs on the UI
        /// thread and fills everything the dialog and Ok need from the chosen analysis.
        /// </summary>
        private async Task LoadDocumentData(Guid analysisId, IAnalysisInformation information, CancellationToken cancellationToken)
        {
            TaskUtilities.VerifyAccess();
            var manuscript = m_document.ManuscriptView;
            Document.Comment = manuscript.GetAnalysisCommentById(analysisId);
            // The "D" format gives 32 hex digits in hyphen-separated groups.
            Document.AnalysisId = analysisId.ToString("D");
            m_hasInhouseSeries = await GetHasInhouseSeries(m_document, cancellationToken).ConfigureAwait(true);
            Thumbnail = m_document.CreateThumbnail(analysisId, information, out _);
            // An analysis that gives its own presentation size (ProvidesPresentationSize) makes the size read-only.
            IsSizeReadOnly = (information.OutputCapabilities & AnalysisDataCapabilities.ProvidesPresentationSize) != 0;
            // The analysis view model is resolved by name and initialized. The cast throws
            // InvalidCastException if it is not a presentation view model.
            var analysis = m_document.Resolver.Resolve<IAnalysisViewModel>(information.AnalysisName);
            analysis.Initialize(analysisId, m_document.ManuscriptView, true);
            m_presentation = (IPresentationViewModel)analysis;
            var analysisInformation = m_document.ManuscriptData.GetAnalysisInformation(analysisId);
            m_useAnimationSupported = analysisInformation.SupportsExportWithSvgAnimation;
            m_useHoverPopupSupported = analysisInformation.SupportsExportWithSvgShowDataPointValuesOnHover;
            // These values change without going through setters, so the bindings are told to
            // re-read them here.
            OnPropertyChanged(nameof(UseAnimationEnabled));
            OnPropertyChanged(nameof(UseHoverPopupEnabled));
            OnPropertyChanged(nameof(WarnForInHouseSeries));
        }

        /// <summary>
        /// Returns true at the first in-house series name. Any error gives false, and only errors
        /// other than cancellation are reported.
        /// </summary>
        private async Task<bool> GetHasInhouseSeries(AnalyticsDocument document, CancellationToken cancellationToken)
        {
            try
            {
                // ConfigureAwait(false) lets the rest of this method continue without returning to
                // the caller's context.
                var series = await document.ManuscriptData.GetUsedSeriesNames(null, cancellationToken).ConfigureAwait(false);
                foreach (var name in series)
                {
                    if (Identifier.IsInHouse(name))
                        return true;
                }
            }
            catch (Exception ex)
            {
                if (!ex.IsOperationCanceled())
                    m_errorSink.ReportError(ex, "Unable to find used series");
            }

            return false;
        }

        /// <summary>
        /// Takes the first activity named "Analytics" and resolves its document factory. When none
        /// exists it logs an error and returns null, which the caller turns into an exception.
        /// </summary>
        private IDocumentFactory? GetDocumentFactoryFromAnalyticsActivity()
        {
            foreach (var activity in m_activityManager.Activities)
            {
                if (activity.Name == "Analytics")
                    return activity.Resolver.Resolve<IDocumentFactory>();
            }

            m_logger.LogError("Could not find Analytics activity!");
            return null;
        }
        /// <summary>
        /// A zero width or height is reported and gives null. NaN values pass this check, because
        /// NaN never equals zero.
        /// </summary>
        private byte[]? CreateSvgImage(Size size)
        {
            if (size.Width == 0 || size.Height == 0)
            {
                m_errorSink.ReportError("The size of the chart to export was zero. Height={0}, Width={1}", size.Height, size.Width);
                return null;
            }
            // Animation, hover values and access are switched on in the transformer config on
            // every call, whatever the dialog's own UseAnimation and UseHoverPopup values are.
            var transformer = m_svgTransformerFunc.Invoke();
            transformer!.Config.Animate = true;
            transformer!.Config.ShowValuesOnHover = true;
            transformer!.Config.HasAccess = true;
            // Renders the presentation through the transformer. A missing element is reported and
            // gives null rather than an exception.
            var renderResult = m_imageGenerator.Render(m_presentation!, size, transformer);
            var frameworkElement = renderResult?.Element;
            if (frameworkElement is null)
            {
                m_errorSink.ReportError("Unable to render static image");
                return null;
            }

            // The rendered element is turned into a drawing and then into SVG using the element's
            // actual size, with all text drawn as vector outlines.
            var drawing = Utility.GetDrawingFromXaml(frameworkElement, false, SvgTransformer.GetDrawingFromXamlVisualCallback);
            var svgRenderer = new SvgRenderer(drawing, new Rect(new Size(frameworkElement.ActualWidth, frameworkElement.ActualHeight)), FontRenderingPolicy.AlwaysVectorize,
                                 Array.Empty<string>(), transformer.SvgRendererElementCallback);
            var result = svgRenderer.Result;
            // The transformer changes the SVG only when its config is enabled; Wait blocks until
            // it has finished.
            if (transformer is { Config: { IsEnabled: true } })
            {
                transformer.Transform(result).Wait();
            }
            using var memoryStream = new MemoryStream();
            var document = new System.Xml.Linq.XDocument(result);
            // Saved without indentation and with duplicate namespace declarations omitted, then
            // returned as a byte array.
            document.Save(memoryStream, System.Xml.Linq.SaveOptions.DisableFormatting | System.Xml.Linq.SaveOptions.OmitDuplicateNamespaces);
            memoryStream.Position = 0;
            return memoryStream.ToArray();
        }

        /// <summary>
        /// Releases the document only when this instance opened it. Clearing the field makes a
        /// second call do nothing.
        /// </summary>
        public void Dispose()
        {
            if (m_shouldDisposeDocument)
            {
                m_document?.Dispose();
                m_document = null;
            }
        }
    }
}
