/*
 * An EqualityComparer<T> that takes equality, and optionally hashing, from delegates. Values that
 * the equality delegate calls equal must hash alike, or hashed collections will miss them.
 */
using System;
using System.Collections.Generic;

namespace ZallaRen.Common.Utilities
{
    public class DelegatedEqualityComparer<T> : EqualityComparer<T>
    {
        private readonly Func<T, T, bool> m_equality;

        private readonly Func<T, int> m_hashCode;

        public DelegatedEqualityComparer(Func<T, T, bool> equality, Func<T, int> hashCode = null)
        {
            ArgumentNullExceptionEx.ThrowIfNull(equality, nameof(equality));

            m_equality = equality;
            m_hashCode = hashCode;
        }

        public override bool Equals(T x, T y)
        {
            return m_equality(x, y);
        }

        public override int GetHashCode(T obj)
        {
            // Without a hash delegate, the object's own GetHashCode is used, after obj is checked
            // through ArgumentNullExceptionEx.ThrowIfNull.
            if (m_hashCode == null)
            {
                ArgumentNullExceptionEx.ThrowIfNull(obj, nameof(obj));

                return obj.GetHashCode();
            }

            return m_hashCode(obj);
        }
    }
}
