/*
 * Binds a module type to exactly one .NET type T and supplies its type check and empty instance.
 */
using System;
using ZallaRen.Analytics.Providers.Macro.Instances;

namespace ZallaRen.Analytics.Providers.Macro.Types
{
    public abstract class DotNetModuleType<T> : DotNetModuleType
    {
        protected DotNetModuleType(string store, string name)
            : base(store, name)
        {
        }

        /// <summary>
        /// The types must match exactly, so a subclass of T or a class implementing T is rejected.
        /// </summary>
        public sealed override bool IsValid(Type type) => type == typeof(T);

        /// <summary>
        /// A new empty instance is built on every read of this property.
        /// </summary>
        public sealed override MacroInstance NullInstance => new DotNetInstance<T>(this);
    }
}
