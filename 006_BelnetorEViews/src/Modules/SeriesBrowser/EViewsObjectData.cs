/*
 * Immutable pair of an object id and an untyped attributes value, both fixed at construction and
 * exposed read-only.
 */
namespace Belnetor.EViews.Modules.SeriesBrowser
{
    public class EViewsObjectData : IEViewsObjectData
    {
        public EViewsObjectData(string id, object attributes)
        {
            ObjectId = id;
            ObjectAttributes = attributes;
        }

        public string ObjectId { get; }
        public object ObjectAttributes { get; }
    }
}
