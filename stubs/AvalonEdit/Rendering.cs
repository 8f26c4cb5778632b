// Stand-in for ICSharpCode.AvalonEdit (ICSharpCode.AvalonEdit.Rendering): the text view, which
// draws the document with the colours that its line transformers give.
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Document;

namespace ICSharpCode.AvalonEdit.Rendering
{
    public interface IVisualLineTransformer
    {
        /// <summary>Colours the parts of one line of the formatted document text.</summary>
        void Transform(TextDocument document, DocumentLine line, FormattedText text);
    }

    /// <summary>How a part of a line is drawn.</summary>
    public sealed class VisualLineElementTextRunProperties
    {
        internal Brush? ForegroundBrush { get; private set; }

        internal Typeface? Typeface { get; private set; }

        internal TextDecorationCollection? TextDecorations { get; private set; }

        public void SetForegroundBrush(Brush brush) => ForegroundBrush = brush;

        public void SetTypeface(Typeface typeface) => Typeface = typeface;

        public void SetTextDecorations(TextDecorationCollection textDecorations) => TextDecorations = textDecorations;
    }

    public sealed class VisualLineElement
    {
        public VisualLineElementTextRunProperties TextRunProperties { get; } = new();
    }

    public abstract class ColorizingTransformer : IVisualLineTransformer
    {
        public abstract void Transform(TextDocument document, DocumentLine line, FormattedText text);
    }

    /// <summary>Colours a document line by line: ColorizeLine calls ChangeLinePart for the parts it colours.</summary>
    public abstract class DocumentColorizingTransformer : ColorizingTransformer
    {
        private FormattedText? m_text;

        public override void Transform(TextDocument document, DocumentLine line, FormattedText text)
        {
            m_text = text;
            try
            {
                ColorizeLine(line);
            }
            finally
            {
                m_text = null;
            }
        }

        protected abstract void ColorizeLine(DocumentLine line);

        /// <summary>Changes how the document text from startOffset up to endOffset is drawn.</summary>
        protected void ChangeLinePart(int startOffset, int endOffset, Action<VisualLineElement> action)
        {
            // An empty or reversed range is skipped here without error, and offsets outside the
            // current line go unchecked, whereas AvalonEdit throws ArgumentOutOfRangeException for
            // a reversed range or one outside the line.
            if (m_text == null || endOffset <= startOffset)
                return;
            var element = new VisualLineElement();
            action(element);
            var properties = element.TextRunProperties;
            if (properties.ForegroundBrush != null)
                m_text.SetForegroundBrush(properties.ForegroundBrush, startOffset, endOffset - startOffset);
            if (properties.Typeface != null)
            {
                // Only the typeface's weight and style are applied in this stub; its family and
                // stretch are ignored, unlike AvalonEdit, which draws the part in the whole
                // typeface.
                m_text.SetFontWeight(properties.Typeface.Weight, startOffset, endOffset - startOffset);
                m_text.SetFontStyle(properties.Typeface.Style, startOffset, endOffset - startOffset);
            }
            if (properties.TextDecorations != null)
                m_text.SetTextDecorations(properties.TextDecorations, startOffset, endOffset - startOffset);
        }
    }

    /// <summary>Draws the document over the editing box, which shows only the caret and selection.</summary>
    public sealed class TextView : FrameworkElement
    {
        private readonly TextBox m_textBox;

        internal TextView(TextBox textBox)
        {
            m_textBox = textBox;
            IsHitTestVisible = false;
            m_textBox.TextChanged += (_, _) => InvalidateVisual();
            m_textBox.AddHandler(ScrollViewer.ScrollChangedEvent, new ScrollChangedEventHandler((_, _) => InvalidateVisual()));
        }

        public TextDocument? Document { get; internal set; }

        public ObservableCollection<IVisualLineTransformer> LineTransformers { get; } = new();

        public void Redraw() => InvalidateVisual();

        protected override void OnRender(DrawingContext drawingContext)
        {
            if (Document == null || m_textBox.Text.Length == 0)
                return;
            var origin = m_textBox.GetRectFromCharacterIndex(0);
            if (origin.IsEmpty)
                return;

            var text = new FormattedText(Document.Text, CultureInfo.CurrentUICulture, FlowDirection.LeftToRight,
                new Typeface(m_textBox.FontFamily, m_textBox.FontStyle, m_textBox.FontWeight, m_textBox.FontStretch),
                m_textBox.FontSize, m_textBox.Foreground, VisualTreeHelper.GetDpi(this).PixelsPerDip);
            foreach (var line in Document.Lines)
            {
                foreach (var transformer in LineTransformers)
                    transformer.Transform(Document, line, text);
            }

            drawingContext.PushClip(new RectangleGeometry(new Rect(RenderSize)));
            drawingContext.DrawText(text, origin.TopLeft);
            drawingContext.Pop();
        }
    }
}
