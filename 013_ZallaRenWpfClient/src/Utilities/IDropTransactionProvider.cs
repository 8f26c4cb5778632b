/*
 * Groups drop changes into a transaction through begin, abort and commit calls.
 */
namespace ZallaRen.WpfClient.Utilities
{
    public interface IDropTransactionProvider
    {
        void BeginTransaction();
        void AbortTransaction();
        void CommitTransaction();
    }
}
