/*
 * Represents entity references found through a dictionary attribute. Formatting produces titles
 * generated for each entity. Property access resolves FullDescription or hands any other name to
 * EntityProperty, which gets the attribute and definition sources, the catalog and the logger.
 * ListProperties offers FullDescription and then each attribute that the entity definitions and
 * the attribute collection leave visible. Annotate sets only the definition's id and comment.
 */
using ZallaRen.Common.Entities;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ZallaRen.Analytics.DynamicText.Properties;
using ZallaRen.Communication.Entity;
using ZallaRen.DataSeries;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;

namespace ZallaRen.Analytics.DynamicText.PropertyValues
{
	internal sealed class EntityValue : PropertyValue
	{
		private readonly DictionaryAttributeDefinition m_definition;
		private readonly IReadOnlyCollection<(IEntity entity, string title)> m_value;
		private readonly IExpressionContext m_context;
		private readonly ITitleGenerator m_titleGenerator;
		private readonly IDictionaryAttributeCollectionSource m_attributeSource;
		private readonly IEntityDefinitionCollectionSource m_definitionSource;
		private readonly IEntityCatalog m_entityCatalog;
		private readonly ILogger m_logger;

		public EntityValue(Expression expression, DictionaryAttributeDefinition definition, IReadOnlyCollection<(IEntity entity, string title)> value, IExpressionContext context, ITitleGenerator titleGenerator, IDictionaryAttributeCollectionSource attributeSource, IEntityDefinitionCollectionSource definitionSource, IEntityCatalog entityCatalog, ILogger logger) : base(expression)
		{
			m_definition = definition;
			m_value = value;
			m_context = context;
			m_titleGenerator = titleGenerator;
			m_attributeSource = attributeSource;
			m_definitionSource = definitionSource;
			m_entityCatalog = entityCatalog;
			m_logger = logger;
		}

		public override TypeCode ResultType => TypeCode.String;

		public override Task<PropertyValue> TryGetPropertyValue(DynamicTextParser.PropertyContext propertyContext, CachePreference cachePreference, CancellationToken cancellationToken)
		{
			// With no PROPERTY token the result is null and, unlike CustomValue, no error is
			// reported.
			string property = propertyContext.PROPERTY()?.Symbol.Text;
			if (property == null)
			{
				return Task.FromResult<PropertyValue>(null);
			}

			Property prop;
			// The match ignores case, so "fullDescription" also selects the full description.
			if (property.ToUpperInvariant() == "FULLDESCRIPTION")
			{
				prop = new FullDescriptionProperty<IEntity>(m_value, this.Expression, m_context, propertyContext, m_titleGenerator);
			}
			else
			{
				// Every other name goes to EntityProperty, which uses PrimaryName as the entity's
				// name selector.
				prop = new EntityProperty<IEntity>(m_value, this.Expression, m_context, propertyContext, property, e => e.PrimaryName, m_titleGenerator, m_attributeSource, m_definitionSource, m_entityCatalog, m_logger);
			}

			return prop.TryGetValue(cachePreference, cancellationToken);
		}

		public async override Task<IReadOnlyCollection<string>> FormatValue(IExpressionContext context, bool ignoreFormatErrors, CancellationToken cancellationToken)
		{
			// Titles are regenerated from the entity type and meta attributes in the context's
			// data language, ignoring the stored title. They are produced together and
			// deduplicated.
			return (await Task.WhenAll(m_value.Select(t => m_titleGenerator.GetTitleForEntity(t.entity.EntityType, t.entity.MetaAttributes, null, context.DataLanguage, cancellationToken))).ConfigureAwait(false)).Distinct().ToList();
		}

		public override Task Annotate(Annotation annotation, CancellationToken cancellationToken)
		{
			annotation.PropertyName = m_definition.Id;
			annotation.PropertyComment = m_definition.Comment;
			// Unlike AttributeValue, this sets no sample comment and completes at once.
			return Task.FromResult(false);
		}

		public async override Task<IReadOnlyCollection<(string, string, string)>> ListProperties(CancellationToken cancellationToken)
		{
			// FullDescription is always offered first, even when there are no entities.
			List<(string, string, string)> properties = new List<(string, string, string)>() { ("FullDescription", "Full description", null) };
			IDictionaryAttributeCollection attributes = await m_attributeSource.AttributeCollectionAsync.ConfigureAwait(false);
			EntityDefinitionCollection definitions = await m_definitionSource.EntityDefinitionCollectionAsync.ConfigureAwait(false);
			// Collects the meta-attribute keys of all entities, drops keys hidden by each entity's
			// type definition, then deduplicates and sorts them.
			foreach (string key in m_value.Select(e => e.Item1).SelectMany(e => e.MetaAttributes.Where(p => !definitions[e.EntityType].HiddenAttributes.Contains(p.Key)).Select(v => v.Key)).Distinct().OrderBy(v => v))
			{
				// A key is listed only if the attribute collection knows it and does not hide it
				// from users; unknown keys are dropped.
				if (attributes.TryGetValue(key, out DictionaryAttributeDefinition value) && !value.IsHiddenFromUser)
				{
					properties.Add((key, value.Description, value.Comment));
				}
			}
			return properties;
		}
	}
}
