using System;
using System.Xml.Linq;

using ZallaRen.Communication.Entity;
using ZallaRen.Common.Entities;
using ZallaRen.DataSeries;
using JetBrains.Annotations;

namespace ZallaRen.Analytics.Providers.Excel
{
    /// <summary>
    /// Provides a <see cref="IEntityData"/> implementation for Excel ranges.
    /// </summary>
    public sealed class ExternalProviderEntity : IEntityData
    {
        #region Fields

        private readonly ExcelSeriesDefinition m_entity;
        private readonly MetaAttributeCollection m_attributes;

        #endregion
        #region Constructors

        /// <summary>
        /// Initializes an instance of <see cref="ExternalProviderEntity"/>
        /// </summary>
        /// <param name="entity">The <see cref="ExcelSeriesDefinition"/> to use.</param>
        /// <param name="provider">The <see cref="ISeriesProvider"/> used while creating this entity.</param>
        public ExternalProviderEntity(
            ExcelSeriesDefinition entity,
            ISeriesProvider provider)
        {
            // The provider is checked before the entity, so when both are null the provider error
            // is the one thrown.
            provider.ThrowIfNull(nameof(provider)); // this really is a null pointer exception if it happens because it denotes a programming mistake

            m_entity = entity ?? throw new ArgumentNullException(nameof(entity));

            // The initializer layers "EntityType" and "PrimName" over the definition's attributes,
            // and "PrimName" gets the provider-prefixed name.
            var newAttributes = new MetaAttributeCollection(entity.MetaAttributes, false) // no need to make a deep copy because we only add an attribute and overwrite the primary name.
            {
                { "EntityType", "TimeSeries" },
                { "PrimName", SeriesCatalog.MakeSeriesNameWithPrefix(m_entity.PrimaryName, provider) }
            };
            // The collection is sealed before it is stored, so nothing that reads it through
            // IEntityContent.MetaAttributes can change the shared attribute set.
            newAttributes.MakeReadOnly();
            m_attributes = newAttributes;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the primary name of the entity (excl. the prefix and postfix of the source).
        /// </summary>
        /// <value>The primary name.</value>
        public string PrimaryName
        {
            // This returns the "PrimName" value written in the constructor, which is the output of
            // MakeSeriesNameWithPrefix and not m_entity.PrimaryName.
            get { return m_attributes.GetFirstValue<string>("PrimName"); }
        }

        /// <summary>
        /// Gets the type of the entity. The content is defined by the source that implements this interface.
        /// </summary>
        /// <value>The type of the entity.</value>
        public string EntityType
        {
            // This reads the definition's own type, not the "EntityType" attribute added in the
            // constructor.
            get { return m_entity.EntityType; }
        }
        #endregion

        #region ExplicitImplementations
        MetaAttributeCollection IEntityContent.MetaAttributes
        {
            get { return m_attributes; }
        }

        /// <summary>
        /// A range entity never carries an XML payload.
        /// </summary>
        XContainer IEntityData.Payload
        {
            get { return null; }
        }

        /// <summary>
        /// A range entity never has a server id.
        /// </summary>
        int? IEntityData.ServerId
        {
            get { return null; }
        }

        #endregion
    }
}
