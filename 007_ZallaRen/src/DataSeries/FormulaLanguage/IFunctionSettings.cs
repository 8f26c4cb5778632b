using System.Collections.Generic;

namespace ZallaRen.DataSeries.FormulaLanguage
{
    /// <summary>
    /// Interface for loading the function definition library.
    /// </summary>
    public interface IFunctionSettings
    {
        /// <summary>
        /// Gets a collection of function definitions.
        /// </summary>
        IDictionary<string, FunctionDefinition> Functions { get; }

        /// <summary>
        /// Gets a collection of function sorting order in the editor.
        /// </summary>
        IDictionary<string, int> SortOrder { get; }
    }
}
