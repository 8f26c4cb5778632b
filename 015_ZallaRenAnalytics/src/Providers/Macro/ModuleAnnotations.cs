using System;
using System.Collections.Generic;
using ZallaRen.Analytics.Providers.Macro.Types;
using Antlr4.Runtime.Tree;

namespace ZallaRen.Analytics.Providers.Macro
{
    [CLSCompliant(false)]
    public class ModuleAnnotations
    {
        /// <summary>
        ///     Maps namespaces to types.
        /// </summary>
        public Dictionary<string, MacroType> ModuleTable { get; } = new Dictionary<string, MacroType>();

        /// <summary>
        ///     Maps function calls to functions.
        /// </summary>
        public Dictionary<FunctionSignature, MacroFunction> FunctionTable { get; } =
            new Dictionary<FunctionSignature, MacroFunction>();

        /// <summary>
        /// Keyed by parse-tree nodes, so these entries only apply to the tree they were built from.
        /// </summary>
        public Dictionary<IRuleNode, MacroType> VariableTypes { get; } = new Dictionary<IRuleNode, MacroType>();

        /// <summary>
        ///     Maps method calls to methods.
        /// </summary>
        public Dictionary<IRuleNode, MacroMember> ResolvedCalls { get; } = new Dictionary<IRuleNode, MacroMember>();
    }
}
