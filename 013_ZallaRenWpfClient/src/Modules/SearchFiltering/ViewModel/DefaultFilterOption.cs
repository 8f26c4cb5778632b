namespace ZallaRen.WpfClient.Modules.SearchFiltering.ViewModel
{
	public enum DefaultFilterOption
	{
	    ApplyDefaultFilter,
        DoNotApplyDefaultFilter
	}
}
