using System.Diagnostics.CodeAnalysis;
using Unity.Resolution;

namespace ZallaRen;

/// <summary>
///     Resolve instances based on types.
///     It is safe to hold references to this instance for the app lifecycle because this resolves dynamically.
/// </summary>
public interface IResolver : System.IServiceProvider
{
    /// <summary>
    ///     Resolve type to instance.
    /// </summary>
    /// <param name="type">Type to resolve.</param>
    /// <returns>Instance.</returns>
    object Resolve(System.Type type);

    /// <summary>
    ///     Resolve type to instance.
    /// </summary>
    /// <param name="type">Type to resolve.</param>
    /// <param name="name">Name of type.</param>
    /// <returns>Instance.</returns>
    object Resolve(System.Type type, string name);

    /// <summary>
    ///     Resolve type to instance.
    /// </summary>
    /// <typeparam name="T">Type to resolve.</typeparam>
    /// <returns>Instance.</returns>
    T Resolve<T>();

    /// <summary>
    ///     Resolve type to instance.
    /// </summary>
    /// <typeparam name="T">Type to resolve.</typeparam>
    /// <param name="name">Name of type.</param>
    /// <returns>Instance.</returns>
    T Resolve<T>(string name);

    /// <summary>
    ///     Resolve type to instance.
    /// </summary>
    /// <typeparam name="T">Type to resolve.</typeparam>
    /// <param name="resolverOverrides">Overrides.</param>
    /// <returns>Instance.</returns>
    T Resolve<T>(params ResolverOverride[] resolverOverrides);

    /// <summary>
    ///     Resolve type to instance.
    /// </summary>
    /// <typeparam name="T">Type to resolve.</typeparam>
    /// <param name="resolverOverrides">Overrides.</param>
    /// <returns>Instance.</returns>
    T Resolve<T>(params object[] resolverOverrides);

    /// <summary>
    ///     Resolve all named types to instances.
    /// </summary>
    /// <typeparam name="T">Type to resolve.</typeparam>
    /// <returns>Instances.</returns>
    System.Collections.Generic.IEnumerable<T> ResolveAll<T>();

    /// <summary>
    ///     Try to resolve type to instance.
    /// </summary>
    /// <param name="type">Type to resolve.</param>
    /// <param name="instance">Return value.</param>
    /// <returns>True if type could be resolved.</returns>
    bool TryResolve(System.Type type, [NotNullWhen(true)] out object? instance);

    /// <summary>
    ///     Try to resolve type to instance.
    /// </summary>
    /// <typeparam name="T">Type to resolve.</typeparam>
    /// <param name="instance">Return value.</param>
    /// <returns>True if type could be resolved.</returns>
    bool TryResolve<T>([NotNullWhen(true)] out T? instance);

    /// <summary>
    ///     Try to resolve type to instance.
    /// </summary>
    /// <typeparam name="T">Type to resolve.</typeparam>
    /// <param name="name">Name of type.</param>
    /// <param name="instance">Return value.</param>
    /// <returns>True if type could be resolved.</returns>
    bool TryResolve<T>(string name, [NotNullWhen(true)] out T? instance);

    /// <summary>
    ///     Check if a type is supported for injection.
    /// </summary>
    /// <typeparam name="T">Type.</typeparam>
    /// <returns>True or false.</returns>
    bool IsRegistered<T>();

    /// <summary>
    ///     Check if a type is supported for injection.
    /// </summary>
    /// <typeparam name="T">Type.</typeparam>
    /// <param name="name">Name of type.</param>
    /// <returns>True or false.</returns>
    bool IsRegistered<T>(string name);

    /// <summary>
    ///     Build up an instance.
    /// </summary>
    /// <typeparam name="T">Type.</typeparam>
    /// <param name="instance">Instance to build up.</param>
    /// <returns>The build up instance.</returns>
    T Buildup<T>(T instance);

    /// <summary>
    ///     Build up an instance.
    /// </summary>
    /// <typeparam name="T">Type.</typeparam>
    /// <param name="instance">Instance to build up.</param>
    /// <param name="name">Name of type.</param>
    /// <returns>The build up instance.</returns>
    T Buildup<T>(T instance, string name);
}
