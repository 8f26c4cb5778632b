namespace ZallaRen.EntityList
{
	/// <summary>
	/// An entry of the entity list directory that <see cref="IEntityListDirectoryDownloader"/> downloads.
	/// </summary>
	public sealed class EntityListDirectoryEntry
	{
	}
}
