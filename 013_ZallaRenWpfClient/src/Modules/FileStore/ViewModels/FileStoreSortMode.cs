/*
 * Sort orders by title, last modification or modifier, each ascending or descending; Title is the
 * zero default.
 */
namespace ZallaRen.WpfClient.Modules.FileStore.ViewModels {
	public enum FileStoreSortMode {

		Title,
		LastModified,
		Modifier,
		TitleDescending,
		LastModifiedDescending,
		ModifierDescending
	}
}
