namespace Belnetor.EViews.Modules.SeriesBrowser
{
    /// <summary>
    /// Pairs an object id with attributes kept exactly as the graph's request sent them.
    /// </summary>
    public interface IEViewsObjectData
    {
        string ObjectId { get; }

        /// <summary>
        /// The remote EViews object attributes. These will remain intact from the
        /// graph's request, therefore these may have characters that EViews cannot handle.
        /// e.g. They will contain periods, rather than underscores.
        /// </summary>
        object ObjectAttributes { get; }
    }
}
