using System.Collections.Generic;

namespace ZallaRen.Communication.Entity
{
    /// <summary>
    /// One entity type of the data server (TimeSeries, Company, ...): the attributes that make its
    /// titles, the ones hidden from users and the ones that are calculated on the client.
    /// </summary>
    public sealed class EntityDefinition
    {
        public EntityDefinition(string typeName, string serverId, string description, IReadOnlyList<string> titleAttributes, IReadOnlyCollection<string> hiddenAttributes = null, IReadOnlyCollection<string> calculationAttributes = null, bool isClientSide = false,
            bool isHiddenFromUser = false, string defaultPresentationTemplate = null)
        {
            IsHiddenFromUser = isHiddenFromUser;
            DefaultPresentationTemplate = defaultPresentationTemplate;
            TypeName = typeName;
            ServerId = serverId;
            Description = description;
            TitleAttributes = titleAttributes ?? new List<string>();
            HiddenAttributes = new HashSet<string>(hiddenAttributes ?? new List<string>());
            CalculationAttributes = new HashSet<string>(calculationAttributes ?? new List<string>());
            IsClientSide = isClientSide;
        }

        public string TypeName { get; }

        public string Id => TypeName;

        public string ServerId { get; }

        public string Description { get; }

        public IReadOnlyList<string> TitleAttributes { get; }

        public IReadOnlySet<string> HiddenAttributes { get; }

        public IReadOnlySet<string> CalculationAttributes { get; }

        public bool IsClientSide { get; }

        /// <summary>
        /// An entity type that users do not see by name (in macros, for one).
        /// </summary>
        public bool IsHiddenFromUser { get; }

        /// <summary>
        /// The template that presents an entity of this type when no other is named.
        /// </summary>
        public string DefaultPresentationTemplate { get; }

        public override string ToString() => TypeName;
    }
}
