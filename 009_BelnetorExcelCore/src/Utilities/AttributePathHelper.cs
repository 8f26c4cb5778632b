using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common.Entities;
using ZallaRen.Communication.Entity;
using ZallaRen.Communication.Search;

namespace Belnetor.Excel.Core.Utilities
{
    /// <summary>
    /// Attribute paths (such as "Issuer.Country") in what the add-in writes to cells: the heading of
    /// a path, and the text of the values that the relative reference resolver finds at its end.
    /// </summary>
    public static class AttributePathHelper
    {
        /// <summary>
        /// The descriptions of the path's attributes, joined as the path joins their ids; false when a
        /// part of the path is no known attribute.
        /// </summary>
        public static bool TryGetAttributePathDescription(IDictionaryAttributeCollection attributeCollection, string attributePath, [NotNullWhen(true)] out string? description)
        {
            var descriptions = new List<string>();
            foreach (var id in attributePath.Split('.'))
            {
                if (!attributeCollection.TryGetValue(id, out var definition))
                {
                    description = null;
                    return false;
                }

                descriptions.Add(definition.Description);
            }

            description = string.Join(".", descriptions);
            return true;
        }

        /// <summary>
        /// The values one after the other, separated by a comma: an entity by its title, any other
        /// value in the presentation of its attribute (the description of a list value).
        /// </summary>
        public static async Task<string> GetProperMetadataValue(ITitleGenerator titleGenerator, IEnumerable<ResolveAttributePathResult> results)
        {
            var texts = new List<string>();
            foreach (var result in results)
            {
                texts.Add(result.Value is IEntity entity
                    ? await titleGenerator.GetTitleForEntity(entity, new HashSet<string>(), CancellationToken.None).ConfigureAwait(false)
                    : await result.Definition.GetValuePresentationText(result.Value, CancellationToken.None).ConfigureAwait(false));
            }

            return string.Join(", ", texts.Where(text => !string.IsNullOrEmpty(text)));
        }
    }
}
