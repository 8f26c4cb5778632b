/*
 * Macro type whose .NET values are System.Type, told apart by the macro type it refers to.
 */
using System;

namespace ZallaRen.Analytics.Providers.Macro.Types
{
    public class MacroTypeType : DotNetModuleType<Type>
    {
        public MacroTypeType(MacroType referencedType)
            : base("System", "Type")
        {
            ReferencedType = referencedType;
        }

        public MacroType ReferencedType { get; }

        public override bool Equals(object obj)
        {
            // Equality depends only on ReferencedType, since every instance passes the same store
            // and name to the base.
            return obj is MacroTypeType type &&
                   Equals(ReferencedType, type.ReferencedType);
        }

        public override int GetHashCode()
        {
            return (Store, Name, ReferencedType).GetHashCode();
        }

        public override string ToString()
        {
            return base.ToString() + "<" + ReferencedType + ">";
        }
    }

}
