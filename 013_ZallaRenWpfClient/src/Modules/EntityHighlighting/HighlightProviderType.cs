namespace ZallaRen.WpfClient.Modules.EntityHighlighting {
	/// <summary>
	/// Kinds of highlight source; the list order is the enum order.
	/// </summary>
	public enum HighlightProviderType {
		KeySeries,
		Favorites,
		RevisionHistoryAvailable,	
		HiddenLevels,
		/// <summary>Names no provider of its own: clearing it clears the highlights of every provider.</summary>
		OnlyHighlightsProvider,
	}
}
