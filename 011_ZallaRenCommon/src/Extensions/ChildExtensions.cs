using ZallaRen.Common.Collections;

namespace ZallaRen.Common.Extensions;

/// <summary>
/// Contains extension methods for <see cref="IChild{TParent}"/> and <see cref="IReadOnlyChild{TParent}"/>.
/// </summary>
public static class ChildExtensions
{
    /// <summary>
    /// Retrieves all ancestors of <paramref name="target"/> including <paramref name="target"/> itself.
    /// </summary>
    /// <typeparam name="TParent">Type of the <see cref="IChild{TParent}.Parent"/> property.</typeparam>
    /// <param name="target">Child whose ancestors will be retrieved.</param>
    public static IEnumerable<IChild<TParent>> AncestorsAndSelf<TParent>(this IChild<TParent> target)
        where TParent : class, IChild<TParent>
    {
        // Nothing is read until the sequence is enumerated. The target comes first, then each
        // Parent up to the first null. A null target gives an empty sequence, and a cycle in the
        // Parent links never ends.
        IChild<TParent> parent = target;
        while (parent != null)
        {
            yield return parent;
            parent = parent.Parent;
        }
    }

    /// <summary>
    /// Retrieves all ancestors of <paramref name="target"/> including <paramref name="target"/> itself.
    /// </summary>
    /// <typeparam name="TParent">Type of the <see cref="IChild{TParent}.Parent"/> property.</typeparam>
    /// <param name="target">Child whose ancestors will be retrieved.</param>
    public static IEnumerable<IReadOnlyChild<TParent>> AncestorsAndSelf<TParent>(this IReadOnlyChild<TParent> target)
        where TParent : class, IReadOnlyChild<TParent>
    {
        // Same walk as the IChild overload, over read-only children.
        IReadOnlyChild<TParent> parent = target;
        while (parent != null)
        {
            yield return parent;
            parent = parent.Parent;
        }
    }
}
