using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using ZallaRen.Analytics.DynamicText;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Translations;

namespace ZallaRen.Analytics.Analyses.BarChart
{
	/// <summary>
	/// Root of the chart's dynamic-text tree; its Children and Items are fixed in the constructor
	/// from the properties as they stand then.
	/// </summary>
	public class BarChartDynamicTextGroup : IDynamicTextGroup
	{
		private readonly BarChartProperties m_properties;
		private readonly SeriesCalendar m_calendar;
		private readonly ValueLabels m_valueLabels;

		public BarChartDynamicTextGroup(BarChartProperties properties, SeriesCalendar calendar, ValueLabels valueLabels)
		{
			m_properties = properties;
			m_calendar = calendar;
			m_valueLabels = valueLabels;
			// Each entry of m_properties.Channels is a column; the list is materialized here, so
			// columns added later get no group.
			Children = m_properties.Channels.Select(c => new ColumnDynamicTextGroup(m_properties, c, m_calendar)).ToList();
			// Only MainTitle is given a default-text name, so the four subtitles evaluate to an
			// empty string when their mode is Default.
			Items = new IDynamicTextItem[]
			{
				new TextDynamicTextItem(m_properties.MainTitle, "MainTitle"),
				new TextDynamicTextItem(m_properties.SubtitleTop),
				new TextDynamicTextItem(m_properties.SubtitleLeft),
				new TextDynamicTextItem(m_properties.SubtitleRight),
				new TextDynamicTextItem(m_properties.SubtitleBottom),
				new CopyrightDynamicTextItem(m_properties.Copyright, m_properties.Template.Copyright)
			};
		}

		public IEnumerable<IDynamicTextGroup> Children { get; private set; }
		public IEnumerable<IDynamicTextItem> Items { get; private set; }

		/// <summary>
		/// Sets up the chart-level context that column groups and top-level items inherit; it also
		/// stores contexts on Legend and HeaderDefaultExpressionContext as a side effect.
		/// </summary>
		public IExpressionContext CreateContext(IExpressionContext context)
		{
			var myContext = context.CreateChildContext();
			myContext.SetDefaultText("LegendText", m_properties.DefaultLegendText);
			// The default main title is the expression "{c AutomaticTitle}", tied to the title
			// group name set a few lines below.
			myContext.SetDefaultText("MainTitle", "{c AutomaticTitle}");
			// A custom legend setting wins over the template's; when the chosen flag is true the
			// suffix is an expression with a leading space, otherwise an empty string.
			myContext.SetDefaultText("LegendSuffix", (m_properties.Legend.UseCustomShowAnalysisInLegend ? m_properties.Legend.ShowAnalysisInLegend : m_properties.Template.Legend.ShowAnalysisInLegend) ? " {s .AnalysesDescription -p [ -s ] -m}" : string.Empty);
			myContext.SetDefaultText("HeaderText", m_properties.DefaultHeaderText);
			myContext.SetDefaultText("FooterText", m_properties.DefaultFooterText);
			myContext.SetDefaultText("CellText", m_properties.DefaultCellText);
			myContext.TitleGroupName = "AutomaticTitle";
			// Flattens three levels (columns, graph groups, graphs) into one list of input channel
			// ids, each paired with an empty string.
			var channels = m_properties.Channels.SelectMany(g => g.Channels).SelectMany(g => g.Channels).Select(g => (g.InputChannelId, string.Empty)).ToList();
			myContext.OverrideParent(channels);
			// At chart level the labels come from the ValueLabels passed to the constructor, not
			// from any series.
			myContext.OverrideParent(new LabelProvider(m_valueLabels, m_calendar, context));
			m_properties.Legend.ExpressionContext = myContext;
			// The header context is a child of the incoming context, not of myContext, so it lacks
			// the default texts and channel override set above.
			var headerContext = context.CreateChildContext();
			headerContext.SetDocumentData(WellKnownChartDocumentProperties.AutomaticColumnTitleMetadata, null);
			m_properties.HeaderDefaultExpressionContext = headerContext;
			return myContext;
		}

		/// <summary>
		/// Per-column group, built with the chart so that the column can fall back to chart-wide
		/// defaults.
		/// </summary>
		private sealed class ColumnDynamicTextGroup : IDynamicTextGroup
		{
			private readonly BarChartProperties m_chart;
			private readonly ColumnProperties m_columnProperties;
			private readonly SeriesCalendar m_calendar;

			public ColumnDynamicTextGroup(BarChartProperties chart, ColumnProperties columnProperties, SeriesCalendar calendar)
			{
				m_chart = chart;
				m_columnProperties = columnProperties;
				m_calendar = calendar;
				Initialize();
			}

			/// <summary>
			/// Called from the constructor; MemberNotNull tells the compiler Items and Children are
			/// set once this returns.
			/// </summary>
			[MemberNotNull(nameof(Items), nameof(Children))]
			private void Initialize()
			{
				var columnInformation = m_columnProperties.ColumnInformation;
				var children = m_columnProperties.Channels.Select(g => new GraphGroupDynamicTextGroup(g, m_calendar)).ToList();
				// Cell items come first and only when the column has cell text; the header and
				// footer items are always appended after them.
				var items = columnInformation.HasCellText
					? m_columnProperties.Cells.Channels.Select<CellProperties, IDynamicTextItem>(r => new CellTextDynamicTextItem(r)).ToList()
					: new List<IDynamicTextItem>(1);
				items.Add(new TextDynamicTextItem(m_columnProperties.Header, "HeaderText"));
				items.Add(new TextDynamicTextItem(m_columnProperties.Footer, "FooterText"));
				Items = items;
				Children = children;
			}

			public IEnumerable<IDynamicTextGroup> Children { get; private set; }
			public IEnumerable<IDynamicTextItem> Items { get; private set; }

			public IExpressionContext CreateContext(IExpressionContext context)
			{
				var myContext = context.CreateChildContext();
				// A column-level custom cell text replaces the chart default only for this column
				// and its descendants.
				myContext.SetDefaultText("CellText", m_columnProperties.UseCustomCellText ? m_columnProperties.DefaultCellText : m_chart.DefaultCellText);
				var channels = m_columnProperties.Channels.SelectMany(g => g.Channels).Select(g => (g.InputChannelId, string.Empty)).ToList();
				myContext.OverrideParent(channels);
				// Collects the series labels of every graph in the column, null for a graph
				// without a series, and reduces them with AllSameOrDefault using the language
				// comparer.
				var valueLabels = m_columnProperties.Channels.SelectMany(g => g.Channels).Select(g => g.Series?.Labels).AllSameOrDefault(ValueLabelLanguageComprarer.Default);
				myContext.OverrideParent(new LabelProvider(valueLabels, m_calendar, context));
				// Expressions under this context resolve titles through the AutomaticColumnTitle
				// group instead of the chart's AutomaticTitle.
				myContext.TitleGroupName = "AutomaticColumnTitle";
				myContext.SetDocumentData(WellKnownChartDocumentProperties.AutomaticColumnTitleMetadata, null);
				m_columnProperties.ExpressionContext = myContext;
				return myContext;
			}
		}

		/// <summary>
		/// Per-graph-group node; it either fans out to one child per graph or represents the whole
		/// group itself.
		/// </summary>
		private sealed class GraphGroupDynamicTextGroup : IGroupWithLegend
		{
			private readonly GraphGroupProperties m_graphGroupProperties;
			private readonly SeriesCalendar m_calendar;

			public GraphGroupDynamicTextGroup(GraphGroupProperties graphGroupProperties, SeriesCalendar calendar)
			{
				m_graphGroupProperties = graphGroupProperties;
				m_calendar = calendar;
				Initialize();
			}

			[MemberNotNull(nameof(Items), nameof(Children))]
			private void Initialize()
			{
				var groupInformation = m_graphGroupProperties.GroupInformation;
				// Three cases: legend per graph hands everything to child groups; a group in the
				// legend gets legend items; otherwise the legend and suffix items are ordinary
				// items.
				if (groupInformation.IsLegendPerGraph)
				{
					var children = m_graphGroupProperties.Channels.Select(g => new GraphDynamicTextGroup(g, m_calendar, groupInformation)).ToList();
					Children = children;
					Items = Array.Empty<IDynamicTextItem>();
				}
				else
				{
					Children = Array.Empty<IDynamicTextGroup>();
					if (groupInformation.IncludeInLegend)
					{
						// The group appears once in the legend, so its legend text and suffix go
						// to LegendItems and only the full description stays in Items.
						Items = new IDynamicTextItem[] { new FullDescriptionDynamicTextItem(m_graphGroupProperties) };
						LegendItems = new IDynamicTextItem[] { new LegendDynamicTextItem(m_graphGroupProperties), new LegendSuffixDynamicTextItem(m_graphGroupProperties) };
					}
					else
					{
						Items = new IDynamicTextItem[] { new LegendDynamicTextItem(m_graphGroupProperties), new LegendSuffixDynamicTextItem(m_graphGroupProperties), new FullDescriptionDynamicTextItem(m_graphGroupProperties) };
						LegendItems = Array.Empty<IDynamicTextItem>();
					}
				}
			}

			public IEnumerable<IDynamicTextGroup> Children { get; private set; }
			public IEnumerable<IDynamicTextItem> Items { get; private set; }
			public object Key => m_graphGroupProperties;
			public IReadOnlyCollection<IDynamicTextItem> LegendItems { get; private set; }

			public IExpressionContext CreateContext(IExpressionContext context)
			{
				var myContext = context.CreateChildContext();
				var channels = m_graphGroupProperties.Channels.Select(g => (g.InputChannelId, string.Empty)).ToList();
				myContext.OverrideParent(channels);
				var valueLabels = m_graphGroupProperties.Channels.Select(g => g.Series?.Labels).AllSameOrDefault(ValueLabelLanguageComprarer.Default);
				myContext.OverrideParent(new LabelProvider(valueLabels, m_calendar, context));
				// Only when the group itself is the single legend entry is the parent legend text
				// replaced with an empty array.
				if (m_graphGroupProperties.GroupInformation is { IsLegendPerGraph: false, IncludeInLegend: true })
				{
					myContext.OverrideParentLegendText(Array.Empty<string>());
				}

				return myContext;
			}
		}

		/// <summary>
		/// Leaf group for one graph, created only when its group uses a legend entry per graph.
		/// </summary>
		private sealed class GraphDynamicTextGroup : IGroupWithLegend
		{
			private readonly GraphProperties m_graphProperties;
			private readonly SeriesCalendar m_calendar;
			private readonly GraphGroupInformation m_groupInformation;

			public GraphDynamicTextGroup(GraphProperties graphProperties, SeriesCalendar calendar, GraphGroupInformation groupInformation)
			{
				m_graphProperties = graphProperties;
				m_calendar = calendar;
				m_groupInformation = groupInformation;
				Initialize();
			}

			[MemberNotNull(nameof(Items), nameof(Children), nameof(LegendItems))]
			private void Initialize()
			{
				Children = Array.Empty<IDynamicTextGroup>();
				// A graph gets a legend entry only if its group is in the legend and its legend
				// mode is not None.
				if (m_groupInformation is { IncludeInLegend: true } && m_graphProperties.LegendMode != TextMode.None)
				{
					// Legend and suffix items move to LegendItems here, as in the graph-group
					// case.
					Items = new IDynamicTextItem[] { new FullDescriptionDynamicTextItem(m_graphProperties) };
					LegendItems = new IDynamicTextItem[] { new LegendDynamicTextItem(m_graphProperties), new LegendSuffixDynamicTextItem(m_graphProperties) };
				}
				else
				{
					Items = new IDynamicTextItem[] { new LegendDynamicTextItem(m_graphProperties), new LegendSuffixDynamicTextItem(m_graphProperties), new FullDescriptionDynamicTextItem(m_graphProperties) };
					LegendItems = Array.Empty<IDynamicTextItem>();
				}
			}

			public IEnumerable<IDynamicTextGroup> Children { get; private set; }
			public IEnumerable<IDynamicTextItem> Items { get; private set; }
			public object Key => m_graphProperties;
			public IReadOnlyCollection<IDynamicTextItem> LegendItems { get; private set; }

			public IExpressionContext CreateContext(IExpressionContext context)
			{
				var myContext = context.CreateChildContext();
				// Narrows the channel list to this graph's own input channel.
				var channels = new List<(string, string)> { (m_graphProperties.InputChannelId, string.Empty) };
				myContext.OverrideParent(channels);
				// A graph with no series yields null labels, which makes LabelProvider fall back
				// to ordinal indexes on an ordinal calendar.
				var valueLabels = m_graphProperties.Series?.Labels;
				myContext.OverrideParent(new LabelProvider(valueLabels, m_calendar, context));
				return myContext;
			}
		}

		/// <summary>
		/// Item for one cell's text; Default mode reads the "CellText" default set by the nearest
		/// context.
		/// </summary>
		private sealed class CellTextDynamicTextItem : IDynamicTextItem
		{
			private readonly CellProperties m_cellProperties;

			public CellTextDynamicTextItem(CellProperties cellProperties)
			{
				m_cellProperties = cellProperties;
			}

			public string GetText(IExpressionContext context)
			{
				// Any mode other than Default or Custom yields an empty string.
				return m_cellProperties.TextMode switch
				{
					TextMode.Default => context.DefaultTexts["CellText"],
					TextMode.Custom => m_cellProperties.Text,
					_ => string.Empty
				};
			}

			public string TextOutput
			{
				get => m_cellProperties.TextOutput;
				set => m_cellProperties.TextOutput = value;
			}

			public ParsedText DynamicText { get; set; }

			public bool AlwaysEmptyIfError => false;

			public bool RemoveNewLines => false;

			public IExpressionContext CreateContext(IExpressionContext parentContext)
			{
				var myContext = parentContext.CreateChildContext();
				// The cell's point in time overrides the parent's for this cell's expressions
				// only.
				myContext.OverrideParent(m_cellProperties.PointInTime, true);
				m_cellProperties.ExpressionContext = myContext;
				return myContext;
			}
		}

		/// <summary>
		/// Item for a plain text block such as a title, subtitle, header or footer.
		/// </summary>
		private sealed class TextDynamicTextItem : IDynamicTextItem
		{
			private readonly TextProperties m_textProperties;
			private readonly string? m_defaultName;

			/// <summary>
			/// Without a default name, Default mode evaluates to an empty string.
			/// </summary>
			public TextDynamicTextItem(TextProperties textProperties)
			{
				m_textProperties = textProperties;
			}

			public TextDynamicTextItem(TextProperties textProperties, string defaultName)
			{
				m_textProperties = textProperties;
				m_defaultName = defaultName;
			}

			public string GetText(IExpressionContext context)
			{
				if (m_textProperties.TextMode == TextMode.Default)
				{
					// The name must match a key given to SetDefaultText in an enclosing context,
					// such as "MainTitle", "HeaderText" or "FooterText".
					return m_defaultName is not null ? context.DefaultTexts[m_defaultName] : string.Empty;
				}

				if (m_textProperties.TextMode == TextMode.Custom)
				{
					return m_textProperties.Text;
				}

				return string.Empty;
			}

			public string? TextOutput
			{
				get => m_textProperties.TextOutput;
				set => m_textProperties.TextOutput = value;
			}

			public bool AlwaysEmptyIfError => false;

			public bool RemoveNewLines => false;

			public ParsedText DynamicText { get; set; }

			/// <summary>
			/// No child context is made; the text is evaluated in the parent's context, which is
			/// also stored on the properties.
			/// </summary>
			public IExpressionContext CreateContext(IExpressionContext parentContext)
			{
				m_textProperties.ExpressionContext = parentContext;
				return parentContext;
			}
		}

		private sealed class CopyrightDynamicTextItem : IDynamicTextItem
		{
			private readonly TextProperties m_textProperties;
			private readonly CopyrightProperties m_copyrightTemplate;

			public CopyrightDynamicTextItem(TextProperties textProperties, CopyrightProperties copyrightTemplate)
			{
				m_textProperties = textProperties;
				m_copyrightTemplate = copyrightTemplate;
			}

			public string GetText(IExpressionContext context)
			{
				// Any mode other than Default uses the custom text, including modes that yield
				// empty text elsewhere.
				return m_textProperties.TextMode == TextMode.Default ? m_copyrightTemplate.Text : m_textProperties.Text;
			}

			public string TextOutput
			{
				get => m_textProperties.TextOutput;
				set
				{
					m_textProperties.TextOutput = value;
					m_copyrightTemplate.TextOutput = value;
				}
			}

			public bool AlwaysEmptyIfError => false;

			public bool RemoveNewLines => false;

			public ParsedText DynamicText { get; set; }

			/// <summary>
			/// Both properties objects get the same parent context, matching the shared TextOutput.
			/// </summary>
			public IExpressionContext CreateContext(IExpressionContext parentContext)
			{
				m_textProperties.ExpressionContext = parentContext;
				m_copyrightTemplate.ExpressionContext = parentContext;
				return parentContext;
			}
		}

		/// <summary>
		/// Legend entry text for one graph or graph group, backed by LegendText.
		/// </summary>
		private sealed class LegendDynamicTextItem : IDynamicTextItem
		{
			private readonly GraphProperties m_graphProperties;

			public LegendDynamicTextItem(GraphProperties graphProperties)
			{
				m_graphProperties = graphProperties;
			}

			public string GetText(IExpressionContext context)
			{
				// Example: LegendMode Default returns the "LegendText" default, which the chart
				// context sets from DefaultLegendText.
				return m_graphProperties.LegendMode switch
				{
					TextMode.Default => context.DefaultTexts["LegendText"],
					TextMode.Custom => m_graphProperties.CustomLegendText,
					_ => string.Empty
				};
			}

			public string TextOutput
			{
				get => m_graphProperties.LegendText;
				set => m_graphProperties.LegendText = value;
			}

			public bool AlwaysEmptyIfError => true;

			public bool RemoveNewLines => true;

			public ParsedText DynamicText { get; set; }

			public IExpressionContext CreateContext(IExpressionContext parentContext)
			{
				// A child context is created so the legend-text override applies to this item
				// only.
				var myContext = parentContext.CreateChildContext();
				myContext.OverrideParentLegendText(null);
				m_graphProperties.ExpressionContext = myContext;
				return myContext;
			}
		}

		/// <summary>
		/// Item for a graph's full description, backed by FullDescription.
		/// </summary>
		private sealed class FullDescriptionDynamicTextItem : IDynamicTextItem
		{
			private readonly GraphProperties m_graphProperties;

			public FullDescriptionDynamicTextItem(GraphProperties graphProperties)
			{
				m_graphProperties = graphProperties;
			}

			public string GetText(IExpressionContext context)
			{
				// Always the same expression, whatever the graph's text modes.
				return "{s .FullDescription}";
			}

			public string TextOutput
			{
				get => m_graphProperties.FullDescription;
				set => m_graphProperties.FullDescription = value;
			}

			public bool AlwaysEmptyIfError => true;

			public bool RemoveNewLines => true;

			public ParsedText DynamicText { get; set; }

			/// <summary>
			/// The parent context is reused and stored on the graph properties.
			/// </summary>
			public IExpressionContext CreateContext(IExpressionContext parentContext)
			{
				m_graphProperties.ExpressionContext = parentContext;
				return parentContext;
			}
		}

		/// <summary>
		/// Suffix appended to a legend entry, taken from the "LegendSuffix" default set by the
		/// chart context.
		/// </summary>
		private sealed class LegendSuffixDynamicTextItem : IDynamicTextItem
		{
			private readonly GraphProperties m_graphGroupProperties;

			public LegendSuffixDynamicTextItem(GraphProperties graphGroupProperties)
			{
				m_graphGroupProperties = graphGroupProperties;
			}

			public string GetText(IExpressionContext context)
			{
				return context.DefaultTexts["LegendSuffix"];
			}

			public string TextOutput
			{
				get => m_graphGroupProperties.LegendSuffix;
				set => m_graphGroupProperties.LegendSuffix = value;
			}

			public ParsedText DynamicText { get; set; }

			public bool AlwaysEmptyIfError => true;

			public bool RemoveNewLines => true;

			public IExpressionContext CreateContext(IExpressionContext parentContext)
			{
				var myContext = parentContext.CreateChildContext();
				// AutomaticTitle and AutomaticColumnTitle are disabled in the suffix context, each
				// with its own message.
				myContext.AddDisabledProperty("AutomaticTitle", "AutomaticTitle cannot be used in legend suffix.");
				myContext.AddDisabledProperty("AutomaticColumnTitle", "AutomaticColumnTitle cannot be used in legend suffix.");
				myContext.OverrideParentLegendText(null);
				return myContext;
			}
		}

		/// <summary>
		/// Supplies the "Label" property to expressions; its values depend on the calendar
		/// frequency and on whether value labels exist.
		/// </summary>
		private sealed class LabelProvider : ICustomValueProvider
		{
			private const string Label = "Label";
			private const string OrdinalDescription = "Either value label or ordinal";
			private const string Description = "The date";
			private readonly ValueLabels m_valueLabels;
			private readonly SeriesCalendar m_calendar;
			private readonly IExpressionContext m_expressionContext;

			public LabelProvider(ValueLabels valueLabels, SeriesCalendar calendar, IExpressionContext expressionContext)
			{
				m_valueLabels = valueLabels;
				m_calendar = calendar;
				m_expressionContext = expressionContext;
			}

			public bool IsOverride => false;

			/// <summary>
			/// A new dictionary is built on each read; the key is "LABEL" and only the description
			/// differs between ordinal and dated calendars.
			/// </summary>
			public IDictionary<string, DocumentPropertyMetadata> AllProperties
			{
				get
				{
					if (m_calendar.Frequency == SeriesCalendarFrequency.Ordinal)
					{
						return new Dictionary<string, DocumentPropertyMetadata>
						{
							{ "LABEL", new DocumentPropertyMetadata(Label, OrdinalDescription, TypeCode.String, false) }
						};
					}

					return new Dictionary<string, DocumentPropertyMetadata>
					{
						{ "LABEL", new DocumentPropertyMetadata(Label, Description, TypeCode.String, false) }
					};
				}
			}

			/// <summary>
			/// The name is upper-cased before comparing, so "label", "Label" and "LABEL" all match;
			/// any other name returns false with a default tuple.
			/// </summary>
			public bool TryGetValue(string propertyName, out (string key, string value, object forcedValue) value)
			{
				if (propertyName.ToUpperInvariant() == "LABEL")
				{
					// Ordinal calendars use value labels when present and plain indexes otherwise;
					// every other frequency maps the index to a date.
					if (m_calendar.Frequency == SeriesCalendarFrequency.Ordinal)
					{
						if (m_valueLabels is not null)
						{
							value = (Label, OrdinalDescription, new ValueLabelProperty(m_valueLabels, m_expressionContext));
						}
						else
						{
							value = (Label, OrdinalDescription, new OrdinalIndexProperty());
						}
					}
					else
					{
						value = (Label, Description, new DateIndexProperty(m_calendar));
					}

					return true;
				}

				value = default;
				return false;
			}
		}

		private sealed class ValueLabelProperty : ICustomIndexedProperty
		{
			private readonly ValueLabels m_labels;
			private readonly IExpressionContext m_expressionContext;

			public ValueLabelProperty(ValueLabels labels, IExpressionContext expressionContext)
			{
				m_labels = labels;
				m_expressionContext = expressionContext;
			}

			public TypeCode PropertyType => TypeCode.String;

			/// <summary>
			/// Each index gives a one-element string array holding the label's full description in
			/// the context's output culture and data language.
			/// </summary>
			public object this[int index] => new[] { m_labels.GetFullDescription(index, m_expressionContext.OutputCulture, m_expressionContext.FrequencyLanguageProvider, m_expressionContext.DataLanguage) };
		}

		private sealed class OrdinalIndexProperty : ICustomIndexedProperty
		{
			public TypeCode PropertyType => TypeCode.Int32;

			/// <summary>
			/// Example: index 3 returns an int array holding 3.
			/// </summary>
			public object this[int index] => new[] { index };
		}

		private sealed class DateIndexProperty : ICustomIndexedProperty
		{
			private readonly SeriesCalendar m_calendar;

			public DateIndexProperty(SeriesCalendar calendar)
			{
				m_calendar = calendar;
			}

			public TypeCode PropertyType => TypeCode.DateTime;

			public object this[int index]
			{
				get
				{
					// Each index gives a one-element array holding the date the calendar assigns
					// to that index.
					var date = m_calendar.GetTimeFromIndex(index);
					return new[] { date };
				}
			}
		}
	}
}
