using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Rendering;

namespace ZallaRen.WpfClient.Controls
{
	/// <summary>
	/// The editor of code (macros, formulas): the text is <see cref="Code"/>; the language in
	/// <see cref="CodeEditorLanguage"/> colours it, marks its errors, the brackets and references at
	/// the caret, and gives the tooltip of the text under the mouse.
	/// </summary>
	[CLSCompliant(false)]
	public class CodeEditor : TextEditor
	{
		public static readonly DependencyProperty CodeEditorLanguageProperty = DependencyProperty.Register(
			nameof(CodeEditorLanguage), typeof(ICodeEditorLanguage), typeof(CodeEditor),
			new PropertyMetadata(null, (d, e) => ((CodeEditor)d).OnLanguageChanged((ICodeEditorLanguage?)e.OldValue, (ICodeEditorLanguage?)e.NewValue)));

		public static readonly DependencyProperty CodeProperty = DependencyProperty.Register(
			nameof(Code), typeof(string), typeof(CodeEditor),
			new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((CodeEditor)d).OnCodeChanged((string?)e.NewValue)));

		private static readonly TextDecorationCollection ErrorDecorations = new()
		{
			new TextDecoration(TextDecorationLocation.Underline, new Pen(Brushes.Red, 1), 0, TextDecorationUnit.FontRecommended, TextDecorationUnit.FontRecommended)
		};

		private readonly MarkerTransformer m_markers;
		private ColorizingTransformer? m_colorizer;
		private bool m_updatingCode;

		public CodeEditor()
		{
			m_markers = new MarkerTransformer(this);
			TextArea.TextView.LineTransformers.Add(m_markers);
			TextArea.Caret.PositionChanged += (_, _) => UpdateMarkers();
			TextChanged += (_, _) => SetCode(Text);
			MouseMove += OnMouseMove;
		}

		public ICodeEditorLanguage? CodeEditorLanguage
		{
			get => (ICodeEditorLanguage?)GetValue(CodeEditorLanguageProperty);
			set => SetValue(CodeEditorLanguageProperty, value);
		}

		public string Code
		{
			get => (string)GetValue(CodeProperty);
			set => SetValue(CodeProperty, value);
		}

		/// <summary>
		/// Puts newContent in place of the selection and selects the given part of it.
		/// </summary>
		public void ReplaceSelection(string newContent, int selectionInNewContentStart, int selectionInNewContentLength)
		{
			int start = SelectionStart;
			Document.Text = Text.Remove(start, SelectionLength).Insert(start, newContent);
			Select(start + selectionInNewContentStart, selectionInNewContentLength);
		}

		private void OnLanguageChanged(ICodeEditorLanguage? oldLanguage, ICodeEditorLanguage? newLanguage)
		{
			if (oldLanguage != null)
			{
				oldLanguage.ErrorsChanged -= OnErrorsChanged;
				oldLanguage.Detach();
				if (m_colorizer != null)
					TextArea.TextView.LineTransformers.Remove(m_colorizer);
				m_colorizer = null;
			}

			if (newLanguage != null)
			{
				newLanguage.Attach(this);
				m_colorizer = newLanguage.CreateColorizer();
				if (m_colorizer != null)
					TextArea.TextView.LineTransformers.Insert(0, m_colorizer);
				newLanguage.ErrorsChanged += OnErrorsChanged;
			}

			UpdateMarkers();
		}

		private void OnCodeChanged(string? code)
		{
			if (!m_updatingCode && Text != (code ?? string.Empty))
				Text = code ?? string.Empty;
		}

		private void SetCode(string text)
		{
			m_updatingCode = true;
			try
			{
				Code = text;
			}
			finally
			{
				m_updatingCode = false;
			}
		}

		private void OnErrorsChanged(object? sender, EventArgs e) => TextArea.TextView.Redraw();

		private void UpdateMarkers()
		{
			var language = CodeEditorLanguage;
			m_markers.Brackets = language?.FindBrackets(CaretOffset);
			m_markers.References = language?.FindReferences(CaretOffset);
			TextArea.TextView.Redraw();
		}

		private void OnMouseMove(object sender, MouseEventArgs e)
		{
			var position = GetPositionFromPoint(e.GetPosition(this));
			ToolTip = position is { } p ? CodeEditorLanguage?.GetToolTipFromOffset(Document.GetOffset(p.Line, p.Column)) : null;
		}

		/// <summary>
		/// Underlines the errors and shows the brackets and references at the caret in bold.
		/// </summary>
		private sealed class MarkerTransformer : DocumentColorizingTransformer
		{
			private static readonly Typeface Bold = new(new FontFamily("Consolas"), FontStyles.Normal, FontWeights.Bold, FontStretches.Normal);

			private readonly CodeEditor m_editor;

			public MarkerTransformer(CodeEditor editor)
			{
				m_editor = editor;
			}

			public BracketSearchResult? Brackets { get; set; }

			public IList<CodeReference>? References { get; set; }

			protected override void ColorizeLine(DocumentLine line)
			{
				foreach (var error in m_editor.CodeEditorLanguage?.Errors ?? Array.Empty<CodeError>())
					Mark(line, error.Offset, error.Length, e => e.TextRunProperties.SetTextDecorations(ErrorDecorations));

				if (Brackets != null)
				{
					Mark(line, Brackets.OpeningBracketOffset, 1, e => e.TextRunProperties.SetTypeface(Bold));
					Mark(line, Brackets.ClosingBracketOffset, 1, e => e.TextRunProperties.SetTypeface(Bold));
				}

				foreach (var reference in References ?? Array.Empty<CodeReference>())
					Mark(line, reference.Offset, reference.Length, e => e.TextRunProperties.SetTypeface(Bold));
			}

			private void Mark(DocumentLine line, int offset, int length, Action<VisualLineElement> action)
			{
				int start = Math.Max(offset, line.Offset);
				int end = Math.Min(offset + length, line.EndOffset);
				if (start < end)
					ChangeLinePart(start, end, action);
			}
		}
	}
}
