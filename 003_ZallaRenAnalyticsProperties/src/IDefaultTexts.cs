/*
 * A read-only text lookup: indexing by a name returns a string.
 */
namespace ZallaRen.AnalyticsProperties
{
    public interface IDefaultTexts
    {
        string this[string name] { get; }
    }
}
