using ZallaRen.Common;

namespace ZallaRen.EntityList
{
    /// <summary>
    /// A saved search filter in a search filter directory: its type, its title and where it is stored.
    /// </summary>
    public sealed class SearchFilterFile : ISearchFilterFile
    {
        public SearchFilterFile(string filterType, string title, Mri path)
        {
            FilterType = filterType;
            Title = title;
            Path = path;
        }

        public string FilterType { get; }

        public string Title { get; }

        public Mri Path { get; }
    }
}
