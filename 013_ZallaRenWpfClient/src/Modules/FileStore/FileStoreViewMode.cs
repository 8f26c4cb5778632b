/*
 * Ways the file store lists its items: basic list, thumbnails or details.
 */
namespace ZallaRen.WpfClient.Modules.FileStore {
	public enum FileStoreViewMode {
		BasicList,
		Thumbnails,
		Details
	}
}
