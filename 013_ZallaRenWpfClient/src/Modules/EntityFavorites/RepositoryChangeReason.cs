/*
 * Why a repository changed: it was reset or it was saved.
 */
namespace ZallaRen.WpfClient.Modules.EntityFavorites {
	public enum RepositoryChangeReason {
		Reset,
		Saved,
	}
}
