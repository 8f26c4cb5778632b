/*
 * Typed wrappers over IRecordFactory.Create that cast the created object to the requested type.
 */
namespace ZallaRen.WpfClient.Utilities
{
    public static class RecordFactoryExtensions
    {
        public static TTarget Create<TTarget>(this AnalyticsProperties.IRecordFactory factory)
        {
            return (TTarget)factory.Create(typeof(TTarget));
        }

        public static TTarget Create<TTarget>(this AnalyticsProperties.IRecordFactory factory, object source)
        {
            return (TTarget)factory.Create(typeof(TTarget), source: source);
        }

        /// <summary>
        /// The factory creates TTarget, and the result is cast down to TResult; an
        /// InvalidCastException follows if the factory returns an object that is not a TResult.
        /// </summary>
        public static TResult Create<TTarget, TResult>(this AnalyticsProperties.IRecordFactory factory) where TResult : TTarget
        {
            return (TResult)factory.Create(typeof(TTarget));
        }
    }
}
