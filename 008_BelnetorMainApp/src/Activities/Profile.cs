namespace Belnetor.MainApp.Activities;

/// <summary>
/// One of the connector profiles that ProfileProvider lists: its display name and its id.
/// </summary>
public sealed class Profile
{
	public Profile(string name, ProfileId id)
	{
		this.Name = name;
		this.Id = id;
	}

	public string Name { get; }

	public ProfileId Id { get; }

	public override string ToString() => this.Name;
}
