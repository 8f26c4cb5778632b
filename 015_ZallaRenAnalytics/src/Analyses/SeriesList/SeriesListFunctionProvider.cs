/*
 * Resolves formula functions by name and parameter count: Initialize parses supplied definitions
 * into a local table, lookups check that table first and then defer to an optional parent
 * provider, and the full listing merges both. Initialize must run before local functions can be
 * found.
 */
using System.Collections.Generic;
using System.Linq;
using ZallaRen.Common.AntlrHelpers;
using ZallaRen.DataSeries.FormulaLanguage;

namespace ZallaRen.Analytics.Analyses.SeriesList
{
    /// <summary>
    /// An implementation of IFunctionProvider that allows function definitions
    /// to be specified at the start. If no function can be found, control is
    /// passed onto the parent provider.
    /// </summary>
    public sealed class SeriesListFunctionProvider : IFunctionProvider
    {
        private readonly IFunctionProvider m_parent;

        private readonly FormulaProvider m_formulaProvider;

        /// <summary>
        /// Keyed by the parsed function's UpperName and parameter count, so overloads that differ
        /// only in parameter count are kept apart.
        /// </summary>
        private readonly Dictionary<(string Name, int ParameterCount), ParsedFunction> m_functions = new Dictionary<(string Name, int ParameterCount), ParsedFunction>();

        public SeriesListFunctionProvider(IFunctionProvider parent, FormulaProvider formulaProvider)
        {
            m_parent = parent;

            m_formulaProvider = formulaProvider;
        }

        public void Initialize(IEnumerable<(FunctionDefinition Function, string SourceId)> definitions, string sourceName, Dictionary<string, FormulaDocumentVariable> variables)
        {
            // The parse context is given this provider and the supplied variables.
            var context = new FormulaParseContext(this, variables);

            var configuration = new ParseFunctionConfiguration
            {
                Context = context,
                FailFast = true,
                ThrowOnError = true
            };

            foreach (var (def, sourceId) in definitions)
            {
                try
                {
                    // Definitions that are null or have a null, empty or whitespace-only
                    // expression are skipped without parsing.
                    if (string.IsNullOrWhiteSpace(def?.Expression))
                        continue;

                    var function = m_formulaProvider.ParseFunction(configuration, sourceId, sourceName, def);

                    // A later definition with the same upper-cased name and parameter count
                    // replaces an earlier one.
                    m_functions[(function.UpperName, function.ParameterCount)] = function;
                }
                catch (ParseException)
                {
                    // skip definitions that fail to parse
                }
            }
        }

        public ParsedFunction Lookup(string name, int parameterCount)
        {
            // Passes a null source id, which only matters if the lookup falls through to the
            // parent.
            return Lookup(null, name, parameterCount);
        }

        public ParsedFunction Lookup(string sourceId, string name, int parameterCount)
        {
            // The name is matched exactly as given, so a local hit needs it in the same form as
            // the stored UpperName; a miss returns null when there is no parent.
            if (m_functions.TryGetValue((name, parameterCount), out var function))
                return function;

            return m_parent?.Lookup(sourceId, name, parameterCount);
        }

        public IReadOnlyCollection<ParsedFunction> ListAllFunctions()
        {
            // Parent functions are keyed the same way as the local table, so the loop below lets a
            // local function override a parent one with the same key.
            var all = m_parent != null
                ? m_parent.ListAllFunctions().ToDictionary(f => (f.UpperName, f.ParameterCount), f => f)
                : new Dictionary<(string Name, int ParameterCount), ParsedFunction>();

            foreach (var kvp in m_functions)
                all[kvp.Key] = kvp.Value;

            return all.Values;
        }
    }
}
