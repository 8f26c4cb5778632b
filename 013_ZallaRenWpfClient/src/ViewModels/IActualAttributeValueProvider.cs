/*
 * Indexer that returns an attribute's value as an object, looked up by attribute name.
 */
namespace ZallaRen.WpfClient.ViewModels
{
    public interface IActualAttributeValueProvider
    {
        object this[string attributeName] { get; }
    }
}
