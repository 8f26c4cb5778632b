/*
 * Base for macro types backed by .NET objects. By default it offers no nested types, constructors
 * or properties. For instance lookups it offers only == and != against a right operand of this
 * same type. Subclasses such as the double and entity types call this TryGetFunction first and use
 * its result when it is not null.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;

namespace ZallaRen.Analytics.Providers.Macro.Types
{
    public abstract class DotNetModuleType : MacroType
    {
        protected DotNetModuleType(string store, string name)
            : base(store, name)
        {
        }

        public override bool TryGetType(string name, [NotNullWhen(true)] out MacroType type)
        {
            type = null;
            return false;
        }

        public override Task<MacroMember> TryGetConstructor(IReadOnlyList<MacroType> parameterTypes)
        {
            // Constructors are never offered, whatever parameter types are given.
            return NullMemberResult;
        }

        public override Task<MacroMember> TryGetFunction(
            IMacroExecutionContext context,
            bool isStatic,
            string name,
            IReadOnlyList<MacroType> parameterTypes)
        {
            // Static functions are never provided at this level.
            if (isStatic)
            {
                return NullMemberResult;
            }

            MacroMember result = null;
            // The single parameter must equal this very type, so for example comparing two values
            // of one entity definition type matches, while comparing with a string does not.
            if ((parameterTypes.Count == 1) && Equals(parameterTypes[0], this))
            {
                switch (name)
                {
                    case "==":
                        // The lambda gets an integer and yields true only when it is zero; the !=
                        // case below inverts this.
                        result = new CompareFunction(name, parameterTypes, c => c == 0);
                        break;
                    case "!=":
                        result = new CompareFunction(name, parameterTypes, c => c != 0);
                        break;
                }
            }

            // An unknown name or a parameter list that does not match leaves result null, and null
            // signals that no function was found.
            return Task.FromResult(result);
        }

        public override Task<(MacroMember, MacroMember)> TryGetProperty(
            IMacroExecutionContext context,
            bool isStatic,
            string name)
        {
            return NullPropertyResult;
        }
    }
}
