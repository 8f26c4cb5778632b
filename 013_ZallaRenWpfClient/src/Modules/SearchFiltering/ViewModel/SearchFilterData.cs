using ZallaRen.Common;

namespace ZallaRen.WpfClient.Modules.SearchFiltering.ViewModel
{
	/// <summary>
	/// What a search filter dialog gives back: the filter's name, its type (the attribute it
	/// filters on) and where it is stored. A cancelled dialog gives null.
	/// </summary>
	public sealed class SearchFilterData
	{
		public SearchFilterData(string name, string filterType, Mri path)
		{
			Name = name;
			FilterType = filterType;
			Path = path;
		}

		public string Name { get; }

		public string FilterType { get; }

		public Mri Path { get; }
	}
}
