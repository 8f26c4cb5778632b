using ZallaRen.Common;
using ZallaRen.Common.Entities;

namespace ZallaRen.DataRelease
{
    /// <summary>
    /// A data release (an entity of type Release): its name and its meta attributes, such as the
    /// time of its next release event.
    /// </summary>
    public sealed class Release : IEntity
    {
        public Release(IEntity entity)
        {
            PrimaryName = entity.PrimaryName;
            MetaAttributes = entity.MetaAttributes;
        }

        public string PrimaryName { get; }

        public MetaAttributeCollection MetaAttributes { get; }

        public string EntityType => WellKnownEntityTypeNames.Release;
    }
}
