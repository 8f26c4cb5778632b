namespace ZallaRen.DataSeries.FormulaLanguage
{
    /// <summary>
    /// How <see cref="FormulaProvider.Parse"/> reads a formula.
    /// </summary>
    public class ParseFormulaConfiguration
    {
        /// <summary>
        /// The functions and document variables the formula may use; null allows neither user
        /// functions nor document variables.
        /// </summary>
        public IFormulaParseContext? Context { get; set; }

        /// <summary>
        /// Stop at the first error and throw a <see cref="ZallaRen.Common.AntlrHelpers.ParseException"/>.
        /// </summary>
        public bool FailFast { get; set; }

        /// <summary>
        /// A call to a function that neither the context nor the built-in functions hold is an
        /// error; otherwise it is left to fail when the formula is evaluated.
        /// </summary>
        public bool RequireExactFunctionMatches { get; set; }
    }

    /// <summary>
    /// How <see cref="FormulaProvider.ParseFunction"/> reads a function definition.
    /// </summary>
    public class ParseFunctionConfiguration
    {
        public IFormulaParseContext? Context { get; set; }

        public bool FailFast { get; set; }

        /// <summary>
        /// Throw a <see cref="ZallaRen.Common.AntlrHelpers.ParseException"/> when the definition
        /// has errors, instead of returning a function with its errors.
        /// </summary>
        public bool ThrowOnError { get; set; }
    }
}
