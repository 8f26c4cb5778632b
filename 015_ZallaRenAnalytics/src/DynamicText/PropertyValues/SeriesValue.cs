/*
 * Represents the series channels of a metadata expression and maps a property name onto a concrete
 * Property, whose TryGetValue supplies the result. The name comes from the property token,
 * defaults to Value, and is matched regardless of case. Unknown names fall through to an entity
 * attribute lookup. FullDescription and attribute lookups first require every channel to be free
 * of errors, while the other properties receive the channel list unchanged. ListProperties builds
 * the names offered for these channels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Analytics.DynamicText.Expressions;
using ZallaRen.Analytics.DynamicText.Properties;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using ZallaRen.DataSeries;
using Antlr4.Runtime;
using Antlr4.Runtime.Tree;

namespace ZallaRen.Analytics.DynamicText.PropertyValues
{
	internal sealed class SeriesValue : PropertyValue
	{
		/// <summary>
		/// Each channel pairs series data with a comment string, which calendar-based properties
		/// pass on as the format group.
		/// </summary>
		private readonly IReadOnlyCollection<(SeriesData,
												 string)>   m_channels;

		private readonly MetadataExpression                 m_expression;
		private readonly IExpressionContext                 m_context;
		private readonly PlaceholderValue?                  m_placeholder;
		private readonly ITitleGenerator                    m_titleGenerator;
		private readonly IDictionaryAttributeCollectionSource m_attributeSource;
		private readonly IEntityDefinitionCollectionSource  m_entitySource;
		private readonly IEntityCatalog                     m_entityCatalog;
		private readonly ILogger                            m_logger;

		public SeriesValue(IReadOnlyCollection<(SeriesData,
												string)>        channels,
							MetadataExpression                  expression,
							IExpressionContext                  context,
							PlaceholderValue?                   placeholder,
							ITitleGenerator                     titleGenerator,
							IDictionaryAttributeCollectionSource attributeSource,
							IEntityDefinitionCollectionSource   entitySource,
							IEntityCatalog                      entityCatalog,
							ILogger                             logger) : base(expression)
		{
			m_channels       = channels;
			m_expression     = expression;
			m_context        = context;
			m_placeholder    = placeholder;
			m_titleGenerator = titleGenerator;
			m_attributeSource= attributeSource;
			m_entitySource   = entitySource;
			m_entityCatalog  = entityCatalog;
			m_logger         = logger;
		}
		
		public override TypeCode ResultType => TypeCode.Empty;

		public override Task<PropertyValue?> TryGetPropertyValue(DynamicTextParser.PropertyContext? propertyContext,
																 CachePreference                   cachePreference,
																 CancellationToken                 cancellationToken)
		{
			// With no property token, or no context at all, the name defaults to Value and
			// resolves through ValueProperty.
			string propertyName = propertyContext?.PROPERTY()?.Symbol.Text ?? "Value";
			Property property;

			// ToUpperInvariant makes the match case-insensitive, so "date" and "Date" both select
			// DateProperty.
			switch (propertyName.ToUpperInvariant())
			{
				case "GRAPHTEXT":
					property = new GraphTextProperty(m_channels, m_expression, m_context, propertyContext, m_titleGenerator);

					break;

				case "LEGENDTEXT":
					property= new LegendTextProperty(m_expression, m_context, propertyContext, m_placeholder);

					break;

				case "VALUE":
					property= new ValueProperty(m_channels, m_expression, m_context, propertyContext);

					break;

				case "DATE":
					property = new DateProperty(m_channels, m_expression, m_context, propertyContext);

					break;

				case "ORDINAL":
					property = new OrdinalProperty(m_channels, m_expression, m_context, propertyContext);

					break;

				case "VALUELABEL":
					property = new ValueLabelProperty(m_channels, m_expression, m_context, propertyContext);

					break;

				case "FULLDESCRIPTION":
					// Any error channel reports its description and makes the whole lookup return
					// null.
					if (!TryGetEntities(propertyContext, m_channels, out var entities))
					{
						return Task.FromResult<PropertyValue?>(null);
					}

					property = new FullDescriptionProperty<Series>(entities, m_expression, m_context, propertyContext, m_titleGenerator);

					break;

				case "ANALYSESDESCRIPTION":
					property = new AnalysesDescriptionProperty(m_channels, m_expression, m_context, propertyContext);
					
					break;

				case "LISTDESCRIPTION":
					property = new ListDescriptionProperty(m_channels, m_expression, m_context, propertyContext);
						
					break;

				default:
					// Any other name is treated as an entity attribute of the series. The display
					// name falls back from PrimaryName to the description of the channel holding
					// that same series.
					if (!TryGetEntities(propertyContext, m_channels, out var entities2))
					{
						return Task.FromResult<PropertyValue?>(null);
					}

					property = new EntityProperty<Series>(entities2, m_expression, m_context, propertyContext,
															propertyName,
															series => series.PrimaryName ??
																		m_channels.First(c => c.Item1.Series == series).Item1.Description,
															m_titleGenerator,
															m_attributeSource, m_entitySource, m_entityCatalog,
															m_logger);

					break;
			}

			return property.TryGetValue(cachePreference, cancellationToken);
		}

		/// <summary>
		/// Calling this throws InvalidOperationException, so a SeriesValue must be resolved to a
		/// property value through TryGetPropertyValue before formatting.
		/// </summary>
		public override Task<IReadOnlyCollection<string>> FormatValue(IExpressionContext context,
																   bool               ignoreFormatErrors,
																   CancellationToken  cancellationToken) =>
			throw new InvalidOperationException("Should never be the result.");

		/// <summary>
		/// Collects each channel's series with its comment, in channel order, and stops at the
		/// first error channel. That channel's description is reported at the property token, or
		/// with no token when there is no context, and the method returns false with null entities.
		/// </summary>
		private bool TryGetEntities( DynamicTextParser.PropertyContext?       propertyContext,
									 IReadOnlyCollection<(SeriesData, string)> channels,
									 out IReadOnlyCollection<(Series series, string comment)>? entities)
		{
			var filteredEntities = new List<(Series series, string comment)>(channels.Count);

			foreach ((var channel, string comment) in channels)
			{
				if (channel.IsError)
				{
					ReportError(channel.Description, propertyContext?.PROPERTY().Symbol);
					entities = null;

					return false;
				}

				filteredEntities.Add((channel.Series, comment));
			}

			entities = filteredEntities;

			return true;
		}

		public override async Task<IReadOnlyCollection<(string name, string description, string? comment)>> ListProperties(
			CancellationToken cancellationToken)
		{
			// Channels without a series are left out of label and attribute discovery.
			var series = m_channels.Select(c => c.Item1.Series).Where(s => s != null).ToList()!;
			// The fixed entries come in this order: GraphText; LegendText when the context has
			// legend text; Value; Ordinal or Date by calendar frequency, or neither without a
			// calendar; ValueLabel when any series has labels; then FullDescription and
			// AnalysesDescription.
			var properties = new List<(string name, string description, string? comment)>(1)
							{
								("GraphText", "Graph text", null)
							};

			if (m_context.LegendText != null)
			{
				properties.Add(("LegendText", "Legend text", null));
			}

			properties.Add(("Value", "Value", null));

			if (m_context.Calendar != null)
			{
				if (m_context.Calendar.Frequency == SeriesCalendarFrequency.Ordinal)
				{
					properties.Add(("Ordinal", "Ordinal", null));
				}
				else
				{
					properties.Add(("Date", "Date", null));
				}
			}

			if (series.Any(s => s.Labels != null))
			{
				properties.Add(("ValueLabel", "Value labels", null));
			}

			// These two positions are kept so a matching attribute definition can replace the
			// entry in place instead of adding a duplicate. For example, a non-ordinal calendar
			// with no legend text or labels puts FullDescription at 3 and AnalysesDescription at
			// 4.
			int fullDescriptionIndex = properties.Count;
			properties.Add(("FullDescription", "Full description", null));

			int analysesDescriptionIndex = properties.Count;
			properties.Add(("AnalysesDescription", "Analyses description", null));

			var attributes = await m_attributeSource.AttributeCollectionAsync.ConfigureAwait(false);
			var entityDefinitions = await m_entitySource.EntityDefinitionCollectionAsync.ConfigureAwait(false);
			// Attribute keys hidden by the TimeSeries entity definition are never offered.
			var definition = entityDefinitions["TimeSeries"];

			// Keys are gathered from all series, de-duplicated and sorted, so the extra attributes
			// follow the fixed entries in key order.
			foreach (string attribute in series.SelectMany(e => e.MetaAttributes)
										.Where(p => !definition.HiddenAttributes.Contains(p.Key))
										.Select(v => v.Key)
										.Distinct()
										.OrderBy(v => v))
			{
				// Keys without a definition in the attribute collection, or whose definition is
				// hidden from users, are skipped.
				if (attributes.TryGetValue(attribute, out var def) && !def.IsHiddenFromUser)
				{
					if (attribute == "FullDescription")
					{
						properties[fullDescriptionIndex] = (attribute, def.Description, def.Comment);
					}
					else if (attribute == "AnalysesDescription")
					{
						properties[analysesDescriptionIndex] = (attribute, def.Description, def.Comment);
					}
					else
					{
						properties.Add((attribute, def.Description, def.Comment));
					}
				}
			}

			return properties;
		}
	}
}
