namespace ZallaRen.Communication.EntityLocations
{
	/// <summary>
	/// One step of a path down the browse tree: the node's description and the next step below it
	/// (none at the last node).
	/// </summary>
	public sealed record TreePathDefinition(string Description, TreePathDefinition? Child);

	/// <summary>
	/// The places in the browse tree where an entity stands, each as a path from a root.
	/// </summary>
	public sealed record EntityLocationDefinition(IReadOnlyList<TreePathDefinition> Roots);

	/// <summary>
	/// The locations of one or more entities.
	/// </summary>
	public sealed class EntityLocationDefinitionCollection : List<EntityLocationDefinition>
	{
	}
}
