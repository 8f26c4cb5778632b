/*
 * Extends database accessor settings with a flag for skipping some dictionary attributes.
 */
using ZallaRen.Utilities;

namespace ZallaRen.Communication.Entity
{
	public interface IDictionaryAttributeCollectionConfiguration : IDatabaseAccessorConfiguration
	{
		bool SkipSomeDictionaryAttributes { get; }
	}
}
