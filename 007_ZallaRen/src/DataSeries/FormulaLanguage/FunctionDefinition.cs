namespace ZallaRen.DataSeries.FormulaLanguage
{
    /// <summary>
    /// A user-defined formula function as it is stored: its declaration and body in formula
    /// language (<c>growth(x) = x / Lag(x, 1)</c>), a description and the group it is listed
    /// under.
    /// </summary>
    public sealed class FunctionDefinition
    {
        public FunctionDefinition(string description, string expression, string group)
            : this(description, expression, group, -1, -1, null)
        {
        }

        /// <param name="sortOrder">The position in the function list of the editor; -1 for none.</param>
        /// <param name="version">The version of the stored definition; -1 for none.</param>
        /// <param name="obsoleteAndReplacedBy">The function that replaces this one, or null.</param>
        public FunctionDefinition(string description, string expression, string group, int sortOrder, int version, string? obsoleteAndReplacedBy)
        {
            Description = description;
            Expression = expression;
            Group = group;
            SortOrder = sortOrder;
            Version = version;
            ObsoleteAndReplacedBy = obsoleteAndReplacedBy;
        }

        public string Description { get; }

        public string Expression { get; }

        public string Group { get; }

        public int SortOrder { get; }

        public int Version { get; }

        public string? ObsoleteAndReplacedBy { get; }
    }
}
