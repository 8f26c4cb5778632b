/*
 * Describes a stored search filter by type, title and path.
 */
using ZallaRen.Common;

namespace ZallaRen.EntityList
{
    public interface ISearchFilterFile
    {
        string FilterType { get; }
        string Title { get; }
        Mri Path { get; }
    }
}
