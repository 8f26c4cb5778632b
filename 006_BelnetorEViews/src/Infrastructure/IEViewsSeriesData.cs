namespace Belnetor.EViews.Infrastructure
{
    /// <summary>
    /// A container for the values, attributes, ids returned by a successful Genesis query.
    /// </summary>
    public interface IEViewsSeriesData
    {
        /// <summary>
        /// The values for the downloaded series.
        /// </summary>
        object Values { get; }

        /// <summary>
        /// The attributes for the downloaded series.
        /// </summary>
        object Attributes { get; }
        /// <summary>
        /// The ids for the downloaded series.
        /// </summary>
        object Ids { get; }
    }
}
