/*
 * Macro type for a module of functions declared in macro source, keyed by signature. It offers
 * only static function lookup: it accepts no .NET type and has no nested types, constructors or
 * properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZallaRen.Analytics.Providers.Macro.Instances;
using ZallaRen.Common.Extensions;

namespace ZallaRen.Analytics.Providers.Macro.Types
{
    internal sealed class ModuleType : MacroType
    {
        public ModuleType(string store, string name, Dictionary<FunctionSignature, MacroFunction> functions)
            : base(store, name)
        {
            // Keeps the caller's dictionary itself, so later changes to it show through Functions.
            Functions = functions;
        }

        public IReadOnlyDictionary<FunctionSignature, MacroFunction> Functions { get; }

        public override bool IsValid(Type type)
        {
            return false;
        }

        public override bool TryGetType(string name, out MacroType type)
        {
            type = null;
            return false;
        }

        public override Task<MacroMember> TryGetConstructor(IReadOnlyList<MacroType> parameterTypes)
        {
            return NullMemberResult;
        }

        public override Task<MacroMember> TryGetFunction(IMacroExecutionContext context,
            bool isStatic,
            string name,
            IReadOnlyList<MacroType> parameterTypes)
        {
            MacroMember member = null;
            if (isStatic)
            {
                // An exact signature match wins; otherwise the first function, in dictionary
                // enumeration order, with the same name and arity whose every parameter type is
                // assignable from the argument type in the same position is chosen.
                if (Functions.TryGetValue(new FunctionSignature(name, parameterTypes), out var function))
                {
                    member = function;
                }
                else
                {
                    member = Functions.Values
                        .Where(f => f.Name == name && f.ParameterList.Count == parameterTypes.Count)
                        .FirstOrDefault(f => f.ParameterList.ZipSafe(parameterTypes, ( p, a) => p.IsAssignableFrom(a)).All(m => m));
                }
            }
            // A non-static lookup leaves member null.
            return Task.FromResult(member);
        }

        public override Task<(MacroMember, MacroMember)> TryGetProperty(IMacroExecutionContext context,
            bool isStatic,
            string name)
        {
            return NullPropertyResult;
        }

        /// <summary>
        /// Each read builds a new empty instance of this module type.
        /// </summary>
        public override MacroInstance NullInstance => new DotNetInstance<object>(this);
    }
}
