/*
 * Holds fixed metadata for each column type (display name, description, default group type and
 * flags) in a static table keyed by ColumnType, which is filled once when the type is first used.
 * Lookups return these shared instances, and the category list exposes the same three entries in
 * Text, Graph, Symbol order. Only the Text entry carries configuration presets; Graph and Symbol
 * pass null.
 */
namespace ZallaRen.AnalyticsProperties.Analyses.BarChart
{
    public sealed record ColumnInformation
        (ColumnType ColumnType, string DisplayName, string Description, BarChartGraphGroupType DefaultGroupType, bool HasCellText,
            bool UsesGraphTemplates, bool AlwaysHasOneGroup, System.Collections.Generic.IReadOnlyCollection<ColumnConfiguration> Configurations,
            bool HasAxis)
    {
        /// <summary>
        /// Presets offered for text columns. Each action writes a cell text template into the
        /// target, and among these three only the last asks for one column per series.
        /// </summary>
        private static readonly ColumnConfiguration[] TextConfigurations = {
            new ColumnConfiguration(ColumnType.Text, "With value", false, c => c.DefaultCellText = "{s .Value}"),
            new ColumnConfiguration(ColumnType.Text, "With label or ordinal", false, c =>
            {
                c.DefaultCellText = "{s .Label}";
                // The label preset also turns on custom cell text, which the two value presets
                // leave untouched.
                c.UseCustomCellText = true;
            }),
            new ColumnConfiguration(ColumnType.Text, "One column per series with value", true, c => c.DefaultCellText = "{s .Value}")
        };

        /// <summary>
        /// Must stay below TextConfigurations because static field initializers run in textual
        /// order. Moving it above would store a null configuration list in the Text entry.
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<ColumnType, ColumnInformation> ColumnInformationInstances = new
            System.Collections.Generic.Dictionary<ColumnType, ColumnInformation>
                {
                    {
                        ColumnType.Text,
                        new ColumnInformation(ColumnType.Text, "Text", "Add a new text column with the selected input series or graphs.",
                            BarChartGraphGroupType.Text, true, false, true, TextConfigurations, false)
                    },
                    {
                        ColumnType.Graph,
                        new ColumnInformation(ColumnType.Graph, "Graph", "Add a new graph column with the selected input series or graphs.",
                            BarChartGraphGroupType.Bar, false, true, false, null, true)
                    },
                    {
                        ColumnType.Symbol,
                        new ColumnInformation(ColumnType.Symbol, "Symbol", "Add a new symbol column with the selected input series or graphs.",
                            BarChartGraphGroupType.Pie, false, true, false, null, false)
                    }
                };

        /// <summary>
        /// Indexing the dictionary here relies on it already being initialized above. The list is
        /// wrapped read-only so callers cannot add or remove columns through it.
        /// </summary>
        [System.Text.Json.Serialization.JsonIgnore]
        public static readonly System.Collections.Generic.IEnumerable<ColumnInformation> CategoryColumnInformationInstances =
            new System.Collections.Generic.List<ColumnInformation>
                {
                    ColumnInformationInstances[ColumnType.Text], ColumnInformationInstances[ColumnType.Graph],
                    ColumnInformationInstances[ColumnType.Symbol]
                }.AsReadOnly();

        /// <summary>
        /// Computed on every access, yielding a fresh array from GraphGroupInformation for this
        /// column's type.
        /// </summary>
        public System.Collections.Generic.IEnumerable<GraphGroupInformation> GraphGroupTypes => GraphGroupInformation.GroupInformationForColumn(ColumnType);

        /// <summary>
        /// False for Graph and Symbol, whose Configurations are null, and true for Text with its
        /// three presets.
        /// </summary>
        public bool HasConfigurations => Configurations != null && Configurations.Count > 0;

        /// <summary>
        /// A ColumnType without an entry in the table makes the dictionary indexer throw
        /// KeyNotFoundException.
        /// </summary>
        public static ColumnInformation ColumnInformationFromType(ColumnType columnType) => ColumnInformationInstances[columnType];
    }
}
