/*
 * Marks a type that carries its position in a search list.
 */
namespace ZallaRen.Communication.Entity
{
	public interface IEntityWithSearchPosition
	{
		int SearchListPosition { get; }
	}
}
