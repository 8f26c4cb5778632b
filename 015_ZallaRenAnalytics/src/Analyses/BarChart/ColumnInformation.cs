/*
 * Describes each bar chart column type with fixed, read-only metadata: display text, default group
 * type, cell text and template flags, optional presets and an axis flag. One instance per
 * ColumnType lives in a static dictionary read by ColumnInformationFromType. The same three
 * instances are also exposed in Text, Graph, Symbol order for listing category columns. Allowed
 * graph groups are not stored; they are recomputed from GraphGroupInformation on every read of
 * GraphGroupTypes.
 */
using System;
using System.Collections.Generic;

namespace ZallaRen.Analytics.Analyses.BarChart
{
	public sealed class ColumnInformation
	{
		public ColumnInformation(ColumnType type, string displayName, string description, BarChartGraphGroupType defaultGroupType, bool hasCellText, bool usesGraphTemplates, bool alwaysHasOneGroup, ColumnConfiguration[] configurations, bool hasAxis)
		{
			DisplayName = displayName ?? throw new ArgumentNullException(nameof(displayName));
			Description = description ?? throw new ArgumentNullException(nameof(description));
			ColumnType = type;
			DefaultGroupType = defaultGroupType;
			HasCellText = hasCellText;
			UsesGraphTemplates = usesGraphTemplates;
			AlwaysHasOneGroup = alwaysHasOneGroup;
			Configurations = configurations;
			HasAxis = hasAxis;
		}

		public ColumnType ColumnType { get; }

		public string DisplayName { get; }
		
		public string Description { get; }

		public BarChartGraphGroupType DefaultGroupType { get; }

		public bool HasCellText { get; }

		public bool UsesGraphTemplates { get; }

		public IEnumerable<GraphGroupInformation> GraphGroupTypes => GraphGroupInformation.GroupInformationForColumn(ColumnType);

		public bool AlwaysHasOneGroup { get; }

		public IReadOnlyCollection<ColumnConfiguration> Configurations { get; }

		public bool HasAxis { get; }

		/// <summary>
		/// Graph and Symbol pass null configurations, so callers should test this before
		/// enumerating Configurations; Text has three presets.
		/// </summary>
		public bool HasConfigurations => Configurations != null && Configurations.Count > 0;

		#region Static Properties and Methods

		/// <summary>
		/// Presets for text columns. Only the label preset turns on custom cell text, and only the
		/// last one sets ColumnPerSeries to true.
		/// </summary>
		private static readonly ColumnConfiguration[] TextConfigurations =
		{
			new ColumnConfiguration(ColumnType.Text, "With value", false, c =>
			{
				c.DefaultCellText = "{s .Value}";
			}),
			new ColumnConfiguration(ColumnType.Text, "With label or ordinal", false, c =>
			{
				c.DefaultCellText = "{s .Label}";
				c.UseCustomCellText = true;
			}),
			new ColumnConfiguration(ColumnType.Text, "One column per series with value", true, c =>
			{
				c.DefaultCellText = "{s .Value}";
			})
		};

		/// <summary>
		/// The dictionary indexer throws KeyNotFoundException for a type with no entry; each of the
		/// three current ColumnType members has an entry.
		/// </summary>
		public static ColumnInformation ColumnInformationFromType(ColumnType columnType) => ColumnInformationInstances[columnType];

		/// <summary>
		/// Static field initializers run in declaration order. TextConfigurations must therefore
		/// stay above this field, and this field must stay above
		/// CategoryColumnInformationInstances, or the later initializers would read null.
		/// </summary>
		private static readonly IDictionary<ColumnType, ColumnInformation> ColumnInformationInstances = new Dictionary<ColumnType, ColumnInformation>
		{
			[ColumnType.Text] = new ColumnInformation(ColumnType.Text, "Text", "Add a new text column with the selected input series or graphs.", BarChartGraphGroupType.Text, true, false, true, TextConfigurations, false),
			[ColumnType.Graph] = new ColumnInformation(ColumnType.Graph, "Graph", "Add a new graph column with the selected input series or graphs.", BarChartGraphGroupType.Bar, false, true, false, null, true),
			[ColumnType.Symbol] = new ColumnInformation(ColumnType.Symbol, "Symbol", "Add a new symbol column with the selected input series or graphs.", BarChartGraphGroupType.Pie, false, true, false, null, false),
		};

		public static readonly IEnumerable<ColumnInformation> CategoryColumnInformationInstances = new List<ColumnInformation>
		{
			ColumnInformationInstances[ColumnType.Text],
			ColumnInformationInstances[ColumnType.Graph],
			ColumnInformationInstances[ColumnType.Symbol],
		}.AsReadOnly();

		#endregion
	}
}
