/*
 * Lets an item report whether it can be deleted and delete itself.
 */
namespace ZallaRen.WpfClient {

	public interface IDeletable {

		bool CanDelete { get; }

		void Delete();

	}
}
