/*
 * Which operation a confirmation dialog guards: delete, rename or cut.
 */
namespace ZallaRen.WpfClient.Modules.FileStore {
	public enum ConfirmDeleteDialogType {
		Delete,
		Rename,
		Cut,
	}
}
