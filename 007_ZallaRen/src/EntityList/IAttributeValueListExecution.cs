/*
 * Resolves attribute values asynchronously within an evaluation context, returning them with a
 * cached flag alongside; cancellation is honoured through the token.
 */
using ZallaRen.Communication.Entity;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ZallaRen.EntityList
{
    public interface IAttributeValueListExecution
    {
        Task<(IReadOnlyList<DictionaryAttributeValue> attributeValues, bool cached)> GetListOfAttributeValues(EntityListEvaluationContext context, CancellationToken cancellationToken);
    }
}
