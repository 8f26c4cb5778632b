// Stand-in for ICSharpCode.AvalonEdit (ICSharpCode.AvalonEdit.Document): the text document and its lines.
using System.Windows;

namespace ICSharpCode.AvalonEdit.Document
{
    /// <summary>A line of a document: its 1-based number, start offset and length without the line break.</summary>
    public sealed class DocumentLine
    {
        internal DocumentLine(int lineNumber, int offset, int length)
        {
            LineNumber = lineNumber;
            Offset = offset;
            Length = length;
        }

        public int LineNumber { get; }

        public int Offset { get; }

        public int Length { get; }

        public int EndOffset => Offset + Length;
    }

    /// <summary>The text being edited, which reports each change.</summary>
    public sealed class TextDocument
    {
        private string m_text;
        private List<DocumentLine>? m_lines;

        public TextDocument()
            : this(string.Empty)
        {
        }

        public TextDocument(string text)
        {
            m_text = text ?? throw new ArgumentNullException(nameof(text));
        }

        public event EventHandler? TextChanged;

        public string Text
        {
            get => m_text;
            set
            {
                value ??= string.Empty;
                if (value == m_text)
                    return;
                m_text = value;
                m_lines = null;
                TextChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public int TextLength => m_text.Length;

        public IReadOnlyList<DocumentLine> Lines => m_lines ??= SplitLines(m_text);

        public int LineCount => Lines.Count;

        public char GetCharAt(int offset) => m_text[offset];

        public DocumentLine GetLineByNumber(int number) => Lines[number - 1];

        /// <summary>The offset of a 1-based line and column.</summary>
        public int GetOffset(int line, int column)
        {
            // A line number out of range is clamped to the first or last line in this stub,
            // whereas AvalonEdit throws ArgumentOutOfRangeException; the column is clamped in
            // both.
            var documentLine = GetLineByNumber(Math.Clamp(line, 1, LineCount));
            return documentLine.Offset + Math.Clamp(column - 1, 0, documentLine.Length);
        }

        private static List<DocumentLine> SplitLines(string text)
        {
            var lines = new List<DocumentLine>();
            int start = 0;
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] != '\r' && text[i] != '\n')
                    continue;
                lines.Add(new DocumentLine(lines.Count + 1, start, i - start));
                if (text[i] == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                    i++;
                start = i + 1;
            }

            lines.Add(new DocumentLine(lines.Count + 1, start, text.Length - start));
            return lines;
        }
    }

    public static class TextDocumentWeakEventManager
    {
        /// <summary>Weakly listens to <see cref="TextDocument.TextChanged"/>.</summary>
        public sealed class TextChanged : WeakEventManager
        {
            public static void AddListener(TextDocument source, IWeakEventListener listener) => Current.ProtectedAddListener(source, listener);

            public static void RemoveListener(TextDocument source, IWeakEventListener listener) => Current.ProtectedRemoveListener(source, listener);

            private static TextChanged Current
            {
                get
                {
                    var manager = (TextChanged?)GetCurrentManager(typeof(TextChanged));
                    if (manager == null)
                    {
                        manager = new TextChanged();
                        SetCurrentManager(typeof(TextChanged), manager);
                    }

                    return manager;
                }
            }

            protected override void StartListening(object source) => ((TextDocument)source).TextChanged += DeliverEvent;

            protected override void StopListening(object source) => ((TextDocument)source).TextChanged -= DeliverEvent;
        }
    }
}
