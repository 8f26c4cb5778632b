/*
 * Read-only text settings: output text, alignment, font view and root view.
 */
using System.Windows;

namespace ZallaRen.WpfClient.CommonViewProperties;

public interface ITextViewProperties
{
	string TextOutput { get; }

	TextAlignment ActualTextAlignment { get; }

	FontViewProperties FontView { get; }

	IRootViewProperties RootView { get; }
}
