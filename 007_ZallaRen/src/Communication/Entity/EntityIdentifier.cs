using ZallaRen.Common;
using ZallaRen.Common.Entities;

namespace ZallaRen.Communication.Entity
{
    /// <summary>
    /// The name and type of an entity, and for a series the revision to use, without its content.
    /// </summary>
    public class EntityIdentifier : IEntityIdentifier
    {
        public EntityIdentifier(string primaryName, string entityType, Revision? revision = null)
        {
            PrimaryName = primaryName;
            EntityType = entityType;
            Revision = revision;
        }

        public string PrimaryName { get; }

        public string EntityType { get; }

        /// <summary>
        /// The revision of the series, or null for the head revision.
        /// </summary>
        public Revision? Revision { get; }

        public static EntityIdentifier TimeSeries(string primaryName, Revision? revision = null) =>
            new EntityIdentifier(primaryName, WellKnownEntityTypeNames.TimeSeries, revision);

        public static EntityIdentifier List(string primaryName) =>
            new EntityIdentifier(primaryName, WellKnownEntityTypeNames.List);
    }
}
