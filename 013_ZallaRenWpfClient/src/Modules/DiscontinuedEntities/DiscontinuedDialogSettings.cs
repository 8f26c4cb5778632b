namespace ZallaRen.WpfClient.Modules.DiscontinuedEntities
{
	/// <summary>
	/// Settings for the discontinued series dialog.
	/// </summary>
	/// <param name="Kind">Kind of the replacement to offer.</param>
	/// <param name="AllowAdditions">Whether replacement series may be added beside the replaced ones.</param>
	public sealed record DiscontinuedDialogSettings(ReplacementKind Kind, bool AllowAdditions)
	{
		public static DiscontinuedDialogSettings For(ReplacementKind kind, bool allowAdditions) => new(kind, allowAdditions);
	}
}
