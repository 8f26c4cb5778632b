namespace ZallaRen.WpfClient.Modules.SearchFiltering.ViewModel
{
	/// <summary>
	/// Which default filters a new search starts with: the defaults or none (a new search tab), the
	/// default filter set of the search filter groups (the Search activity's first search), those of
	/// a search view inside another activity (Analytics), or the one default filter of a single
	/// list (Releases).
	/// </summary>
	public enum DefaultFilterOption
	{
	    ApplyDefaults,
        DoNotApplyDefaults,
        FilterGroups,
        View,
        SingleDefaultFilter
	}
}
