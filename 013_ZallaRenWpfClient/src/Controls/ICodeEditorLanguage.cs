/*
 * Language plug-in for an AvalonEdit-based code editor. It attaches to and detaches from a
 * CodeEditor, supplies a colourizer, and answers offset-based queries for brackets, references and
 * tool tips. It also keeps an error list and raises ErrorsChanged when that list changes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using System.Diagnostics.CodeAnalysis;
using ZallaRen.Common;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Highlighting;
using ICSharpCode.AvalonEdit.Rendering;

namespace ZallaRen.WpfClient.Controls;

[CLSCompliant(false)]
public interface ICodeEditorLanguage
{
	void Detach();

	void Attach([NotNull] CodeEditor editor);

	ColorizingTransformer CreateColorizer();

	BracketSearchResult FindBrackets(int offset);

	IList<CodeReference> FindReferences(int offset);

	object GetToolTipFromOffset(int offset);

	IList<CodeError> Errors { get; }
	event EventHandler<EventArgs> ErrorsChanged;

	/// <summary>
	/// The selection start and length count from the beginning of newContent, not of the document.
	/// </summary>
	void ReplaceSelection(string newContent, int selectionInNewContentStart, int selectionInNewContentLength);

	/// <summary>
	/// Focusses the last relevant visual component for this editor
	/// </summary>
	void FocusEditor();
}
