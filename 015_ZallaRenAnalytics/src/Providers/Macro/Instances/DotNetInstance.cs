/*
 * Wraps a .NET value of type T as a macro instance of a given macro type, or stands for the empty
 * instance of that type when built without one; comparison, equality, hashing, text and list
 * conversion each branch on HasValue.
 */
using System;
using System.Collections.Generic;
using ZallaRen.Analytics.Providers.Macro.Types;

namespace ZallaRen.Analytics.Providers.Macro.Instances
{
    public class DotNetInstance<T> : MacroInstance, IInstance<T>, IComparable
    {
        public DotNetInstance(MacroType instanceType, T value)
            : base(instanceType)
        {
            ArgumentNullExceptionEx.ThrowIfNull(value, nameof(value));
            Value = value;
            HasValue = true;
        }

        /// <summary>
        /// Leaves Value at default(T) and HasValue false.
        /// </summary>
        public DotNetInstance(MacroType instanceType)
            : base(instanceType)
        {
        }

        public T Value { get; }
        public override bool HasValue { get; }
        public override object ValueObject
        {
            get
            {
                if (!HasValue)
                {
                    throw new InvalidOperationException("No value.");
                }
                return (object)Value;
            }
        }

        public override int CompareTo(MacroInstance other)
        {
            return CompareToCore(other);
        }

        public int CompareTo(object obj)
        {
            return CompareToCore((MacroInstance)obj);
        }

        private int CompareToCore(MacroInstance other)
        {
            // Instances of different macro types, or of a type not marked comparable, are never
            // ordered against each other.
            if (!Equals(InstanceType, other.InstanceType) || !InstanceType.IsComparable)
            {
                throw new NotSupportedException();
            }

            if (HasValue && other.HasValue)
            {
                var o = (IInstance<T>)other;
                return ((IComparable)Value).CompareTo(o.Value);
            }
            if (!HasValue && !other.HasValue)
            {
                return 0;
            }

            // Exactly one side is empty here, and the empty one sorts first, so empty vs 5 gives
            // -1 and 5 vs empty gives 1.
            return !HasValue ? -1 : 1;
        }

        public override bool Equals(object obj)
        {
            if (obj is DotNetInstance<T> i)
            {
                if (!Equals(InstanceType, i.InstanceType))
                {
                    return false;
                }

                // Two instances are equal only with the same macro type and either both empty or
                // both holding equal values.
                if (HasValue)
                {
                    return i.HasValue && Value.Equals(i.Value);
                }

                return !i.HasValue;
            }

            return false;
        }

        public override int GetHashCode()
        {
            // Hashes only the value; an empty instance of a reference type hashes to 0.
            return Value?.GetHashCode() ?? 0;
        }

        public override string ToString()
        {
            return HasValue ? Value.ToString() : "<null>";
        }

        public override MacroInstance ToList()
        {
            // An empty instance yields an empty list, not a list holding itself.
            return HasValue
                ? new ListInstance(new ListType(InstanceType),
                        new List<MacroInstance>(1) { this })
                : new ListInstance(new ListType(InstanceType), new List<MacroInstance>());
        }
    }
}
