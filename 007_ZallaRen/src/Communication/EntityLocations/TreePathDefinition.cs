namespace ZallaRen.Communication.EntityLocations
{
	/// <summary>
	/// One step of a path down the browse tree: the node's description and the next step below it
	/// (none at the last node).
	/// </summary>
	public sealed record TreePathDefinition(string Description, TreePathDefinition? Child)
	{
		/// <summary>
		/// The descriptions of the nodes from this one down, for example "Country / Sweden / Prices".
		/// </summary>
		public string PathText => Child == null ? Description : Description + " / " + Child.PathText;
	}

	/// <summary>
	/// The places in the browse tree where an entity stands, each as a path from a root.
	/// </summary>
	public sealed record EntityLocationDefinition(IReadOnlyList<TreePathDefinition> Roots)
	{
		/// <summary>
		/// Each root with the title that tells it apart from the others: its whole path.
		/// </summary>
		public IEnumerable<(TreePathDefinition Location, string Title)> CreateUniqueTitles()
			=> Roots.Select(root => (root, root.PathText));
	}

	/// <summary>
	/// The locations of one or more entities.
	/// </summary>
	public sealed class EntityLocationDefinitionCollection : List<EntityLocationDefinition>
	{
	}
}
