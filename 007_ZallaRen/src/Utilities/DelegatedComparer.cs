using System;
using System.Collections.Generic;

namespace ZallaRen.Utilities
{
  /// <summary>
  /// Provides a delegate-based implementation of the <see cref="Comparer{T}"/> class.
  /// </summary>
  /// <typeparam name="T">The type of objects to compare.</typeparam>
  public sealed class DelegatedComparer<T> : Comparer<T>
  {
    /// <summary>
    /// The comparison delegate.
    /// </summary>
    private readonly Comparison<T> m_comparison;

    /// <summary>
    /// Initializes a new instance of the <see cref="DelegatedComparer{T}"/> class.
    /// </summary>
    /// <param name="comparison">The comparison delegate.</param>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="comparison"/> is <see langword="null"/>.
    /// </exception>
    public DelegatedComparer(Comparison<T> comparison)
    {
      // Comparer<T> gives null inputs no special handling here. The delegate receives nulls as
      // they are.
      m_comparison = comparison ?? throw new ArgumentNullException(nameof(comparison));
    }

    /// <inheritdoc/>
    public override int Compare(T x, T y)
    {
      // The delegate must define a consistent total order, or sorting can fail or give an unstable
      // result.
      return m_comparison(x, y);
    }
  }
}
