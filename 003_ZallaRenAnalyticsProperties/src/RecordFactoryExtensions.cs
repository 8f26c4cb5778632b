using System.Diagnostics.CodeAnalysis;

namespace ZallaRen.AnalyticsProperties;

/// <summary>
/// Defines extension methods that simplify working with <see cref="IRecordFactory"/>.
/// </summary>
[SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:File may only contain a single class",
    Justification = "Base class and helper in file")]
public static class RecordFactoryExtensions
{
    /// <summary>
    /// Creates an instance of the specified record type.
    /// </summary>
    /// <param name="factory">The factory</param>
    /// <typeparam name="TTarget">The record type</typeparam>
    /// <returns>The record instance</returns>
    public static TTarget? Create<TTarget>(this IRecordFactory factory)
    {
        // A null result, or an object of another type, is not checked here: null passes through
        // and a wrong type throws InvalidCastException.
        return (TTarget?)factory.Create(typeof(TTarget));
    }

    /// <summary>
    /// Creates an instance of the specified record type.
    /// </summary>
    /// <param name="factory">The factory</param>
    /// <typeparam name="TTarget">The record type</typeparam>
    /// <typeparam name="TResult">The target record type from the factory</typeparam>
    /// <returns>The record instance</returns>
    public static TResult? Create<TTarget, TResult>(this IRecordFactory factory)
        where TResult : TTarget
    {
        // The factory is asked for TTarget and its result is cast to the more specific TResult; an
        // instance that is only a TTarget throws InvalidCastException.
        return (TResult?)factory.Create(typeof(TTarget));
    }

    /// <summary>
    /// Creates an instance of the specified type or throws an exception if the type could not be created.
    /// </summary>
    public static TTarget CreateOrThrow<TTarget>(this IRecordFactory factory)
    {
        // Unlike Create, a null result becomes an InvalidOperationException, so callers may rely
        // on a non-null return.
        var result = (TTarget?)factory.Create(typeof(TTarget));

        if (result is null)
        {
            throw new InvalidOperationException($"Could not create {typeof(TTarget)}");
        }

        return result;
    }
}
