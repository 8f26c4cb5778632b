/*
 * A covariant, read-only holder of a value that reports whether a value is present.
 */
namespace ZallaRen.Analytics.Providers.Macro.Instances {
    public interface IInstance<out T> {
        T Value { get; }
        bool HasValue { get; }
    }
}
