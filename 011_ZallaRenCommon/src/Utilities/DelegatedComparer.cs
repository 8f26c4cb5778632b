/*
 * A Comparer<T> that forwards Compare to the Comparison delegate given at construction; a null
 * delegate throws at once.
 */
using System;
using System.Collections.Generic;

namespace ZallaRen.Common.Utilities
{
    public sealed class DelegatedComparer<T> : Comparer<T>
    {
        private readonly Comparison<T> m_comparison;

        public DelegatedComparer(Comparison<T> comparison)
        {
            m_comparison = comparison ?? throw new ArgumentNullException(nameof(comparison));
        }

        public override int Compare(T x, T y)
        {
            return m_comparison(x, y);
        }
    }
}
