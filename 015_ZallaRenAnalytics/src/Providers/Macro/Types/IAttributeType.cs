/*
 * Exposes one read-only attribute name.
 */
namespace ZallaRen.Analytics.Providers.Macro.Types {
    public interface IAttributeType {
        string AttributeName { get; }
    }
}
