/*
 * Wraps a profile number; Create rejects anything outside 0 through 4 with
 * InvalidOperationException.
 */
namespace Belnetor.MainApp.Activities;

public readonly struct ProfileId
{
	private ProfileId(int id)
	{
		Id = id;
	}
	public static ProfileId Create(int id)
	{
		if (id is < 0 or > 4)
		{
			throw new InvalidOperationException();
		}
		return new ProfileId(id);
	}
	public int Id { get; }
}
