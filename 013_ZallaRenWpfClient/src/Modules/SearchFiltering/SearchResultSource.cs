namespace ZallaRen.WpfClient.Modules.SearchFiltering
{
	/// <summary>
	/// What started a search whose result is reported: the user's query, a filter added from the
	/// suggestions or the filter panel, a search asked for by another screen, or a rerun after the
	/// configuration was reloaded.
	/// </summary>
	public enum SearchResultSource
	{
		Query,
		Filter,
		Request,
		Reload
	}
}
