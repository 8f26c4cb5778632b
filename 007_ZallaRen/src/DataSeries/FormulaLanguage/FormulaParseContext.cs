/*
 * Supplies formula analysis with user functions from an optional provider and document variables
 * from an optional dictionary; macros and revisions are always allowed, and document variables
 * only when a dictionary was given. Every member is virtual so that a derived context can restrict
 * or change it.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using ZallaRen.Common.Entities;

namespace ZallaRen.DataSeries.FormulaLanguage
{
    /// <summary>
    /// The user functions and document variables that a formula may use.
    /// </summary>
    public class FormulaParseContext : IFormulaParseContext
    {
        private readonly IFunctionProvider? m_functionProvider;

        private readonly Dictionary<string, FormulaDocumentVariable>? m_variables;

        /// <param name="variables">Keyed by the normalized name with its prefix,
        /// <c>Identifier.Normalize("var:" + name)</c>.</param>
        public FormulaParseContext(IFunctionProvider? functionProvider, Dictionary<string, FormulaDocumentVariable>? variables)
        {
            m_functionProvider = functionProvider;
            m_variables = variables;
        }

        public virtual bool AllowMacro => true;

        public virtual bool AllowRevision => true;

        public virtual bool AllowDocumentVariables => m_variables != null;

        public virtual bool TryGetFunction(string functionName, int parameterCount, out ParsedFunction? parsedFunction, out string? errorMessage)
        {
            // Names are upper-cased before lookup, so the provider gets the same key for "sum" and
            // "SUM"; with no provider, every function is unknown.
            parsedFunction = m_functionProvider?.Lookup(functionName.ToUpperInvariant(), parameterCount);
            if (parsedFunction == null)
            {
                errorMessage = $"Unknown function '{functionName}' with {parameterCount} parameter(s)";
                return false;
            }

            errorMessage = null;
            return true;
        }

        public virtual bool TryGetDocumentVariable(string nameWithoutPrefix, [NotNullWhen(true)] out FormulaDocumentVariable? variable)
        {
            variable = null;
            // With no dictionary this returns false and leaves variable null.
            return m_variables != null && m_variables.TryGetValue(Identifier.Normalize(Identifier.VariablePrefix + nameWithoutPrefix), out variable);
        }
    }
}
