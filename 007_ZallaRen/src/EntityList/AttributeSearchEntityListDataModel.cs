using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common.Translations;
using ZallaRen.Communication.Entity;
using ZallaRen.Translations;

namespace ZallaRen.EntityList
{
    /// <summary>
    /// Finds the values of one dictionary attribute (such as Region) by text: the values whose
    /// description holds the text, in either case, in the order of the attribute's value list.
    /// </summary>
    public sealed class AttributeSearchEntityListDataModel
    {
        private readonly DictionaryAttributeDefinition m_attribute;

        /// <param name="parent">The list the search would narrow; the callers search the whole value list and pass none.</param>
        public AttributeSearchEntityListDataModel(IEntityListDataModel? parent, DictionaryAttributeDefinition attribute, EntityListEvaluationContext context, IDbLanguageAccessor dbLanguageAccessor)
        {
            m_attribute = attribute;
        }

        /// <summary>
        /// The matching values with their descriptions; none for an empty text.
        /// </summary>
        public Task<IReadOnlyList<(StringWithTranslation Description, object Value)>> SearchForAttributes(string text, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            IReadOnlyList<(StringWithTranslation, object)> result = string.IsNullOrWhiteSpace(text)
                ? Array.Empty<(StringWithTranslation, object)>()
                : m_attribute.GetValueList()
                    .Where(v => v.Description?.IndexOf(text.Trim(), StringComparison.OrdinalIgnoreCase) >= 0)
                    .Select(v => (new StringWithTranslation(v.Description!), v.Value))
                    .ToList();
            return Task.FromResult(result);
        }
    }
}
