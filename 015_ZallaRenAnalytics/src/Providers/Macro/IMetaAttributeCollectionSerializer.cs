/*
 * Converts meta attribute collections to and from strings; client-side attributes are stored only
 * when the flag is set, which it is not by default.
 */
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Providers.Macro
{
	public interface IMetaAttributeCollectionSerializer
	{
		string Serialize(MetaAttributeCollection meta, bool storeClientSideAttributes = false);

		MetaAttributeCollection Deserialize(string meta);
	}
}
