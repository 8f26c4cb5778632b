namespace ZallaRen.Browse.TreeModel
{
    /// <summary>
    /// The entity groups that a search context finds (<c>ISearchContext.LoadGroups</c>);
    /// no context here offers group search, so it carries nothing yet.
    /// </summary>
    public sealed class GroupResult
    {
    }
}
