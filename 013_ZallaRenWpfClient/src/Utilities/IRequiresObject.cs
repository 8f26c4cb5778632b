/*
 * Generic holder of a settable required object of type T.
 */
namespace ZallaRen.WpfClient.Utilities
{
    public interface IRequiresObject<T>
    {
        T Requirement { get; set; }
    }
}
