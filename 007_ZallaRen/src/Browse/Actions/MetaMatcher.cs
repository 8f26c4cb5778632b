using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;
using ZallaRen.DataSeries;

namespace ZallaRen.Browse.Actions
{
    /// <summary>
    /// Which entities a template or macro applies to, as its definition stores it (DataContract
    /// XML): every condition must hold. A condition names an attribute and the values allowed
    /// for it (any value when none are given); a path "Attribute.Other" reads Other on the entity
    /// that Attribute names, which only the asynchronous match can load.
    /// </summary>
    [DataContract(Name = "MetaMatcher", Namespace = Namespace)]
    public sealed class MetaMatcher
    {
        public const string Namespace = "http://schemas.garderen.eu/2009/metamatcher";

        [DataMember(Order = 0)]
        public List<MetaMatchCondition> Conditions { get; set; } = new();

        public bool DoMetaAttributesMatch(MetaAttributeCollection metaAttributes) =>
            (Conditions ?? new()).All(c => !c.Attribute.Contains('.') && c.IsMatch(metaAttributes, c.Attribute));

        public async Task<bool> DoMetaAttributesMatchAsync(MetaAttributeCollection metaAttributes, IEntityCatalog entityCatalog)
        {
            foreach (var condition in Conditions ?? new())
            {
                var path = condition.Attribute.Split('.', 2);
                var meta = metaAttributes;
                if (path.Length == 2)
                {
                    if (!metaAttributes.TryGetFirstValue(path[0], out string reference))
                    {
                        return false;
                    }

                    var entity = await entityCatalog.LoadEntitiesAsync(new[] { new ItemRequest(reference) }, CalculationContext.RootInstance, CancellationToken.None).Single().ConfigureAwait(false);
                    if (entity.DownloadError != null)
                    {
                        return false;
                    }

                    meta = entity.Data.MetaAttributes;
                }

                if (!condition.IsMatch(meta, path[^1]))
                {
                    return false;
                }
            }

            return true;
        }
    }

    [DataContract(Name = "Condition", Namespace = MetaMatcher.Namespace)]
    public sealed class MetaMatchCondition
    {
        [DataMember(Order = 0)]
        public string Attribute { get; set; } = string.Empty;

        [DataMember(Order = 1)]
        public List<string> Values { get; set; } = new();

        internal bool IsMatch(MetaAttributeCollection metaAttributes, string attribute) =>
            metaAttributes.TryGetValues(attribute, out var values) &&
            (Values == null || Values.Count == 0 || values.Any(v => Values.Contains(v?.ToString() ?? string.Empty, System.StringComparer.OrdinalIgnoreCase)));
    }
}
