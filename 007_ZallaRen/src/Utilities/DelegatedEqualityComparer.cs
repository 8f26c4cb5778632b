using System;
using System.Collections.Generic;

namespace ZallaRen.Utilities
{
  /// <summary>
  /// Provides a delegate-based implementation of the <see cref="EqualityComparer{T}"/> class.
  /// </summary>
  /// <typeparam name="T">The type of objects to compare.</typeparam>
  public class DelegatedEqualityComparer<T> : EqualityComparer<T>
  {
    /// <summary>
    /// The comparison delegate.
    /// </summary>
    private readonly Func<T, T, bool> m_equality;

    /// <summary>
    /// The hash code delegate.
    /// </summary>
    private readonly Func<T, int> m_hashCode;

    /// <summary>
    /// Initializes a new instance of the <see cref="DelegatedEqualityComparer{T}"/> class.
    /// </summary>
    /// <param name="equality">The equality delegate.</param>
    /// <param name="hashCode">The hash code delegate.</param>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="equality"/> or <paramref name="hashCode"/> is <see langword="null"/>.
    /// </exception>
    public DelegatedEqualityComparer(
      Func<T, T, bool> equality,
      Func<T, int> hashCode)
    {
      m_equality = equality ?? throw new ArgumentNullException(nameof(equality));
      m_hashCode = hashCode ?? throw new ArgumentNullException(nameof(hashCode));
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DelegatedEqualityComparer{T}"/> class
    /// that uses the default hash code creation.
    /// </summary>
    /// <param name="equality">The equality delegate.</param>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="equality"/> is <see langword="null"/>.
    /// </exception>
    public DelegatedEqualityComparer(
      Func<T, T, bool> equality)
    {
      // m_hashCode stays null here, which GetHashCode treats as a request for the object's own
      // hash.
      m_equality = equality ?? throw new ArgumentNullException(nameof(equality));
    }

    /// <inheritdoc/>
    public override bool Equals(T x, T y)
    {
      return m_equality(x, y);
    }

    /// <inheritdoc/>
    public override int GetHashCode(T obj)
    {
      // The default hash throws on a null obj, so a comparer built without a hash delegate cannot
      // hash null keys. Equal objects must still hash equally under the equality delegate, or
      // dictionaries will miss matches.
      if (m_hashCode is null)
      {
        ArgumentNullExceptionEx.ThrowIfNull(obj, nameof(obj));
        return obj.GetHashCode();
      }

      return m_hashCode(obj);
    }
  }
}
