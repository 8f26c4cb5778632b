/*
 * Describes a type in the macro language as an abstract base identified by a store and a name, and
 * offers shared singletons for the built-in types. Two instances are equal, hash alike and print
 * alike when their Store and Name match, so separate objects with the same pair count as one type.
 * Subclasses supply nested-type lookup, constructor, function and property resolution, a check
 * against a .NET type and a null instance. The member lookups return tasks, and the shared
 * completed null results let a subclass report a miss without allocating a new task.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using ZallaRen.Analytics.Providers.Macro.Types;

namespace ZallaRen.Analytics.Providers.Macro
{
    public abstract class MacroType
    {
        protected MacroType(string store, string name)
        {
            Store = store;
            Name = name;
        }

        public static MacroType Boolean { get; } = new BooleanType();
        public static MacroType Integer { get; } = new IntegerType();
        public static MacroType Double { get; } = new DoubleType();
        public static MacroType Date { get; } = new DateType();
        public static MacroType DateTime { get; } = new DateTimeType();
        public static MacroType String { get; } = new StringType();
        public static MacroType Attributes { get; } = new AttributesType();
        public static MacroType Entities { get; } = new EntitiesType();
        public static MacroType Query { get; } = new QueryType();
        public static MacroType Frequency { get; } = new FrequencyType();

        public string Store { get; }
        public string Name { get; }

        /// <summary>
        /// By default a type accepts only itself or another instance with the same Store and Name;
        /// subclasses override this to widen what can be assigned.
        /// </summary>
        public virtual bool IsAssignableFrom(MacroType type)
        {
            return Equals(type);
        }

        /// <summary>
        /// Uses the static object.Equals, which gives false instead of throwing when an entry is
        /// null and true for an entry equal by Store and Name. With the default empty GetInterfaces
        /// the result is always false.
        /// </summary>
        internal bool ImplementsInterface(MacroType type)
        {
            foreach (var implemented in GetInterfaces())
                if (Equals(implemented, type))
                    return true;

            return false;
        }

        internal virtual IReadOnlyCollection<MacroType> GetInterfaces() => System.Array.Empty<MacroType>();

        public virtual bool IsComparable => false;

        public virtual bool IsInterface => false;

        public override string ToString()
        {
            return $"{Store}.{Name}";
        }

        public override bool Equals(object obj)
        {
            // The tuple comparison keeps Equals consistent with GetHashCode, which hashes the same
            // pair.
            return ReferenceEquals(this, obj) || obj is MacroType mt && (Store, Name).Equals((mt.Store, mt.Name));
        }

        public override int GetHashCode()
        {
            return (Store, Name).GetHashCode();
        }

        /// <summary>
        /// Looks up a type nested inside this one; MacroTypeLoader chains these calls to resolve a
        /// path of nested names.
        /// </summary>
        public abstract bool TryGetType(string name,
            [NotNullWhen(true)] out MacroType type);

        public abstract Task<MacroMember> TryGetConstructor(
            IReadOnlyList<MacroType> parameterTypes);

        protected static readonly Task<MacroMember> NullMemberResult =
            Task.FromResult<MacroMember>(null);

        public abstract Task<MacroMember> TryGetFunction(
            IMacroExecutionContext context,
            bool isStatic,
            string name,
            IReadOnlyList<MacroType> parameterTypes);

        protected static readonly Task<(MacroMember property, MacroMember indexer)> NullPropertyResult =
            Task.FromResult<(MacroMember, MacroMember)>((null, null));

        public abstract Task<(MacroMember property, MacroMember indexer)> TryGetProperty(
            IMacroExecutionContext context,
            bool isStatic,
            string name);

        public abstract bool IsValid(System.Type type);

        public abstract MacroInstance NullInstance { get; }
    }
}
