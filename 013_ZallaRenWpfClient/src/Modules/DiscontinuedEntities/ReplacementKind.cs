namespace ZallaRen.WpfClient.Modules.DiscontinuedEntities
{
	/// <summary>
	/// Which series a replacement works on: the discontinued ones or those with an alternative.
	/// </summary>
	public enum ReplacementKind
	{
		DiscontinuedSeries,
		AlternativeSeries,
	}
}
