/*
 * Resolves an untyped attributes object into an array of name/value string pairs.
 */
using ZallaRen.Collections;

namespace Belnetor.EViews.Infrastructure
{
    public interface IEViewsAttributeResolver
    {
        Pair<string, string>[] Resolve(object attributes);
    }
}
