/*
 * Marks a type that exposes a preferred name as a string.
 */
namespace ZallaRen.Communication.Entity
{
	public interface IEntityWithPreferredName
	{
		string PreferredName { get; }
	}
}
