/*
 * Represents a function declared in macro source, holding its parameter types and names and the
 * parse-tree node of its declaration. Invoking it runs that declaration through an evaluation
 * visitor that binds each parameter name to its argument, using the annotations supplied at
 * construction.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZallaRen.Analytics.Providers.Macro.Visitors;
using ZallaRen.Common.Extensions;

namespace ZallaRen.Analytics.Providers.Macro.Types
{
    [System.CLSCompliant(false)]
    public class MacroFunction : MacroMember
    {
        private readonly ModuleAnnotations m_annotations;

        public MacroFunction(ModuleAnnotations annotations,
            string name,
            MacroType returnType,
            IReadOnlyList<MacroType> parameterTypes,
            IReadOnlyList<string> parameterNames,
            MacroLanguageParser.FunctionDeclarationContext context) : base(name, returnType, parameterTypes)
        {
            // Names are paired with types by position, so the two lists must have the same length.
            if (parameterTypes.Count != parameterNames.Count)
            {
                throw new System.ArgumentException("Types must match names.");
            }
            m_annotations = annotations;
            Context = context;
            ParameterNames = parameterNames;
        }

        public IReadOnlyList<string> ParameterNames { get; }

        private MacroLanguageParser.FunctionDeclarationContext Context { get; }

        protected override Task<MacroInstance> InvokeOverride(IMacroExecutionContext context,
            MacroInstance instance,
            IReadOnlyList<MacroInstance> arguments)
        {
            var visitor = new EvaluationVisitor(m_annotations,
                context,
                instance,
                ParameterNames.ZipSafe(arguments));

            return Context.Accept(visitor);
        }

        /// <summary>
        /// Shows each parameter type by the key under which it is registered in the module table,
        /// e.g. Sum(Series, Int); a null type or one absent from the table shows as &lt;not
        /// found&gt;.
        /// </summary>
        public string ToDisplayString() => Name +
            "(" + string.Join(", ", ParameterList.Select(p => (p == null ? null : m_annotations.ModuleTable.Where(pair => Equals(pair.Value, p)).Select(pair => pair.Key).FirstOrDefault()) ?? "<not found>")) + ")";

        public override string ToString()
        {
            return Name + "(" + string.Join(", ", ParameterList) + ")";
        }
    }
}
