using System.Collections.Generic;
using System.Linq;

namespace ZallaRen.DataSeries.FormulaLanguage
{
    public partial class BuiltInFunctionProvider
    {
        private readonly Dictionary<FunctionSignature, List<BuiltInFormulaFunction>> m_functions = new Dictionary<FunctionSignature, List<BuiltInFormulaFunction>>();

        private readonly List<BuiltInFormulaFunction> m_uniqueFunctions = new List<BuiltInFormulaFunction>();

        public BuiltInFunctionProvider()
        {
            PopulateFunctions(m_functions);
            foreach (var function in m_functions.Values.SelectMany(f => f).Where(f => !f.IsInternal && !f.IsHidden))
            {
                if (!m_uniqueFunctions.Any(f => f.Signature.Equals(function.Signature)))
                {
                    m_uniqueFunctions.Add(function);
                }
            }
        }

        public IReadOnlyCollection<BuiltInFormulaFunction> AllUniqueFunctions => m_uniqueFunctions;

        public List<BuiltInFormulaFunction> LookupFunction(FunctionSignature signature) =>
            m_functions.TryGetValue(signature, out var functions) ? functions : new List<BuiltInFormulaFunction>();

        /// <summary>
        /// Registers a function under its name and parameter count, beside the other forms
        /// (scalar, vector) of the same signature.
        /// </summary>
        /// <param name="isInternal">An operator's function; it is left out of the function list.</param>
        /// <param name="isHidden">Another name or form of a listed function; it is left out of the function list.</param>
        private static void AddFunction(BuiltInFormulaFunction function, bool isInternal, bool isHidden, Dictionary<FunctionSignature, List<BuiltInFormulaFunction>> functions)
        {
            function.IsInternal = isInternal;
            function.IsHidden = isHidden;
            Register(function.Signature);
            if (!string.IsNullOrEmpty(function.Alias))
            {
                Register(new FunctionSignature(function.Alias, function.ParameterTypes.Count));
            }

            void Register(FunctionSignature signature)
            {
                if (!functions.TryGetValue(signature, out var list))
                {
                    functions[signature] = list = new List<BuiltInFormulaFunction>();
                }

                list.Add(function);
            }
        }
    }
}
