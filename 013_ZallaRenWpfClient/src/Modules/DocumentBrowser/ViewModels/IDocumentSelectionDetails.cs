/*
 * Answers whether a given item, of any type, is currently selected.
 */
namespace ZallaRen.WpfClient.Modules.DocumentBrowser.ViewModels {
	public interface IDocumentSelectionDetails {
		bool IsSelected(object item);
	}
}
