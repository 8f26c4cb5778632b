/*
 * Exports pages of a WPF print layout into an Open XML presentation, one new slide per selected
 * page. The visitor receives page and single-presentation items and counts them to decide whether
 * each falls in the requested page ranges. It lays each selected item out off-screen through a
 * PrintPage sized to the slide, then walks the realized visual tree. Header, footer and chart
 * caption rich text boxes become DrawingML text shapes, each chart becomes an embedded OLE object
 * with an EMF preview image, and a grid panel becomes line shapes. Positions are converted from
 * WPF pixels to EMU, and shape ids come from a counter passed by reference through every helper of
 * one slide.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;
using BCDev.XamlToys;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using Drawing = DocumentFormat.OpenXml.Drawing;
using P = DocumentFormat.OpenXml.Presentation;
using ZallaRen.AnalyticsProperties.Analyses.Binder;
using ZallaRen.Common.Enums;
using ZallaRen.WpfClient.BarChart;
using ZallaRen.WpfClient.ChartRendering;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Interop;
using ZallaRen.WpfClient.Interop.ComTypes;
using ZallaRen.WpfClient.Modules.Binder.ViewModels;
using ZallaRen.WpfClient.Modules.Binder.Views;
using ZallaRen.WpfClient.OLE;
using ZallaRen.WpfClient.Svg;
using ZallaRen.WpfClient.ViewModels;
using BelnetorStorage = ZallaRen.WpfClient.Chart.ChartClipboardFormats;
using UnknownAnalysisPlaceholderViewModel = ZallaRen.WpfClient.Chart.UnknownAnalysisPlaceholderViewModel;
using ZallaRen.WpfClient.Utilities;


namespace ZallaRen.WpfClient.Modules.Binder
{
    /// <summary>
    /// Visitor whose Visit overloads append slides to m_document as a side effect. The page counter
    /// is never reset, so page numbers keep rising across every Visit call on one instance.
    /// </summary>
    public sealed class BuildPagesVisitor : ItemPropertiesVisitor
    {
        /// <summary>
        /// 914400 EMU make one inch, so at 96 pixels per inch one WPF pixel is 9525 EMU.
        /// </summary>
        private const int EmuPerInch = 914400;
        /// <summary>
        /// Device-independent WPF pixels and typographic points per inch; PixelToPoint scales by 72
        /// / 96, so 16 px become 12 pt.
        /// </summary>
        private const double DevicePixelPerInch = 96;
        private const double DevicePointsPerInch = 72;
        /// <summary>
        /// Hanging marker distance used when a list gives no padding or marker offset: 285750 EMU
        /// is 30 px.
        /// </summary>
        private const int DefaultMarkerOffsetEmu = 285750;
        /// <summary>
        /// Extra left indent for each list nested inside another list: 142875 EMU is 15 px.
        /// </summary>
        private const int NestedListIndentEmu = 142875;
        /// <summary>
        /// Font size bounds in hundredths of a point, 1 pt to 4000 pt; run sizes are clamped into
        /// this range.
        /// </summary>
        private const int MinFontSize = 100;
        private const int MaxFontSize = 400000;
        /// <summary>
        /// Clipboard format requested together with TYMED_ENHMF when the OLE object is asked for
        /// its preview picture.
        /// </summary>
        private const short ClipboardFormatEnhMetafile = 14;

        /// <summary>
        /// Slide size converted from EMU to whole pixels in the constructor; both the paper size
        /// and the printable size of each laid-out page use it.
        /// </summary>
        private readonly int m_pixelWidth;
        private readonly int m_pixelHeight;
        private readonly PresentationDocument m_document;
        /// <summary>
        /// Passed on to the OLE object initialization for every chart.
        /// </summary>
        private readonly bool m_embedAsLinks;
        /// <summary>
        /// Running left and right paragraph indents in EMU while FlowDocument blocks are turned
        /// into DrawingML. Each block adds its share before its paragraphs are built and removes it
        /// afterwards, so the sums return to zero between text boxes.
        /// </summary>
        private int m_marginLeftEmuSum;
        private int m_marginRightEmuSum;
        /// <summary>
        /// Marker settings of the lists enclosing the current block, innermost on top; its depth
        /// also sets the paragraph level.
        /// </summary>
        private readonly Stack<ListItemContext> m_listStack = new Stack<ListItemContext>();


        /// <summary>
        /// width and height are slide dimensions in EMU. Integer arithmetic truncates; for example,
        /// a 12192000 by 6858000 EMU slide becomes 1280 by 720 pixels.
        /// </summary>
        public BuildPagesVisitor(PresentationDocument document, IReadOnlyCollection<PageRange> pageRanges, bool embedAsLinks, int width, int height)
        {
            m_document = document;
            m_embedAsLinks = embedAsLinks;
            PageRanges = pageRanges;
            m_pixelWidth = width * 96 / (int)EmuPerInch;
            m_pixelHeight = height * 96 / (int)EmuPerInch;
        }


        /// <summary>
        /// Inclusive page ranges to export; null or empty means every page.
        /// </summary>
        private IReadOnlyCollection<PageRange> PageRanges { get; }


        /// <summary>
        /// One-based number of the last visited page or presentation, counted whether or not that
        /// item is exported.
        /// </summary>
        private int CurrentPage { get; set; }


        /// <summary>
        /// A page with no channels in its body, header or footer still advances the counter, so
        /// page ranges keep matching the numbering, but it produces no slide.
        /// </summary>
        public override void Visit(PageProperties page)
        {
            CurrentPage++;
            if (page.Channels.Count == 0 && page.Header.Content.Channels.Count == 0 && page.Footer.Content.Channels.Count == 0) return;
            if (IncludePage(CurrentPage))
            {
                // Presentations not yet in background render mode are switched into it for the
                // export and collected. Exactly those are switched back in the finally block, even
                // if slide creation throws.
                var pauseProviders = new List<IPresentationViewModel>();
                foreach (var channel in page.Channels.OfType<PresentationViewProperties>())
                    if (channel.Presentation is IPresentationViewModel { IsBackgroundRender: false } presentationProvider)
                    {
                        pauseProviders.Add(presentationProvider);
                        presentationProvider.IsBackgroundRender = true;
                    }

                try
                {
                    // The cast requires every visited page item to be a PageViewProperties.
                    AddPage((PageViewProperties)page);
                }
                finally
                {
                    foreach (var presentationProvider in pauseProviders)
                        presentationProvider.IsBackgroundRender = false;
                }
            }
        }


        /// <summary>
        /// A stand-alone presentation becomes its own slide with no header, footer, background or
        /// grid. Background rendering is switched on for the duration, as for pages, but here it is
        /// reset only when AddPage returns normally.
        /// </summary>
        public override void Visit(PresentationProperties presentation)
        {
            CurrentPage++;
            if (IncludePage(CurrentPage))
            {
                var properties = (PresentationViewProperties)presentation;
                var presentationProvider = properties.Presentation as IPresentationViewModel;
                var pausedProvider = false;
                if (presentationProvider is { IsBackgroundRender: false })
                {
                    pausedProvider = true;
                    presentationProvider.IsBackgroundRender = true;
                }
                AddPage(properties);
                if (pausedProvider) presentationProvider.IsBackgroundRender = false;
            }
        }


        /// <summary>
        /// Example: with ranges 2–3 and 5–5, pages 2, 3 and 5 are exported, while pages 1 and 4 are
        /// skipped.
        /// </summary>
        private bool IncludePage(int page)
        {
            if (PageRanges == null || PageRanges.Count == 0) return true;
            foreach (var pageRange in PageRanges)
                if (pageRange.PageFrom <= page && page <= pageRange.PageTo) return true;
            return false;
        }


        /// <summary>
        /// Lays the presentation out on an off-screen print page of slide size, then writes only
        /// its charts, with scale-to-fit off and a zoom of 1.
        /// </summary>
        private void AddPage(PresentationViewProperties presentation)
        {
            var printPage = new PrintPage();
            var printPageContext = new PrintPageViewModel(printPage) {Item = presentation};
            printPageContext.PaperWidth = printPageContext.PrintWidth = m_pixelWidth;
            printPageContext.PaperHeight = printPageContext.PrintHeight = m_pixelHeight;
            printPage.RealizeFrameworkElement();

            // Id 1 is taken by the group shape properties that CreateSlide writes. The helpers
            // pre-increment this counter, so the first real shape gets id 2.
            uint drawingObjectId = 1;
            var slide = CreateSlide();
            var slidePart = CreateSlidePart();

            RenderCharts(slide, slidePart, printPage, false, 1, ref drawingObjectId);

            // Writes the finished shape tree into the part created above; the slide has no XML in
            // the package until this call.
            slide.Save(slidePart);
        }


        /// <summary>
        /// Lays out a full page and writes its shapes in this order: background, header text,
        /// charts with their caption texts, footer text, grid lines. Shapes later in the shape tree
        /// draw over earlier ones, so the grid lines end up above the charts.
        /// </summary>
        private void AddPage(PageViewProperties page)
        {
            var printPage = new PrintPage();
            var printPageViewModel = new PrintPageViewModel(printPage) {Item = page};
            printPageViewModel.PaperWidth = printPageViewModel.PrintWidth = m_pixelWidth;
            printPageViewModel.PaperHeight = printPageViewModel.PrintHeight = m_pixelHeight;
            printPage.RealizeFrameworkElement();

            uint drawingObjectId = 1;
            var slide = CreateSlide();
            var slidePart = CreateSlidePart();
            // The page background colour, including its alpha, becomes the solid slide background.
            slide.CommonSlideData.Background = new P.Background(new P.BackgroundProperties(CreateSolidFillElement(page.ActualBackgroundColor)));

            AddText("Header", "Header Title", printPage, slide, ref drawingObjectId);
            RenderCharts(slide, slidePart, printPage, page.ActualScaleToFit, page.ActualZoomFactor, ref drawingObjectId);
            AddText("Footer", "Footer Title", printPage, slide, ref drawingObjectId);
            AddGrids(printPage, slide, ref drawingObjectId);

            slide.Save(slidePart);
        }


        /// <summary>
        /// Only the first GridPanel on the page is converted. The outer border and the inner
        /// dividers become two separate custom-geometry shapes over the panel. Each uses the panel
        /// size in EMU as both its shape extents and its path coordinate space.
        /// </summary>
        private static void AddGrids(PrintPage printPage, P.Slide slide, ref uint drawingObjectId)
        {
            var gridPanel = printPage.Descendants().OfType<GridPanel>().FirstOrDefault();
            if (gridPanel == null) return;

            var gridTopLeft = gridPanel.TranslatePoint(new Point(0, 0), printPage);
            var height = PixelToEmu(gridPanel.ActualHeight);
            var width = PixelToEmu(gridPanel.ActualWidth);
            var x = PixelToEmu(gridTopLeft.X);
            var y = PixelToEmu(gridTopLeft.Y);
            var (rows, columns) = gridPanel.GetRowsAndColumns();
            var outerGridLineWidth = PixelToEmu(gridPanel.OuterGridLineWidth);

            // A zero outer width skips the border shape, and outerGridLineWidth is then 0, so the
            // inner lines span the whole panel.
            if (gridPanel.OuterGridLineWidth != 0)
            {
                var outerRectangle = slide.CommonSlideData.ShapeTree.AppendChild(new P.Shape());
                var path = new Drawing.Path { Width = width, Height = height };

                // Each border segment is moved inward by half the stroke width so the whole stroke
                // falls inside the panel. Example: a 1 px border is 9525 EMU, so delta is 4762 and
                // the top line runs at y = 4762.
                var delta = outerGridLineWidth / 2;
                path.AppendChild(new Drawing.MoveTo(CreatePoint(0, delta)));
                path.AppendChild(new Drawing.LineTo(CreatePoint(width, delta)));
                path.AppendChild(new Drawing.MoveTo(CreatePoint(width - delta, 0)));
                path.AppendChild(new Drawing.LineTo(CreatePoint(width - delta, height)));
                path.AppendChild(new Drawing.MoveTo(CreatePoint(width, height - delta)));
                path.AppendChild(new Drawing.LineTo(CreatePoint(0, height - delta)));
                path.AppendChild(new Drawing.MoveTo(CreatePoint(delta, height)));
                path.AppendChild(new Drawing.LineTo(CreatePoint(delta, 0)));

                var pathList = new Drawing.CustomGeometry { PathList = new Drawing.PathList(path) };

                outerRectangle.ShapeProperties = new P.ShapeProperties(new Drawing.Transform2D(new Drawing.Offset { X = x, Y = y }, new Drawing.Extents { Cx = width, Cy = height }), pathList,
                    new Drawing.NoFill(), new Drawing.Outline(CreateSolidFillElement(gridPanel.OuterGridLineColor)) { Width = outerGridLineWidth });
                outerRectangle.NonVisualShapeProperties = new P.NonVisualShapeProperties(
                    new P.NonVisualDrawingProperties { Id = ++drawingObjectId, Name = "Outer grid lines" },
                    new P.NonVisualShapeDrawingProperties { TextBox = false },
                    new P.ApplicationNonVisualDrawingProperties());
            }

            if (gridPanel.InnerGridLineWidth != 0)
            {
                // Cell sizes use integer division of the area inside the border. Example: a 100 px
                // wide panel (952500 EMU) with a 1 px border and 3 columns gives (952500 − 19050)
                // / 3 = 311150 EMU per column, with vertical lines drawn at i = 1 and 2.
                var innerColumnWidth = (width - 2 * outerGridLineWidth) / columns;
                var innerRowHeight = (height - 2 * outerGridLineWidth) / rows;
                var innerRectangle = slide.CommonSlideData.ShapeTree.AppendChild(new P.Shape());
                var path = new Drawing.Path { Width = width, Height = height };

                // Only the rows − 1 interior row boundaries are drawn; the outer edges belong to
                // the border shape.
                for (var i = 1; i < rows; ++i)
                {
                    path.AppendChild(new Drawing.MoveTo(CreatePoint(outerGridLineWidth, outerGridLineWidth + i * innerRowHeight)));
                    path.AppendChild(new Drawing.LineTo(CreatePoint(width - outerGridLineWidth, outerGridLineWidth + i * innerRowHeight)));
                }

                for (var i = 1; i < columns; ++i)
                {
                    path.AppendChild(new Drawing.MoveTo(CreatePoint(outerGridLineWidth + i * innerColumnWidth, outerGridLineWidth)));
                    path.AppendChild(new Drawing.LineTo(CreatePoint(outerGridLineWidth + i * innerColumnWidth, height - outerGridLineWidth)));
                }

                var pathList = new Drawing.CustomGeometry { PathList = new Drawing.PathList(path) };
                // The inner stroke width is converted separately here; the border width only sets
                // the inset of these lines.
                innerRectangle.ShapeProperties = new P.ShapeProperties(new Drawing.Transform2D(new Drawing.Offset { X = x, Y = y }, new Drawing.Extents { Cx = width, Cy = height }), pathList,
                    new Drawing.NoFill(), new Drawing.Outline(CreateSolidFillElement(gridPanel.InnerGridLineColor)) { Width = PixelToEmu(gridPanel.InnerGridLineWidth) });
                innerRectangle.NonVisualShapeProperties = new P.NonVisualShapeProperties(
                    new P.NonVisualDrawingProperties { Id = ++drawingObjectId, Name = "Inner grid lines" },
                    new P.NonVisualShapeDrawingProperties { TextBox = false },
                    new P.ApplicationNonVisualDrawingProperties());
            }
        }


        /// <summary>
        /// Finds the visible ContentControl with the given name, skipping skipCount earlier
        /// matches, and turns the first rich text box inside it into a text shape at the control's
        /// position and size. Nothing is added when no such control or text box exists, or when the
        /// control is hidden.
        /// </summary>
        private void AddText(string itemName, string itemTitle, PrintPage printPage, P.Slide slide, ref uint drawingObjectId, int skipCount = 0)
        {
            var contentControl = printPage.Descendants(d => !(d is FrameworkElement frameworkElement) || frameworkElement.Visibility == Visibility.Visible)
                .OfType<ContentControl>().Where(c => c.Name == itemName).Skip(skipCount).FirstOrDefault();
            var titleTextBox = contentControl?.Descendants<BelnetorRichTextBox>(x => false).FirstOrDefault();
            if (titleTextBox == null || contentControl.Visibility != Visibility.Visible) return;

            var height = PixelToEmu(contentControl.ActualHeight);
            var width = PixelToEmu(contentControl.ActualWidth);
            var visualTopLeft = contentControl.TranslatePoint(new Point(0, 0), printPage);
            var x = PixelToEmu(visualTopLeft.X);
            var y = PixelToEmu(visualTopLeft.Y);

            var textBoxElement = slide.CommonSlideData.ShapeTree.AppendChild(new P.Shape());
            textBoxElement.NonVisualShapeProperties = new P.NonVisualShapeProperties(
                new P.NonVisualDrawingProperties { Id = ++drawingObjectId, Name = itemTitle },
                new P.NonVisualShapeDrawingProperties { TextBox = true },
                new P.ApplicationNonVisualDrawingProperties());

            // The rectangle has no fill, so the background and shapes beneath show through. Zero
            // top and bottom insets keep the text at the control's vertical position.
            textBoxElement.ShapeProperties = new P.ShapeProperties(new Drawing.Transform2D(new Drawing.Offset { X = x, Y = y }, new Drawing.Extents { Cy = height, Cx = width }),
                new Drawing.PresetGeometry(new Drawing.AdjustValueList()) { Preset = Drawing.ShapeTypeValues.Rectangle }, new Drawing.NoFill());
            textBoxElement.TextBody = new P.TextBody(new Drawing.BodyProperties { Wrap = Drawing.TextWrappingValues.Square, RightToLeftColumns = false, BottomInset = 0, TopInset = 0 }, new Drawing.ListStyle());

            AddParagraphs(textBoxElement.TextBody, titleTextBox.Document.Blocks);
        }


        /// <summary>
        /// Builds an empty slide whose shape tree starts with the group entries PresentationML
        /// requires there: non-visual group properties with id 1, and a group transform with zero
        /// offset and extents.
        /// </summary>
        private static P.Slide CreateSlide()
        {
            var slide = new P.Slide(new P.CommonSlideData(new P.ShapeTree()));
            var groupShapeProperties = slide.CommonSlideData.ShapeTree.AppendChild(new P.NonVisualGroupShapeProperties());
            groupShapeProperties.NonVisualDrawingProperties = new P.NonVisualDrawingProperties { Id = 1, Name = string.Empty };
            groupShapeProperties.NonVisualGroupShapeDrawingProperties = new P.NonVisualGroupShapeDrawingProperties();
            groupShapeProperties.ApplicationNonVisualDrawingProperties = new P.ApplicationNonVisualDrawingProperties();
            slide.CommonSlideData.ShapeTree.AppendChild(new P.GroupShapeProperties(new Drawing.TransformGroup(new Drawing.Offset { X = 0, Y = 0 }, new Drawing.Extents { Cx = 0, Cy = 0 },
                new Drawing.ChildOffset { X = 0, Y = 0 }, new Drawing.ChildExtents { Cx = 0, Cy = 0 })));
            return slide;
        }


        /// <summary>
        /// Adds a new slide part and registers it in the presentation's slide id list. The new id
        /// is one more than the largest existing id, and at least 2; for example, with ids 256 and
        /// 257 present, it is 258. The list must already hold at least one slide, whose layout part
        /// is shared with the new slide.
        /// </summary>
        private SlidePart CreateSlidePart()
        {
            var slidePart = m_document.PresentationPart.AddNewPart<SlidePart>();

            var slideIdList = m_document.PresentationPart.Presentation.SlideIdList;
            uint id = 1;
            var lastSlideId = (P.SlideId)slideIdList.LastOrDefault();
            foreach (P.SlideId slideId in slideIdList.ChildElements)
                if ((uint)slideId.Id > id) id = (uint)slideId.Id;
            id++;

            SlidePart lastSlidePart;
            if (lastSlideId != null) lastSlidePart = (SlidePart)m_document.PresentationPart.GetPartById(lastSlideId.RelationshipId);
            else lastSlidePart = (SlidePart)m_document.PresentationPart.GetPartById(((P.SlideId)slideIdList.ChildElements[0]).RelationshipId);
            if (lastSlidePart.SlideLayoutPart != null) slidePart.AddPart(lastSlidePart.SlideLayoutPart);

            // InsertAfter places the new id directly after the previous last entry, so slides
            // appear in export order.
            var newSlideId = slideIdList.InsertAfter(new P.SlideId(), lastSlideId);
            newSlideId.Id = id;
            newSlideId.RelationshipId = m_document.PresentationPart.GetIdOfPart(slidePart);
            return slidePart;
        }


        /// <summary>
        /// Exports every element named ScaledPresentationContent on the page, numbered in tree
        /// order. For each one, the matching caption text is written first and a chart element is
        /// chosen or built. That element is wrapped in an OLE object whose storage becomes an
        /// embedded part and whose EMF rendering becomes the preview image. Finally, a graphic
        /// frame placed over the element references both parts.
        /// </summary>
        private void RenderCharts(P.Slide slide, SlidePart slidePart, PrintPage printPage, bool scaleToFit, double zoomFactor, ref uint drawingObjectId)
        {
            foreach (var (element, chartIndex) in printPage.Descendants<FrameworkElement>(c => c.Name != "ScaledPresentationContent").Where(x => x.Name == "ScaledPresentationContent")
                .Select((e, i) => (e, i)))
            {
                // Elements whose data context has no document are skipped, but chartIndex still
                // counts them, so the n-th caption control stays paired with the n-th content
                // element.
                var presentation = (PresentationViewProperties)element.DataContext;
                if (presentation?.Document == null) continue;

                AddText("ChartText", "ChartTextTitle", printPage, slide, ref drawingObjectId, chartIndex);

                var analysis = presentation.Presentation;
                var presentationProviderCore = presentation.Presentation as IPresentationViewModel;
                var resolver = presentation.Document.Resolver;
                FrameworkElement chartElement;
                // Three ways to get the element to embed: a placeholder message when the
                // presentation has no view model; a fresh rendering of the presentation when its
                // size is fixed and the page does not scale to fit; otherwise, the element named
                // Chart already laid out inside the page.
                if (presentationProviderCore == null)
                {
                    var analysisInformation = resolver.Resolve<IManuscriptViewModel>().GetAnalysisInformation(presentation.PresentationId);
                    var message = analysisInformation != null ? "Quanovel: Unsupported presentation " + analysisInformation.DisplayName + "." : "Quanovel: Unfortunately, the chart is no longer available in the document.";
                    // The placeholder is sized to the content element and names the analysis when
                    // the manuscript still has information about it.
                    chartElement = new RenderView { DataContext = new RenderViewModel(new UnknownAnalysisPlaceholderViewModel(message), element.ActualHeight, element.ActualWidth, Colors.Transparent) };
                }
                else if (presentationProviderCore.IsSizeDynamic == false && !scaleToFit)
                {
                    // For bar charts in logarithmic width mode, the width is fixed to the slot
                    // width and the height follows; for all other charts both are NaN, so the
                    // rendering takes its natural size.
                    var isWidthMode = presentationProviderCore is BarChartViewProperties barChartViewProperties && barChartViewProperties.WidthMode == WidthMode.Logarithmic;
                    chartElement = new RenderView { DataContext = new RenderViewModel(analysis, double.NaN, isWidthMode ? element.ActualWidth : double.NaN, Colors.Transparent) };

                    // Realizes the new view up to five times, stopping as soon as its Height
                    // binding is active; after five tries, the element is used in whatever state
                    // it has reached.
                    const int loadingMaximum = 5;
                    for (var loadingCount = 1; loadingCount <= loadingMaximum; loadingCount++)
                    {
                        chartElement.RealizeFrameworkElement();
                        var bindingExpression = chartElement.GetBindingExpression(FrameworkElement.HeightProperty);
                        if (bindingExpression != null && bindingExpression.Status == BindingStatus.Active) break;
                    }

                    // If the logarithmic bar chart came out taller than its slot, it is rebuilt
                    // wider by the same ratio. Example: 600 px tall in a 400 px slot that is 800
                    // px wide gives a factor of 1.5 and a new width of 1200 px; the zoom step
                    // below then shrinks the frame to fit.
                    if (isWidthMode && chartElement.ActualHeight > element.ActualHeight)
                    {
                        var factor = chartElement.ActualHeight / element.ActualHeight;
                        chartElement = new RenderView { DataContext = new RenderViewModel(analysis, double.NaN, element.ActualWidth * factor, Colors.Transparent) };
                        for (var loadingCount = 1; loadingCount <= loadingMaximum; loadingCount++)
                        {
                            chartElement.RealizeFrameworkElement();
                            var bindingExpression = chartElement.GetBindingExpression(FrameworkElement.HeightProperty);
                            if (bindingExpression != null && bindingExpression.Status == BindingStatus.Active) break;
                        }
                    }
                }
                else
                {
                    // Uses the chart already laid out by the print page, which carries the page's
                    // scaling.
                    chartElement = element.Descendants<FrameworkElement>(c => c.Name != "Chart").FirstOrDefault(c => c.Name == "Chart");
                }

                // Both parts are added to the slide before the object is serialized; their
                // relationship ids are read afterwards for the graphic frame.
                var embeddedPart = slidePart.AddEmbeddedObjectPart("application/vnd.openxmlformats-officedocument.oleObject");
                var imagePart = slidePart.AddImagePart(ImagePartType.Emf);
                // Receives the object's extent in HIMETRIC from GetExtent below.
                var size = new TagSizel();

                // The OLE object comes from the document's resolver and is disposed after its
                // storage, preview and extent have been taken.
                using (var documentOleObject = resolver.Resolve<DocumentOleObject>())
                {
                    documentOleObject.InitFromDocument(resolver, BelnetorStorage.RestrictedOle, BelnetorStorage.RestrictedOle, m_embedAsLinks, chartElement, presentation.PresentationId, chartElement.RenderSize,
                        ChartSizeUnit.Default, FontRenderingPolicy.Selective, null, null);

                    // The compound document is written into memory and committed, then the stream
                    // is rewound and copied into the embedded part.
                    var stream = new MemoryStream();
                    using (var cd = new OleCompoundDocument(stream, true))
                    {
                        documentOleObject.SaveToStorage(cd.Storage, false);
                        cd.Commit();
                    }

                    stream.Position = 0;
                    embeddedPart.FeedData(stream);

                    // The EMF handle returned in the storage medium is released in the finally
                    // block, whether or not its bytes are copied.
                    var data = new FORMATETC { cfFormat = ClipboardFormatEnhMetafile, tymed = TYMED.TYMED_ENHMF };
                    ((System.Runtime.InteropServices.ComTypes.IDataObject)documentOleObject).GetData(ref data, out var medium);
                    try
                    {
                        // The first call, with a zero size and a null buffer, returns the byte
                        // count; the second copies the bytes. If the counts differ, the chart is
                        // skipped: the finally and using blocks still run, but no graphic frame is
                        // added for it.
                        var size2 = NativeMethods.GetEnhMetaFileBits(medium.unionmember, 0, null);
                        var data2 = new byte[size2];
                        if (NativeMethods.GetEnhMetaFileBits(medium.unionmember, size2, data2) != size2) continue;

                        var imageStream = new MemoryStream(data2);
                        imagePart.FeedData(imageStream);
                    }
                    finally
                    {
                        NativeMethods.DeleteEnhMetaFile(medium.unionmember);
                    }

                    // A failing HRESULT from GetExtent becomes an exception.
                    Marshal.ThrowExceptionForHR(((IOleObject)documentOleObject).GetExtent((int)DVASPECT.DVASPECT_CONTENT, size));
                }

                var embeddedPartId = slidePart.GetIdOfPart(embeddedPart);
                var imagePartId = slidePart.GetIdOfPart(imagePart);

                // The HIMETRIC extent is converted to WPF units so it can be compared with the
                // element's layout size.
                var oleHeight = DocumentOleItemHelpers.ConvertHiMetricToWpf(size.Y);
                var oleWidth = DocumentOleItemHelpers.ConvertHiMetricToWpf(size.X);
                double appliedZoomFactor;
                // The frame is fitted to the element when the presentation sizes itself
                // dynamically, when the page scales to fit, or when the requested zoom would
                // overflow the element in either direction. Example: an 800 by 400 element and a
                // 400 by 400 object give factors 2 and 1, so 1 is applied and the frame is 400 by
                // 400.
                if (presentation.Presentation is IPresentationViewModel { IsSizeDynamic: true } || scaleToFit || oleHeight * zoomFactor > element.ActualHeight || oleWidth * zoomFactor > element.ActualWidth)
                {
                    var widthFactor = oleHeight > 0 ? element.ActualWidth / oleWidth : 1;
                    var heightFactor = oleHeight > 0 ? element.ActualHeight / oleHeight : 1;

                    // Preserve aspect ratio unless height of the ole object is zero.
                    appliedZoomFactor = widthFactor < heightFactor ? widthFactor : heightFactor;
                }
                else
                {
                    // Otherwise the page zoom applies as is; for example, zoom 1.5 turns a 200 by
                    // 100 object into 300 by 150 when the element is at least that large.
                    appliedZoomFactor = zoomFactor;
                }

                // Displayed size after zoom, in EMU; orgHeight and orgWidth keep the unscaled size
                // for the OLE image dimensions.
                var height = PixelToEmu(appliedZoomFactor * oleHeight);
                var width = PixelToEmu(appliedZoomFactor * oleWidth);

                var orgHeight = PixelToEmu(oleHeight);
                var orgWidth = PixelToEmu(oleWidth);

                // Position of the element relative to the page, which is also the slide origin.
                var visualTopLeft = element.TranslatePoint(new Point(0, 0), printPage);
                var x = PixelToEmu(visualTopLeft.X);
                var y = PixelToEmu(visualTopLeft.Y);

                // The graphic frame and the picture inside it share this id.
                ++drawingObjectId;
                slide.CommonSlideData.ShapeTree.AppendChild(new P.GraphicFrame(
                    new P.NonVisualGraphicFrameProperties(
                        new P.NonVisualDrawingProperties { Id = drawingObjectId, Name = presentation.Name },
                        new P.NonVisualGraphicFrameDrawingProperties(new Drawing.GraphicFrameLocks { NoChangeAspect = true }),
                        new P.ApplicationNonVisualDrawingProperties()),
                    new P.Transform(new Drawing.Offset { X = x, Y = y }, new Drawing.Extents { Cy = height, Cx = width }),
                    new Drawing.Graphic(new Drawing.GraphicData(
                        new P.OleObject(
                            new P.OleObjectEmbed(),
                            new P.Picture(
                                new P.NonVisualPictureProperties(
                                    new P.NonVisualDrawingProperties { Id = drawingObjectId, Name = presentation.Name },
                                    new P.NonVisualPictureDrawingProperties(new Drawing.PictureLocks { NoChangeAspect = true }),
                                    new P.ApplicationNonVisualDrawingProperties()),
                                new P.BlipFill(new Drawing.Blip { Embed = imagePartId }, new Drawing.Stretch(new Drawing.FillRectangle())),
                                new P.ShapeProperties(new Drawing.Transform2D(new Drawing.Offset { X = x, Y = y }, new Drawing.Extents { Cy = height, Cx = width }),
                                    new Drawing.PresetGeometry(new Drawing.AdjustValueList()) { Preset = Drawing.ShapeTypeValues.Rectangle })))
                        { Name = @"QuanoVel document", ProgId = @"Mbnd.mbnd", Id = embeddedPartId, ImageHeight = orgHeight, ImageWidth = orgWidth })
                    { Uri = @"http://schemas.openxmlformats.org/presentationml/2006/ole" })));
            }
        }


        /// <summary>
        /// Appends the converted paragraphs, or a single empty paragraph when the blocks produce
        /// none, because a DrawingML text body needs at least one paragraph.
        /// </summary>
        private void AddParagraphs(P.TextBody textBody, IEnumerable<Block> blocks)
        {
            var added = false;
            foreach (var paragraph in CreateText(blocks))
            {
                textBody.AppendChild(paragraph);
                added = true;
            }

            if (!added)
            {
                var paragraphProperties = new Drawing.ParagraphProperties();
                var emptyParagraph = new Drawing.Paragraph(paragraphProperties);
                textBody.AppendChild(emptyParagraph);
            }
        }


        /// <summary>
        /// Lazily converts FlowDocument blocks: paragraphs become DrawingML paragraphs, sections
        /// are flattened, and lists push their marker context and add their indent while their
        /// items are produced. The shared margin fields and list stack change as the iterator
        /// advances, so results must be consumed in order and in full, as AddParagraphs does. Block
        /// types other than these three are dropped.
        /// </summary>
        private IEnumerable<OpenXmlElement> CreateText(IEnumerable<Block> blocks)
        {
            foreach (var block in blocks)
            {
                switch (block)
                {
                    case Paragraph paragraph:
                    {
                        var paragraphProperties = new Drawing.ParagraphProperties { Alignment = ToAlignment(paragraph.TextAlignment) };
                        // Paragraph margins are added on top of the enclosing list and list item
                        // indents. Example: a paragraph with a 10 px left margin inside a
                        // top-level list with no margin and default padding gets 95250 + 285750 =
                        // 381000 EMU.
                        m_marginLeftEmuSum += PixelToEmu(paragraph.Margin.Left);
                        m_marginRightEmuSum += PixelToEmu(paragraph.Margin.Right);
                        paragraphProperties.LeftMargin = m_marginLeftEmuSum;
                        paragraphProperties.RightMargin = m_marginRightEmuSum;

                        // The bottom margin becomes space after, in hundredths of a point; for
                        // example, 10 px gives 750.
                        if (paragraph.Margin.Bottom > 0) paragraphProperties.AppendChild(new Drawing.SpaceAfter(new Drawing.SpacingPoints { Val = PixelToPoint(paragraph.Margin.Bottom) }));

                        // Inside a list, every paragraph gets the innermost list's marker, so a
                        // list item with several paragraphs shows a marker on each.
                        if (m_listStack.Count > 0)
                        {
                            var listInfo = m_listStack.Peek();
                            if (listInfo.Typeface != null) paragraphProperties.AppendChild(new Drawing.BulletFont { Typeface = listInfo.Typeface });
                            if (listInfo.NumberType != null)
                            {
                                var autoNumberedBullet = new Drawing.AutoNumberedBullet { Type = listInfo.NumberType.Value, StartAt = listInfo.StartAt };
                                if (listInfo.StartAt != 1) autoNumberedBullet.StartAt = listInfo.StartAt;
                                paragraphProperties.AppendChild(autoNumberedBullet);
                            }

                            if (listInfo.Character != null) paragraphProperties.AppendChild(new Drawing.CharacterBullet { Char = listInfo.Character });
                            // Top-level lists leave the level at its default, and each deeper list
                            // adds one. The negative marker offset produces a hanging indent.
                            if (m_listStack.Count > 1) paragraphProperties.Level = m_listStack.Count - 1;
                            paragraphProperties.Indent = listInfo.MarkerOffsetEmu;
                        }

                        var p = new Drawing.Paragraph(paragraphProperties);
                        // Inline content is converted by the static inline overload.
                        p.Append(CreateText(paragraph.Inlines));

                        // Removing the paragraph's own margins before yielding restores the sums
                        // for the next sibling while the consumer holds this paragraph.
                        m_marginLeftEmuSum -= PixelToEmu(paragraph.Margin.Left);
                        m_marginRightEmuSum -= PixelToEmu(paragraph.Margin.Right);
                        yield return p;
                        break;
                    }
                    case Section section:
                        foreach (var element in CreateText(section.Blocks)) yield return element;
                        break;
                    case List list:
                    {
                        // The context is pushed before the margins are added, so a first-level
                        // list sees Count 1 and gets no nested indent, while a list inside it gets
                        // an extra 15 px.
                        m_listStack.Push(CreateListItemContext(list));
                        var listLeftMargin = !double.IsNaN(list.Margin.Left) ? PixelToEmu(list.Margin.Left) : 0;
                        var listMarkerOffset = !double.IsNaN(list.Padding.Left) ? PixelToEmu(list.Padding.Left) : DefaultMarkerOffsetEmu;
                        if (m_listStack.Count > 1) m_marginLeftEmuSum += NestedListIndentEmu;
                        m_marginLeftEmuSum += listLeftMargin;
                        m_marginLeftEmuSum += listMarkerOffset;
                        // The finally block undoes the push and the indents even when the
                        // enumeration is disposed early.
                        try
                        {
                            foreach (var element in CreateText(list.ListItems)) yield return element;
                        }
                        finally
                        {
                            if (m_listStack.Count > 1) m_marginLeftEmuSum -= NestedListIndentEmu;
                            m_listStack.Pop();
                            m_marginLeftEmuSum -= listLeftMargin;
                            m_marginLeftEmuSum -= listMarkerOffset;
                        }
                        break;
                    }
                }
            }
        }


        /// <summary>
        /// Maps a WPF marker style to bullet settings. Symbol styles get a fixed typeface and
        /// character; numbered styles get an auto-number scheme with a period, in the theme's major
        /// Latin font (+mj-lt). Any other style, such as Disc, falls back to an Arial bullet.
        /// </summary>
        private static ListItemContext CreateListItemContext(List documentList)
        {
            string typeface;
            Drawing.TextAutoNumberSchemeValues? numberType = null;
            string character = null;
            switch (documentList.MarkerStyle)
            {
                case TextMarkerStyle.Square:
                    typeface = @"Wingdings";
                    character = @"q";
                    break;
                case TextMarkerStyle.Box:
                    typeface = @"Wingdings";
                    character = @"§";
                    break;
                case TextMarkerStyle.LowerRoman:
                    typeface = @"+mj-lt";
                    numberType = Drawing.TextAutoNumberSchemeValues.RomanLowerCharacterPeriod;
                    break;
                case TextMarkerStyle.UpperRoman:
                    typeface = @"+mj-lt";
                    numberType = Drawing.TextAutoNumberSchemeValues.RomanUpperCharacterPeriod;
                    break;
                case TextMarkerStyle.LowerLatin:
                    typeface = @"+mj-lt";
                    numberType = Drawing.TextAutoNumberSchemeValues.AlphaLowerCharacterPeriod;
                    break;
                case TextMarkerStyle.UpperLatin:
                    typeface = @"+mj-lt";
                    numberType = Drawing.TextAutoNumberSchemeValues.AlphaUpperCharacterPeriod;
                    break;
                case TextMarkerStyle.Decimal:
                    typeface = @"+mj-lt";
                    numberType = Drawing.TextAutoNumberSchemeValues.ArabicPeriod;
                    break;
                case TextMarkerStyle.Circle:
                    typeface = @"Courier New";
                    character = @"o";
                    break;
                default:
                    typeface = @"Arial";
                    character = @"•";
                    break;
            }

            // The marker offset becomes a negative indent 10 px larger than the WPF offset; for
            // example, a 20 px offset gives −285750 EMU, the same as the default used when the
            // offset is NaN.
            return new ListItemContext(typeface, numberType, character, documentList.StartIndex, !double.IsNaN(documentList.MarkerOffset) ? -PixelToEmu(documentList.MarkerOffset + 10) : -DefaultMarkerOffsetEmu);
        }


        /// <summary>
        /// Adds each list item's own left margin, with NaN counting as 0, around the conversion of
        /// that item's blocks.
        /// </summary>
        private IEnumerable<OpenXmlElement> CreateText(IEnumerable<ListItem> listItems)
        {
            foreach (var listItem in listItems)
            {
                var marginLeft = !double.IsNaN(listItem.Margin.Left) ? PixelToEmu(listItem.Margin.Left) : 0;
                m_marginLeftEmuSum += marginLeft;
                foreach (var element in CreateText(listItem.Blocks)) yield return element;
                m_marginLeftEmuSum -= marginLeft;
            }
        }


        /// <summary>
        /// Alignments not listed map to left.
        /// </summary>
        private static Drawing.TextAlignmentTypeValues ToAlignment(TextAlignment textAlignment)
        {
            switch (textAlignment)
            {
                case TextAlignment.Left:
                    return Drawing.TextAlignmentTypeValues.Left;
                case TextAlignment.Center:
                    return Drawing.TextAlignmentTypeValues.Center;
                case TextAlignment.Justify:
                    return Drawing.TextAlignmentTypeValues.Justified;
                case TextAlignment.Right:
                    return Drawing.TextAlignmentTypeValues.Right;
            }

            return Drawing.TextAlignmentTypeValues.Left;
        }


        /// <summary>
        /// Runs become DrawingML runs, spans are flattened, and line breaks become breaks; other
        /// inline kinds produce nothing.
        /// </summary>
        private static IEnumerable<OpenXmlElement> CreateText(IEnumerable<Inline> inlines)
        {
            foreach (var inline in inlines)
                switch (inline)
                {
                    case Run run:
                    {
                        var runProperties = new Drawing.RunProperties { Dirty = false };
                        // Fill and highlight are taken only from solid colour brushes.
                        runProperties.AppendChild(CreateFillElement(run.Foreground));
                        runProperties.AppendChild(CreateHighlightElement(run.Background));
                        runProperties.AppendChild(new Drawing.LatinFont { Typeface = run.FontFamily.Source });

                        // Size in hundredths of a point, clamped to 100..400000. Example: 16 px
                        // gives 1200, and a 0.5 px run is raised to 100.
                        var fontSize = PixelToPoint(run.FontSize);
                        if (fontSize < MinFontSize) fontSize = MinFontSize;
                        if (fontSize > MaxFontSize) fontSize = MaxFontSize;
                        runProperties.FontSize = fontSize;
                        // Any weight from Bold upward counts as bold; SemiBold and lighter weights
                        // do not.
                        runProperties.Bold = run.FontWeight >= FontWeights.Bold;
                        runProperties.Italic = run.FontStyle == FontStyles.Italic;
                        // Decorations are matched by reference to the shared WPF collections. Only
                        // a run using exactly the Underline or Strikethrough collection gets the
                        // setting; combined or newly built collections get neither.
                        if (ReferenceEquals(run.TextDecorations, System.Windows.TextDecorations.Underline))
                            runProperties.Underline = Drawing.TextUnderlineValues.Single;
                        if (ReferenceEquals(run.TextDecorations, System.Windows.TextDecorations.Strikethrough))
                            runProperties.Strike = Drawing.TextStrikeValues.SingleStrike;

                        yield return new Drawing.Run(runProperties, new Drawing.Text { Text = run.Text });
                        break;
                    }
                    case Span span:
                    {
                        foreach (var element in CreateText(span.Inlines)) yield return element;
                        break;
                    }
                    case LineBreak _:
                        yield return new Drawing.Break();
                        break;
                }
        }


        /// <summary>
        /// Returns null for gradient, image and other non-solid brushes.
        /// </summary>
        private static OpenXmlCompositeElement CreateFillElement(Brush brush)
        {
            if (brush is SolidColorBrush solidBrush) return CreateSolidFillElement(solidBrush.Color);
            return null;
        }


        /// <summary>
        /// Creates an SolidFill-XML element with alpha channel
        /// </summary>
        /// <param name="color">Both color and alpha channel</param>
        private static Drawing.SolidFill CreateSolidFillElement(Color color)
        {
            // Example: a colour with alpha 128 becomes its hex RGB plus an alpha value of 50196,
            // while opaque colours carry no alpha element.
            var content = new Drawing.RgbColorModelHex { Val = AsRgbString(color) };
            if (color.A < /* max alpha */ 255)
            {
                var alphaChannel = (int)(color.A * 100000d / /* max alpha */ 255); // Scalar range 0% to 100%
                content.AppendChild(new Drawing.Alpha { Val = (Int32Value)alphaChannel });
            }

            return new Drawing.SolidFill(content);
        }


        /// <summary>
        /// Works like CreateFillElement, but produces a highlight instead of a fill.
        /// </summary>
        private static OpenXmlCompositeElement CreateHighlightElement(Brush brush)
        {
            if (brush is SolidColorBrush solidBrush) return CreateSolidHighlightElement(solidBrush.Color);
            return null;
        }


        /// <summary>
        /// Creates an Higlight-XML element with alpha channel
        /// </summary>
        /// <param name="color">Both color and alpha channel</param>
        private static Drawing.Highlight CreateSolidHighlightElement(Color color)
        {
            // Same colour and alpha encoding as CreateSolidFillElement, wrapped as a text
            // highlight.
            var content = new Drawing.RgbColorModelHex { Val = AsRgbString(color) };
            if (color.A < /* max alpha */ 255)
            {
                var alphaChannel = (int)(color.A * 100000d / /* max alpha */ 255); // Scalar range 0% to 100%
                content.AppendChild(new Drawing.Alpha { Val = (Int32Value)alphaChannel });
            }

            return new Drawing.Highlight(content);
        }


        /// <summary>
        /// Six uppercase hex digits in R, G, B order, with alpha left out and handled separately.
        /// Example: R 255, G 128, B 0 gives FF8000.
        /// </summary>
        private static string AsRgbString(Color color)
        {
            return string.Format(CultureInfo.InvariantCulture, @"{0:X2}{1:X2}{2:X2}", color.R, color.G, color.B);
        }


        /// <summary>
        /// 9525 EMU per pixel, truncated toward zero; for example, 10.5 px gives 100012.
        /// </summary>
        private static int PixelToEmu(double value)
        {
            return (int)(value * EmuPerInch / DevicePixelPerInch);
        }


        /// <summary>
        /// Hundredths of a point, truncated; for example, 16 px gives 1200.
        /// </summary>
        private static int PixelToPoint(double value)
        {
            return (int)(value * DevicePointsPerInch / DevicePixelPerInch * 100);
        }


        /// <summary>
        /// Coordinates are written as decimal strings in the path's EMU coordinate space.
        /// </summary>
        internal static Drawing.Point CreatePoint(int x, int y)
        {
            return new Drawing.Point {X = x.ToString(), Y = y.ToString()};
        }
    }
}
