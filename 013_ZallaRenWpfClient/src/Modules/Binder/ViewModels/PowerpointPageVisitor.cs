/*
 * Exports binder pages to slides of an open PresentationDocument. As a visitor it receives page
 * and presentation items in order, counts them in CurrentPage and checks each against PageRanges.
 * For every included item it builds an off-screen PrintPage, lays it out, then walks its visual
 * tree to add slide shapes: header and footer text, each chart as an embedded OLE object with an
 * EMF preview, and grid lines. Rich text is turned into DrawingML paragraphs by recursive
 * CreateText iterators that share the running margin sums and the list stack, so they must be
 * enumerated in document order. WPF pixels become EMU at 9525 per pixel.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Presentation;
using ZallaRen.Analytics.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Binder;
using ZallaRen.Common.Enums;
using ZallaRen.WpfClient.BarChart;
using ZallaRen.WpfClient.Chart;
using ZallaRen.WpfClient.ChartRendering;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Interop;
using ZallaRen.WpfClient.Interop.ComTypes;
using ZallaRen.WpfClient.Modules.Binder.Views;
using ZallaRen.WpfClient.OLE;
using ZallaRen.WpfClient.Svg;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using BCDev.XamlToys;
using A = DocumentFormat.OpenXml.Drawing;

namespace ZallaRen.WpfClient.Modules.Binder.ViewModels
{
  public class PowerpointPageVisitor : ItemPropertiesVisitor
  {
    /// <summary>
    /// Slide size in WPF pixels, derived once in the constructor from the EMU size passed in, and
    /// used as the paper size of every PrintPage.
    /// </summary>
    private readonly int m_pixelWidth;
    private readonly int m_pixelHeight;
    private readonly PresentationDocument m_document;
    /// <summary>
    /// Passed through to the OLE object so each chart is stored as a link rather than a full
    /// embedding when set.
    /// </summary>
    private readonly bool m_embedAsLinks;

    /// <summary>
    /// This stack stores list contexts. For each `List` we add an item to the stack to
    /// provide formatting context for the rich text.
    /// </summary>
    private readonly Stack<ListItemContext> m_listStack = new Stack<ListItemContext>();

    /// <summary>
    /// Running left and right margins in EMU from all enclosing blocks, lists and list items; every
    /// addition in CreateText is undone once that block is done, so the sums return to zero between
    /// text boxes.
    /// </summary>
    private int m_marginLeftEmuSum;
    private int m_marginRightEmuSum;

    /// <summary>
    /// The width and height are in EMU; for example 12192000 × 96 / 914400 gives 1280 pixels.
    /// </summary>
    public PowerpointPageVisitor(PresentationDocument document, IReadOnlyCollection<PageRange> pageRanges,
      bool embedAsLinks, int width, int height)
    {
      m_document = document;
      m_embedAsLinks = embedAsLinks;

      PageRanges = pageRanges;

      m_pixelWidth = width * m_96Th / EmusPerInch;
      m_pixelHeight = height * m_96Th / EmusPerInch;
    }

    /// <summary>
    /// Counts every visited page or presentation, including empty pages that produce no slide, so
    /// page ranges refer to visit order starting at 1.
    /// </summary>
    public int CurrentPage { get; set; }
    public int PixelWidth { get; set; }
    public int PixelHeight { get; set; }

    private IReadOnlyCollection<PageRange> PageRanges { get; }

    public override void Visit(PageProperties page)
    {
      // The counter moves before the empty check so that a skipped empty page still takes up a
      // page number.
      CurrentPage++;

      if (page.Channels.Count == 0 && page.Header.Content.Channels.Count == 0 &&
          page.Footer.Content.Channels.Count == 0)
      {
        // Ignore empty pages without analytics.
        return;
      }

      // Any presentation on the page whose IsBackgroundRender is false is switched to true for the
      // export. Only those are recorded, so that the finally block restores exactly the flags this
      // method changed, even when AddPage throws.
      if (IncludePage(CurrentPage))
      {
        var backgroundRenderPresentations = new List<IPresentationViewModel>();
        foreach (var pres in page.Channels.OfType<PresentationViewProperties>())
        {
          if (pres.Presentation is IPresentationViewModel pvm && pvm.IsBackgroundRender == false)
          {
            backgroundRenderPresentations.Add(pvm);
            pvm.IsBackgroundRender = true;
          }
        }

        try
        {
          AddPage((PageViewProperties)page);
        }
        finally
        {
          foreach (var presentation in backgroundRenderPresentations)
          {
            presentation.IsBackgroundRender = false;
          }
        }
      }
    }

    /// <summary>
    /// A stand-alone presentation becomes a slide of its own. The background-render flag is set for
    /// the duration of AddPage only if it was off, and is then switched back.
    /// </summary>
    public override void Visit(PresentationProperties presentation)
    {
      CurrentPage++;

      if (IncludePage(CurrentPage))
      {
        var p = (PresentationViewProperties)presentation;
        var disableAutoSizeCharts = false;
        var pvm2 = p.Presentation as IPresentationViewModel;
        if (pvm2 != null && pvm2.IsBackgroundRender == false)
        {
          disableAutoSizeCharts = true;
          pvm2.IsBackgroundRender = true;
        }

        AddPage(p);

        if (disableAutoSizeCharts)
        {
          pvm2.IsBackgroundRender = false;
        }
      }
    }

    /// <summary>
    /// An empty or null range list accepts every page. Otherwise the page must fall inside at least
    /// one inclusive range; for example, ranges 2–3 and 7–7 accept pages 2, 3 and 7.
    /// </summary>
    private bool IncludePage(int page)
    {
      if (PageRanges == null || PageRanges.Count == 0)
      {
        return true;
      }

      foreach (var pageRange in PageRanges)
      {
        if (pageRange.PageFrom <= page && page <= pageRange.PageTo)
        {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// A bare presentation gets no background, header, footer or grid. Its charts are placed with
    /// scale-to-fit off and zoom factor 1.
    /// </summary>
    private void AddPage(PresentationViewProperties presentation)
    {
      var printPage = new PrintPage();
      var printPageVM = new PrintPageViewModel(printPage);
      printPageVM.Item = presentation;
      printPageVM.PaperWidth = m_pixelWidth;
      printPageVM.PaperHeight = m_pixelHeight;

      // The page must be laid out before any ActualWidth, ActualHeight or TranslatePoint values
      // read below are meaningful.
      Utility.RealizeFrameworkElement(printPage);

      // Id 1 is taken by the shape tree's group properties in CreateSlide, and every shape
      // pre-increments this counter, so the first shape gets id 2.
      uint drawingObjectId = 1;

      var slide = CreateSlide();
      var slidePart = CreateSlidePart();

      // The slide is saved into its part only after all shapes are appended.
      RenderCharts(slide, slidePart, printPage, false, 1, ref drawingObjectId);

      slide.Save(slidePart);
    }

    /// <summary>
    /// Shapes are appended in this order, and the order of the shape tree is the drawing order, so
    /// the grid lines are drawn above the charts and text.
    /// </summary>
    private void AddPage(PageViewProperties page)
    {
      var printPage = new PrintPage();
      var printPageVM = new PrintPageViewModel(printPage);
      printPageVM.Item = page;
      printPageVM.PaperWidth = m_pixelWidth;
      printPageVM.PaperHeight = m_pixelHeight;

      Utility.RealizeFrameworkElement(printPage);

      uint drawingObjectId = 1;

      var slide = CreateSlide();
      var slidePart = CreateSlidePart();

      slide.CommonSlideData.Background = new Background(
        new BackgroundProperties(
          CreateSolidFillElement(page.ActualBackgroundColor)
        )
      );

      AddText("Header", "Header Title", printPage, slide, ref drawingObjectId);
      RenderCharts(slide, slidePart, printPage, page.ActualScaleToFit, page.ActualZoomFactor, ref drawingObjectId);
      AddText("Footer", "Footer Title", printPage, slide, ref drawingObjectId);
      AddGrids(printPage, slide, ref drawingObjectId);

      slide.Save(slidePart);
    }

    /// <summary>
    /// Draws the first GridPanel on the page as up to two custom-geometry shapes, one for the outer
    /// frame and one for the inner lines. Each shape is skipped when its line width is zero. Path
    /// width and height equal the shape extents, so the path coordinates are plain EMU offsets
    /// within the panel.
    /// </summary>
    private static void AddGrids(
      PrintPage printPage,
      Slide slide,
      ref uint drawingObjectId)
    {
      var gridPanel = printPage.Descendants().OfType<GridPanel>().FirstOrDefault();
      if (gridPanel == null)
      {
        return;
      }

      var topLeft = gridPanel.TranslatePoint(new Point(0, 0), printPage);

      var heightEmu = PixelToEmu(gridPanel.ActualHeight);
      var widthEmu = PixelToEmu(gridPanel.ActualWidth);
      var xEmu = PixelToEmu(topLeft.X);
      var yEmu = PixelToEmu(topLeft.Y);
      var (rows, columns) = gridPanel.GetRowsAndColumns();
      var gridWidth = PixelToEmu(gridPanel.OuterGridLineWidth);

      // The frame is four separate segments, each inset by half the stroke so the line stays
      // inside the panel. For example, a 2-pixel line is 19050 EMU, so the top edge runs at y =
      // 9525.
      if (gridPanel.OuterGridLineWidth != 0)
      {
        var shape = slide.CommonSlideData.ShapeTree.AppendChild(new Shape());
        var path = new A.Path { Width = widthEmu, Height = heightEmu };
        var halfLine = gridWidth / 2;
        path.AppendChild(new A.MoveTo(cpc(0, halfLine)));
        path.AppendChild(new A.LineTo(cpc(widthEmu, halfLine)));
        path.AppendChild(new A.MoveTo(cpc(widthEmu - halfLine, 0)));
        path.AppendChild(new A.LineTo(cpc(widthEmu - halfLine, heightEmu)));
        path.AppendChild(new A.MoveTo(cpc(widthEmu, heightEmu - halfLine)));
        path.AppendChild(new A.LineTo(cpc(0, heightEmu - halfLine)));
        path.AppendChild(new A.MoveTo(cpc(halfLine, heightEmu)));
        path.AppendChild(new A.LineTo(cpc(halfLine, 0)));
        var customGeometry = new A.CustomGeometry
        {
          PathList = new A.PathList(path)
        };
        shape.ShapeProperties = new ShapeProperties(
          new A.Transform2D(
            new A.Offset { X = xEmu, Y = yEmu },
            new A.Extents { Cx = widthEmu, Cy = heightEmu }
          ),
          customGeometry,
          new A.NoFill(),
          new A.Outline(
            CreateSolidFillElement(gridPanel.OuterGridLineColor)
          )
          {
            Width = gridWidth
          }
        );
        shape.NonVisualShapeProperties = new NonVisualShapeProperties(
          new NonVisualDrawingProperties { Id = ++drawingObjectId, Name = "Outer grid lines" },
          new NonVisualShapeDrawingProperties { TextBox = false },
          new ApplicationNonVisualDrawingProperties());
      }

      // Inner lines divide the area inside the outer frame evenly. For example, a height of 952500
      // EMU with a 19050 EMU frame and 3 rows gives a rowHeight of 304800, so horizontal lines
      // fall at 323850 and 628650. With no outer frame, gridWidth is 0 and the lines span the full
      // panel.
      if (gridPanel.InnerGridLineWidth != 0)
      {
        var columnWidth = (widthEmu - 2 * gridWidth) / columns;
        var rowHeight = (heightEmu - 2 * gridWidth) / rows;
        var shape = slide.CommonSlideData.ShapeTree.AppendChild(new Shape());
        var path = new A.Path { Width = widthEmu, Height = heightEmu };
        for (var i = 1; i < rows; i++)
        {
          path.AppendChild(new A.MoveTo(cpc(gridWidth, gridWidth + i * rowHeight)));
          path.AppendChild(new A.LineTo(cpc(widthEmu - gridWidth, gridWidth + i * rowHeight)));
        }

        for (var i = 1; i < columns; i++)
        {
          path.AppendChild(new A.MoveTo(cpc(gridWidth + i * columnWidth, gridWidth)));
          path.AppendChild(new A.LineTo(cpc(gridWidth + i * columnWidth, heightEmu - gridWidth)));
        }

        var customGeometry = new A.CustomGeometry
        {
          PathList = new A.PathList(path)
        };
        shape.ShapeProperties = new ShapeProperties(
          new A.Transform2D
          {
            Offset = new A.Offset { X = xEmu, Y = yEmu },
            Extents = new A.Extents { Cx = widthEmu, Cy = heightEmu }
          },
          customGeometry,
          new A.NoFill(),
          new A.Outline(
            CreateSolidFillElement(gridPanel.InnerGridLineColor)
          )
          {
            Width = PixelToEmu(gridPanel.InnerGridLineWidth)
          }
        );
        shape.NonVisualShapeProperties = new NonVisualShapeProperties(
          new NonVisualDrawingProperties
            { Id = ++drawingObjectId, Name = "Inner grid lines" },
          new NonVisualShapeDrawingProperties { TextBox = false },
          new ApplicationNonVisualDrawingProperties()
        );
      }
    }

    /// <summary>
    /// Turns the rich-text box inside the named ContentControl into a rectangular text shape at the
    /// same position and size. skipCount selects the n-th visible control with that name, which
    /// lets RenderCharts pair each chart with its own ChartText control. When no visible control or
    /// rich-text box is found, nothing is added and no drawing id is used up.
    /// </summary>
    private void AddText(string itemName, string itemTitle, PrintPage printPage, Slide slide,
      ref uint drawingObjectId, int skipCount = 0)
    {
      var contentControl = printPage
        .Descendants(d => !(d is FrameworkElement element) || element.Visibility == Visibility.Visible)
        .OfType<ContentControl>()
        .Where(c => c.Name == itemName)
        .Skip(skipCount).FirstOrDefault();

      var rtb = contentControl?.Descendants<BelnetorRichTextBox>(x => false).FirstOrDefault();

      if (rtb == null || contentControl.Visibility != Visibility.Visible)
      {
        return;
      }

      var heightEmu = PixelToEmu(contentControl.ActualHeight);
      var widthEmu = PixelToEmu(contentControl.ActualWidth);
      var topLeft = contentControl.TranslatePoint(new Point(0, 0), printPage);
      var xEmu = PixelToEmu(topLeft.X);
      var yEmu = PixelToEmu(topLeft.Y);

      var shape = slide.CommonSlideData.ShapeTree.AppendChild(new Shape());
      drawingObjectId++;
      shape.NonVisualShapeProperties = new NonVisualShapeProperties(
        new NonVisualDrawingProperties { Id = drawingObjectId, Name = itemTitle },
        new NonVisualShapeDrawingProperties { TextBox = true },
        new ApplicationNonVisualDrawingProperties()
      );
      shape.ShapeProperties = new ShapeProperties(
        new A.Transform2D
        {
          Offset = new A.Offset { X = xEmu, Y = yEmu },
          Extents = new A.Extents { Cy = heightEmu, Cx = widthEmu }
        },
        new A.PresetGeometry(
          new A.AdjustValueList())
        {
          Preset = A.ShapeTypeValues.Rectangle
        },
        new A.NoFill()
      );

      // Top and bottom insets are zero; the left and right insets keep their defaults.
      shape.TextBody = new TextBody(
        new A.BodyProperties
        {
          Wrap = A.TextWrappingValues.Square,
          RightToLeftColumns = false,
          BottomInset = 0,
          TopInset = 0
        },
        new A.ListStyle());
      // Blocks come from the box's FlowDocument and are converted by CreateText. Because of the
      // shared margin and list state, this must finish before another text box is converted.
      AddParagraphs(shape.TextBody, rtb.Document.Blocks);
    }

    /// <summary>
    /// Builds a minimal slide: a shape tree whose group properties have id 1 and an all-zero
    /// transform, so the shapes added later are placed directly in slide coordinates.
    /// </summary>
    private static Slide CreateSlide()
    {
      var slide = new Slide(
        new CommonSlideData(
          new ShapeTree()));

      var nvg = slide.CommonSlideData.ShapeTree.AppendChild(new NonVisualGroupShapeProperties());
      nvg.NonVisualDrawingProperties = new NonVisualDrawingProperties { Id = 1, Name = string.Empty };
      nvg.NonVisualGroupShapeDrawingProperties = new NonVisualGroupShapeDrawingProperties();
      nvg.ApplicationNonVisualDrawingProperties = new ApplicationNonVisualDrawingProperties();

      slide.CommonSlideData.ShapeTree.AppendChild(
        new GroupShapeProperties(
          new A.Transform2D(
            new A.Offset
            {
              X = 0,
              Y = 0
            },
            new A.Extents
            {
              Cx = 0,
              Cy = 0
            },
            new A.ChildOffset
            {
              X = 0,
              Y = 0
            },
            new A.ChildExtents
            {
              Cx = 0,
              Cy = 0
            }))
      );

      return slide;
    }

    private const int m_96Th = 96;
    private const int EmusPerInch = 914400;

    /// <summary>
    /// Adds an empty slide part and registers it after the current last slide. Its id is one more
    /// than the highest existing slide id, and it shares the slide layout of the last slide, or of
    /// the first entry when the last child is not a SlideId.
    /// </summary>
    private SlidePart CreateSlidePart()
    {
      var slidePart = m_document.PresentationPart.AddNewPart<SlidePart>();

      var slideIdList = m_document.PresentationPart.Presentation.SlideIdList;

      uint newSlideIndex = 1;
      var lastSlideId = slideIdList.LastOrDefault() as SlideId;

      foreach (var slideId in slideIdList.ChildElements.OfType<SlideId>())
      {
        if (slideId.Id > newSlideIndex)
        {
          newSlideIndex = slideId.Id;
        }
      }

      newSlideIndex++;

      SlidePart templateSlide;
      if (lastSlideId != null)
      {
        templateSlide = (SlidePart)m_document.PresentationPart.GetPartById(lastSlideId.RelationshipId);
      }
      else
      {
        templateSlide = (SlidePart)m_document.PresentationPart.GetPartById(
          ((SlideId)slideIdList.ChildElements[0]).RelationshipId);
      }

      if (templateSlide.SlideLayoutPart != null)
      {
        // Adding the template's existing layout part creates a relationship to that part rather
        // than a copy, so the new slide uses the same layout.
        slidePart.AddPart(templateSlide.SlideLayoutPart);
      }

      // Nodes for the new slide part inherit the same layout as the old slide.
      var slide = (SlideId)slideIdList.InsertAfter(new SlideId(), lastSlideId);
      slide.Id = newSlideIndex;
      slide.RelationshipId = m_document.PresentationPart.GetIdOfPart(slidePart);

      return slidePart;
    }

    /// <summary>
    /// For each presentation slot on the page, it adds the matching chart text and then embeds the
    /// chart as an OLE object with an EMF preview, scaled into the slot. The chart's visual is
    /// chosen in one of three ways. An unsupported presentation gets a placeholder view with a
    /// message. A fixed-size chart without scale-to-fit is re-rendered at its natural size.
    /// Otherwise the chart already laid out on the page is used.
    /// </summary>
    private void RenderCharts(Slide slide, SlidePart slidePart, PrintPage printPage, bool scaleToFit,
      double zoomFactor, ref uint drawingObjectId)
    {
      // The name test here and in the Where clause together select the ScaledPresentationContent
      // elements. The index counts every slot, placeholders included, so AddText picks the
      // ChartText that sits at the same position.
      var elementTags = printPage
        .Descendants<FrameworkElement>(x => x.Name != "ScaledPresentationContent")
        .Where(x => x.Name == "ScaledPresentationContent")
        .Select((e, i) => (e, i));

      foreach (var (element, index) in elementTags)
      {
        var presentation = (PresentationViewProperties)element.DataContext;

        if (presentation?.Document == null)
        {
          // Skip placeholders for removed objects.
          continue;
        }

        AddText("ChartText", "ChartTextTitle", printPage, slide, ref drawingObjectId, index);

        var vm = presentation.Presentation;
        var ivm = presentation.Presentation as IPresentationViewModel;
        IPerDocumentResolver resolver = presentation.Document.Resolver;

        FrameworkElement chartElement;
        if (ivm == null)
        {
          var analysisInformation = resolver.Resolve<IManuscriptViewModel>()
            .GetAnalysisInformation(presentation.PresentationId);
          var customMessage = analysisInformation != null
            ? $"Quanovel: Unsupported presentation {analysisInformation.DisplayName}."
            : "Quanovel: Unfortunately, the chart is no longer available in the document.";
          chartElement = new RenderView
          {
            DataContext = new RenderViewModel(
              new UnknownAnalysisPlaceholderViewModel(customMessage),
              element.ActualHeight,
              element.ActualWidth,
              Colors.Transparent)
          };
        }
        else if (ivm.IsSizeDynamic == false && scaleToFit == false)
        {
          // A bar chart in FitWidth mode is rendered at the slot's width; any other fixed-size
          // chart gets NaN for both sizes and takes its own natural size.
          var isHorizontalBarChart = ivm is BarChartViewProperties barChartViewProperties &&
                                     barChartViewProperties.WidthMode == WidthMode.FitWidth;
          chartElement = new RenderView
          {
            DataContext = new RenderViewModel(
              vm,
              double.NaN,
              isHorizontalBarChart ? element.ActualWidth : double.NaN,
              Colors.Transparent)
          };

          // We call RealizeFrameworkElement multiple times to resolve chained bindings.
          const int MaxIterations = 5;

          for (var i = 1; i <= MaxIterations; i++)
          {
            Utility.RealizeFrameworkElement(chartElement);
            var formattedHeight = chartElement.GetBindingExpression(FrameworkElement.HeightProperty);
            if (formattedHeight != null && formattedHeight.Status == BindingStatus.Active)
            {
              break;
            }
          }

          // If a fit-width bar chart ends up taller than its slot, it is rendered again with its
          // width widened by the overflow ratio. For example, a 450-pixel-high render in a
          // 300-pixel slot gives a factor of 1.5, so a 400-pixel width becomes 600. The
          // fit-to-slot scaling further down then shrinks it back.
          if (isHorizontalBarChart)
          {
            if (chartElement.ActualHeight > element.ActualHeight)
            {
              var factor = chartElement.ActualHeight / element.ActualHeight;
              chartElement = new RenderView
              {
                DataContext = new RenderViewModel(
                  vm,
                  double.NaN,
                  element.ActualWidth * factor,
                  Colors.Transparent)
              };

              for (var i = 1; i <= MaxIterations; i++)
              {
                Utility.RealizeFrameworkElement(chartElement);
                var formattedHeight = chartElement.GetBindingExpression(FrameworkElement.HeightProperty);
                if (formattedHeight != null && formattedHeight.Status == BindingStatus.Active)
                {
                  break;
                }
              }
            }
          }
        }
        else
        {
          chartElement = element.Descendants<FrameworkElement>(c => c.Name != "Chart")
            .FirstOrDefault(c => c.Name == "Chart");
        }

        // Each chart gets two new parts on the slide: one holds the OLE compound-file data and the
        // other holds the EMF picture shown as its preview.
        var slidePart2 = slidePart.AddEmbeddedObjectPart("application/vnd.openxmlformats-officedocument.oleObject");
        var slidePart3 = slidePart.AddImagePart(ImagePartType.Emf);
        var tagSizel = new TagSizel();
        using (var ole = resolver.Resolve<DocumentOleObject>())
        {
          // Initialises the OLE object from the chosen visual at its rendered size. Its storage,
          // image and extent are all read from this object below, so this call must come first.
          ole.InitFromDocument(
            resolver,
            ChartClipboardFormats.RestrictedOle,
            ChartClipboardFormats.RestrictedOle,
            m_embedAsLinks,
            chartElement,
            presentation.PresentationId,
            chartElement.RenderSize,
            ChartSizeUnit.MM,
            FontRenderingPolicy.Selective);

          var memoryStream = new MemoryStream();

          // The OLE object is saved into a compound document backed by the memory stream, and
          // Commit writes it out before the stream is rewound and copied into the part.
          using (var doc = new OleCompoundDocument(memoryStream, true))
          {
            ole.SaveToStorage(doc.Storage, false);
            doc.Commit();
          }

          memoryStream.Position = 0; // Needed, Powerpoint readnmemoryStream at current position.

          slidePart2.FeedData(memoryStream);

          // Asks the OLE object for its enhanced-metafile rendering; the handle arrives in
          // stgMedium.unionmember.
          var formatetc = new System.Runtime.InteropServices.ComTypes.FORMATETC
          {
            cfFormat = (short)DataFormats.GetDataFormat(DataFormats.EnhancedMetafile).Id,
            tymed = TYMED.TYMED_ENHMF
          };

          ((System.Runtime.InteropServices.ComTypes.IDataObject)ole).GetData(ref formatetc, out var stgMedium);

          try
          {
            // First call with a null buffer returns the size in bytes; the second call fills the
            // buffer. If the byte counts differ, this chart is skipped and gets no shape on the
            // slide, while the finally block still frees the metafile handle.
            var iSize = NativeMethods.GetEnhMetaFileBits(stgMedium.unionmember, 0, null);

            var bytes = new byte[iSize];
            var isSaved = NativeMethods.GetEnhMetaFileBits(stgMedium.unionmember, iSize, bytes);
            if (isSaved != iSize)
            {
              continue;
            }

            slidePart3.FeedData(new MemoryStream(bytes));
          }
          finally
          {
            NativeMethods.DeleteEnhMetaFile(stgMedium.unionmember);
          }

          // The extent is in HIMETRIC. A failing HRESULT is raised as an exception here.
          Marshal.ThrowExceptionForHR(((IOleObject)ole).GetExtent((int)DVASPECT.DVASPECT_CONTENT, tagSizel));
        }

        var oelId = slidePart.GetIdOfPart(slidePart2);
        var emfId = slidePart.GetIdOfPart(slidePart3);

        // Converted so that the values can be compared directly with the slot's ActualWidth and
        // ActualHeight below.
        var cmHeight = DocumentOleItemHelpers.ConvertHiMetricToWpf(tagSizel.Y);
        var cmWidth = DocumentOleItemHelpers.ConvertHiMetricToWpf(tagSizel.X);

        double chartFactor;

        // A chart is fitted into its slot when it is dynamically sized, when scale-to-fit is on,
        // or when it would overflow the slot at the zoom factor. Fitting takes the smaller of the
        // two slot-to-chart ratios. For example, an 800×400 chart in a 400×300 slot gives 0.5 and
        // 0.75, so it is placed at 400×200. A zero height gives a factor of 1. Otherwise the zoom
        // factor is used as it is.
        if (ivm != null && ivm.IsSizeDynamic || scaleToFit ||
            cmHeight * zoomFactor > element.ActualHeight ||
            cmWidth * zoomFactor > element.ActualWidth)
        {
          var heightScale = cmHeight > 0 ? element.ActualWidth / cmWidth : 1;
          var widthScale = cmHeight > 0 ? element.ActualHeight / cmHeight : 1;
          chartFactor = heightScale < widthScale ? heightScale : widthScale;
        }
        else
        {
          chartFactor = zoomFactor;
        }

        // The frame extents carry the scaled size, while ImageWidth and ImageHeight further down
        // carry the unscaled OLE size.
        var height = PixelToEmu(chartFactor * cmHeight);
        var width = PixelToEmu(chartFactor * cmWidth);

        var oleHeight = PixelToEmu(cmHeight);
        var oleWidth = PixelToEmu(cmWidth);

        var topLeft = element.TranslatePoint(new Point(0, 0), printPage);
        var topLeftHmx = PixelToEmu(topLeft.X);
        var topLeftHmy = PixelToEmu(topLeft.Y);

        drawingObjectId++;

        // The graphic frame holds the OLE object with a picture that shows the EMF preview, both
        // under the same drawing id and name. Aspect-ratio locks keep the chart from being
        // distorted in PowerPoint.
        slide.CommonSlideData.ShapeTree.AppendChild(
          new GraphicFrame(
            new NonVisualGraphicFrameProperties(
              new NonVisualDrawingProperties { Id = drawingObjectId, Name = presentation.Name },
              new NonVisualGraphicFrameDrawingProperties(
                new A.GraphicFrameLocks { NoChangeAspect = true }),
              new ApplicationNonVisualDrawingProperties()),
            new DocumentFormat.OpenXml.Presentation.Transform(
              new A.Offset
              {
                X = topLeftHmx,
                Y = topLeftHmy
              },
              new A.Extents
              {
                Cy = height,
                Cx = width
              }),
            new A.Graphic(
              new A.GraphicData(
                new OleObject(
                  new OleObjectEmbed(),
                  new Picture(
                    new NonVisualPictureProperties(
                      new NonVisualDrawingProperties { Id = drawingObjectId, Name = presentation.Name },
                      new NonVisualPictureDrawingProperties(new A.PictureLocks { NoChangeAspect = true }),
                      new ApplicationNonVisualDrawingProperties()),
                    new BlipFill(
                      new A.Blip
                      {
                        Embed = emfId
                      },
                      new A.Stretch(
                        new A.FillRectangle())),
                    new ShapeProperties(
                      new A.Transform2D(
                        new A.Offset { X = topLeftHmx, Y = topLeftHmy },
                        new A.Extents { Cy = height, Cx = width }),
                      new A.PresetGeometry(
                        new A.AdjustValueList())
                      {
                        Preset = A.ShapeTypeValues.Rectangle
                      })))
                {
                  Name = "QuanoVel document",
                  ProgId = "Garderen.garderen",
                  Id = oelId,
                  ImageHeight = oleHeight,
                  ImageWidth = oleWidth
                })
              { Uri = "http://schemas.openxmlformats.org/presentationml/2006/ole" })));
      }
    }

    /// <summary>
    /// When the blocks yield no paragraph, one empty paragraph is added, since a DrawingML text
    /// body needs at least one paragraph.
    /// </summary>
    private void AddParagraphs(TextBody textBody, IEnumerable<Block> blocks)
    {
      var addedOne = false;
      foreach (var paragraph in CreateText(blocks))
      {
        textBody.AppendChild(paragraph);
        addedOne = true;
      }

      if (!addedOne)
      {
        var paragraphProperties = new A.ParagraphProperties();
        var paragraph = new A.Paragraph(paragraphProperties);
        textBody.AppendChild(paragraph);
      }
    }

    /// <summary>
    /// Walks blocks depth-first. Paragraphs become DrawingML paragraphs; sections are flattened;
    /// lists push a formatting context and add indentation for their items. Block types not matched
    /// here produce no output. Because this is a lazy iterator, the shared margin sums and list
    /// stack change only while it is being enumerated.
    /// </summary>
    private IEnumerable<OpenXmlElement> CreateText(IEnumerable<Block> blocks)
    {
      foreach (var block in blocks)
      {
        switch (block)
        {
          case Paragraph paragraph:
            var paragraphProperties = new A.ParagraphProperties { Alignment = ToAlignment(paragraph.TextAlignment) };

            // This paragraph's own margins are added to the inherited sums, copied into its
            // properties, and then removed again before the yield, so sibling paragraphs do not
            // pick them up.
            m_marginLeftEmuSum += PixelToEmu(paragraph.Margin.Left);
            m_marginRightEmuSum += PixelToEmu(paragraph.Margin.Right);
            paragraphProperties.LeftMargin = m_marginLeftEmuSum;
            paragraphProperties.RightMargin = m_marginRightEmuSum;

            // Spacing after is given in hundredths of a point. For example, a 16-pixel bottom
            // margin becomes 1200, which is 12 points.
            const double MinimumBottomInPixel = 0;
            if (paragraph.Margin.Bottom > MinimumBottomInPixel)
            {
              paragraphProperties.AppendChild(
                new A.SpaceAfter(
                  new A.SpacingPoints {Val = PixelToPoint(paragraph.Margin.Bottom)}));
            }

            // Inside a list, the innermost context sets the bullet font, a numbering scheme or a
            // bullet character, and a negative indent that hangs the marker to the left of the
            // text.
            if (m_listStack.Count > 0)
            {
              var listContext = m_listStack.Peek();

              if (listContext.Typeface != null)
              {
                paragraphProperties.AppendChild(new A.BulletFont { Typeface = listContext.Typeface });
              }

              if (listContext.NumberType != null)
              {
                var bullet = new A.AutoNumberedBullet
                {
                  Type = listContext.NumberType.Value,
                  StartAt = listContext.StartAt
                };
                if (listContext.StartAt != 1)
                {
                  bullet.StartAt = listContext.StartAt;
                }

                paragraphProperties.AppendChild(bullet);
              }

              if (listContext.Character != null)
              {
                paragraphProperties.AppendChild(new A.CharacterBullet
                {
                  Char = listContext.Character
                });
              }

              // A top-level list stays at the default level; each deeper nesting raises the level
              // by one.
              if (m_listStack.Count > 1)
              {
                paragraphProperties.Level = m_listStack.Count - 1;
              }

              paragraphProperties.Indent = listContext.MarkerOffsetEmu;
            }

            var paragraph1 = new A.Paragraph(paragraphProperties);

            paragraph1.Append(CreateText(paragraph.Inlines));

            m_marginLeftEmuSum -= PixelToEmu(paragraph.Margin.Left);
            m_marginRightEmuSum -= PixelToEmu(paragraph.Margin.Right);

            yield return paragraph1;
            break;
          case Section section:
            foreach (var paragraph in CreateText(section.Blocks))
            {
              yield return paragraph;
            }

            break;
          // The list's margin and padding are added to the left margin for all of its items. A NaN
          // padding falls back to DefaultMarkerOffsetInEmu, and nested lists get an extra half of
          // that offset. The finally block removes exactly these amounts and pops the context,
          // even if enumeration stops early.
          case List list:
            m_listStack.Push(CreateListItemContext(list));

            var marginLeftEmu = double.IsNaN(list.Margin.Left) ? 0 : PixelToEmu(list.Margin.Left);

            var paddingLeftEmu = double.IsNaN(list.Padding.Left)
              ? DefaultMarkerOffsetInEmu
              : PixelToEmu(list.Padding.Left);

            if (m_listStack.Count > 1)
            {
              // Add extra margin to nested lists.
              m_marginLeftEmuSum += DefaultMarkerOffsetInEmu / 2;
            }

            m_marginLeftEmuSum += marginLeftEmu;
            m_marginLeftEmuSum += paddingLeftEmu;

            try
            {
              foreach (var listElement in CreateText(list.ListItems))
              {
                yield return listElement;
              }
            }
            finally
            {
              if (m_listStack.Count > 1)
              {
                m_marginLeftEmuSum -= DefaultMarkerOffsetInEmu / 2;
              }

              m_marginLeftEmuSum -= marginLeftEmu;
              m_marginLeftEmuSum -= paddingLeftEmu;
              m_listStack.Pop();
            }

            break;
        }
      }
    }

    /// <summary>
    /// Maps the WPF marker style to a bullet font plus either a character or an auto-number scheme.
    /// "+mj-lt" refers to the theme's major Latin font. Any style not listed falls back to an Arial
    /// bullet.
    /// </summary>
    private static ListItemContext CreateListItemContext(List documentList)
    {
      string typeface;
      A.TextAutoNumberSchemeValues? numberType = null;
      string character = null;

      switch (documentList.MarkerStyle)
      {
        case TextMarkerStyle.Square:
          typeface = "Wingdings";
          character = "q";
          break;
        case TextMarkerStyle.Box:
          typeface = "Wingdings";
          character = "§";
          break;
        case TextMarkerStyle.LowerRoman:
          typeface = "+mj-lt";
          numberType = A.TextAutoNumberSchemeValues.RomanLowerCharacterPeriod;
          break;
        case TextMarkerStyle.UpperRoman:
          typeface = "+mj-lt";
          numberType = A.TextAutoNumberSchemeValues.RomanUpperCharacterPeriod;
          break;
        case TextMarkerStyle.LowerLatin:
          typeface = "+mj-lt";
          numberType = A.TextAutoNumberSchemeValues.AlphaLowerCharacterPeriod;
          break;
        case TextMarkerStyle.UpperLatin:
          typeface = "+mj-lt";
          numberType = A.TextAutoNumberSchemeValues.AlphaUpperCharacterPeriod;
          break;
        case TextMarkerStyle.Decimal:
          typeface = "+mj-lt";
          numberType = A.TextAutoNumberSchemeValues.ArabicPeriod;
          break;
        case TextMarkerStyle.Circle:
          typeface = "Courier New";
          character = "o";
          break;
        default:
          typeface = "Arial";
          character = "•";
          break;
      }

      // The hanging indent is the marker offset plus 10 pixels, negated. For example, an offset of
      // 20 gives −30 pixels, which is −285750 EMU; a NaN offset uses the default of −285750.
      return new ListItemContext(
        typeface,
        numberType,
        character,
        documentList.StartIndex,
        double.IsNaN(documentList.MarkerOffset) == false
          ? -PixelToEmu(documentList.MarkerOffset + 10)
          : -DefaultMarkerOffsetInEmu);
    }

    /// <summary>
    /// Each list item's left margin is added around the conversion of its blocks and removed
    /// afterwards. A NaN margin counts as zero.
    /// </summary>
    private IEnumerable<OpenXmlElement> CreateText(IEnumerable<ListItem> listItems)
    {
      foreach (var listItem in listItems)
      {
        var marginLeft = double.IsNaN(listItem.Margin.Left) ? 0 : PixelToEmu(listItem.Margin.Left);
        m_marginLeftEmuSum += marginLeft;

        foreach (var paragraph in CreateText(listItem.Blocks))
        {
          yield return paragraph;
        }

        m_marginLeftEmuSum -= marginLeft;
      }
    }

    /// <summary>
    /// Any alignment not listed falls back to Left.
    /// </summary>
    private static A.TextAlignmentTypeValues ToAlignment(TextAlignment textAlignment)
    {
      return textAlignment switch
      {
        TextAlignment.Left => A.TextAlignmentTypeValues.Left,
        TextAlignment.Center => A.TextAlignmentTypeValues.Center,
        TextAlignment.Justify => A.TextAlignmentTypeValues.Justified,
        TextAlignment.Right => A.TextAlignmentTypeValues.Right,
        _ => A.TextAlignmentTypeValues.Left
      };
    }

    /// <summary>
    /// Runs become DrawingML runs with colour, highlight, font, size and style. Spans are
    /// flattened, and line breaks become break elements. Other inline types produce nothing.
    /// </summary>
    private static IEnumerable<OpenXmlElement> CreateText(IEnumerable<Inline> inlines)
    {
      foreach (var inline in inlines)
      {
        switch (inline)
        {
          case Run run:
            var runProperties = new A.RunProperties
            {
              Dirty = false,
            };
            runProperties.AppendChild(CreateFillElement(run.Foreground));
            runProperties.AppendChild(CreateHighlightElement(run.Background));
            runProperties.AppendChild(new A.LatinFont
            {
              Typeface = run.FontFamily.Source
            });
            // Size is in hundredths of a point and is clamped to the range PowerPoint accepts, 100
            // to 400000. For example, a 16-pixel font gives 1200.
            var fontSize = PixelToPoint(run.FontSize);
            if (fontSize < 100)
            {
              fontSize = 100; // Minimum Powerpoint size.
            }

            if (fontSize > 400000)
            {
              fontSize = 400000; // Maximum Powerpoint size.
            }

            runProperties.FontSize = fontSize;
            // Any weight at or above Bold counts as bold. Underline and strikethrough are checked
            // separately, each against its own decoration set.
            runProperties.Bold = run.FontWeight >= FontWeights.Bold;
            runProperties.Italic = run.FontStyle == FontStyles.Italic;
            if (run.TextDecorations == TextDecorations.Underline)
            {
              runProperties.Underline = A.TextUnderlineValues.Single;
            }

            if (run.TextDecorations == TextDecorations.Strikethrough)
            {
              runProperties.Strike = A.TextStrikeValues.SingleStrike;
            }

            var runItem = new A.Run(
              runProperties,
              new A.Text
              {
                Text = run.Text
              }
            );
            yield return runItem;

            break;
          case Span span:
            foreach (var span2 in CreateText(span.Inlines))
            {
              yield return span2;
            }

            break;
          case LineBreak _:
            yield return new A.Break();

            break;
        }
      }
    }

    /// <summary>
    /// Only solid brushes map to a fill; every other brush yields null.
    /// </summary>
    private static OpenXmlCompositeElement CreateFillElement(Brush brush)
    {
      if (brush is SolidColorBrush solidColorBrush)
      {
        return CreateSolidFillElement(solidColorBrush.Color);
      }

      return null;
    }

    /// <summary>
    /// The RGB part comes from AsRgbString, and transparency is added as an Alpha child only when
    /// the colour is not fully opaque. For example, an alpha of 128 becomes 50196.
    /// </summary>
    private static A.SolidFill CreateSolidFillElement(System.Windows.Media.Color color)
    {
      var rgbColorModelHex = new A.RgbColorModelHex { Val = AsRgbString(color) };

      if (color.A < 255)
      {
        var alpha = (int)(color.A * 100000 / 255.0); // Alpha is in percentage f 100000.
        rgbColorModelHex.AppendChild(
          new A.Alpha
          {
            Val = alpha
          });
      }

      return new A.SolidFill(
        rgbColorModelHex
      );
    }

    /// <summary>
    /// Same mapping as CreateFillElement, but it produces a text highlight instead of a fill.
    /// </summary>
    private static OpenXmlCompositeElement CreateHighlightElement(Brush brush)
    {
      if (brush is SolidColorBrush solidColorBrush)
      {
        return CreateSolidHighlightElement(solidColorBrush.Color);
      }

      return null;
    }

    private static A.Highlight CreateSolidHighlightElement(System.Windows.Media.Color color)
    {
      var rgbColorModelHex = new A.RgbColorModelHex { Val = AsRgbString(color) };

      if (color.A < 255)
      {
        var alpha = (int)(color.A * 100000 / 255.0); // Alpha is in percentage f 100000.
        rgbColorModelHex.AppendChild(
          new A.Alpha
          {
            Val = alpha
          });
      }

      return new A.Highlight(
        rgbColorModelHex
      );
    }

    /// <summary>
    /// Formats the colour as six hex digits in RRGGBB order and drops the alpha. For example,
    /// R=255, G=128, B=0 gives "FF8000".
    /// </summary>
    private static string AsRgbString(System.Windows.Media.Color color)
    {
      return string.Format(
        CultureInfo.InvariantCulture,
        "{0:X2}{1:X2}{2:X2}",
        color.R,
        color.G,
        color.B
      );
    }

    /// <summary>
    /// 914400 EMU per inch divided by 96 pixels per inch gives 9525 EMU per pixel, truncated toward
    /// zero. For example, 100 pixels become 952500.
    /// </summary>
    private static int PixelToEmu(double value)
    {
      return (int)(value * EmusPerInch / m_96Th);
    }

    /// <summary>
    /// Converts pixels to hundredths of a point: pixels × 72 / 96 × 100.
    /// </summary>
    private static int PixelToPoint(double value)
    {
      return (int)(value * 72 / m_96Th * 100);
    }

    /// <summary>
    /// Equal to 30 pixels at 9525 EMU per pixel.
    /// </summary>
    private const int DefaultMarkerOffsetInEmu = 285750;

    /// <summary>
    /// Builds a DrawingML path point; A.Point takes its coordinates as strings.
    /// </summary>
    internal static A.Point cpc(int x, int y)
    {
      return new A.Point { X = x.ToString(), Y = y.ToString() };
    }
  }
}
