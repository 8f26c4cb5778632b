using ZallaRen.AnalyticsProperties.Analyses.Formula;
using ZallaRen.DataSeries.FormulaLanguage;
using System.Collections.Generic;

namespace ZallaRen.Analytics.Analyses.Formula
{
    /// <summary>
    /// Holds the parse results of a Formula analysis for rendering and aliasing; collections are
    /// assigned only inside this assembly.
    /// </summary>
    public class FormulaInternalData
    {
        /// <summary>
        /// Gets or sets the expressions information that will be used by the rendering.
        /// Only for internal use.
        /// </summary>
        /// <value> the calculated values. </value>
        public IReadOnlyCollection<FormulaChannel> AllChannels { get; internal set; }

        /// <summary>
        /// Gets or sets the common description.
        /// </summary>
        /// <value> the common description. </value>
        public string? CommonDescription { get; set; }

        /// <summary>
        /// Gets or sets the expressions that will be used for aliasing.
        /// Only for internal use.
        /// </summary>
        /// <value> the calculated values. </value>
        public IReadOnlyCollection<FormulaAliasChannel> AliasChannels { get; internal set; }

        /// <summary>
        /// Gets or sets the common description.
        /// </summary>
        /// <value> the common description. </value>
        public string? AliasCommonDescription { get; set; }

        /// <summary>
        /// Builtin functions used.
        /// </summary>
        /// <value>The functions used.</value>
        public IReadOnlyCollection<BuiltInFormulaFunction> BuiltInFunctions { get; internal set; }

        /// <summary>
        /// Gets or sets the user defined functions within a formula analysis document.
        /// </summary>
        /// <value> the user defined functions. </value>
        public IReadOnlyCollection<ParsedFunction> Functions { get; internal set; }

        /// <summary>
        /// Gets or sets the formula properties.
        /// </summary>
        /// <value> the formula properties. </value>
        public FormulaProperties Properties { get; internal set; }

        /// <summary>
        /// Gets or sets the document variables.
        /// </summary>
        /// <value>
        /// the document variables.
        /// </value>
        public Dictionary<string, FormulaDocumentVariable> DocumentVariables { get; internal set; }
    }
}
